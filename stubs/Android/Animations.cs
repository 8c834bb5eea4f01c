/*
 * Stand-in for the view animations (Android.Views.Animations) and the animator listener
 * (Android.Animation): nothing moves on screen, but each animation ends on the UI thread after
 * its start offset and duration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;

namespace Android.Animation
{
	public interface ITimeInterpolator
	{
	}

	public abstract class Animator : Java.Lang.Object
	{
		public interface IAnimatorListener
		{
			void OnAnimationCancel(Animator animation);
			void OnAnimationEnd(Animator animation);
			void OnAnimationRepeat(Animator animation);
			void OnAnimationStart(Animator animation);
		}
	}
}

namespace Android.Views.Animations
{
	public enum Dimension { Absolute, RelativeToSelf, RelativeToParent }

	public interface IInterpolator : Android.Animation.ITimeInterpolator
	{
	}

	public class AccelerateInterpolator : Java.Lang.Object, IInterpolator
	{
		public AccelerateInterpolator()
		{
		}

		/// <summary>
		/// The factor is ignored here; Android uses it to set how sharply the rate rises.
		/// </summary>
		public AccelerateInterpolator(float factor)
		{
		}
	}

	public class LinearInterpolator : Java.Lang.Object, IInterpolator
	{
	}

	public class Animation : Java.Lang.Object
	{
		public long Duration { get; set; }
		public long StartOffset { get; set; }
		public IInterpolator Interpolator { get; set; }

		public event EventHandler AnimationEnd;

		internal virtual long Length
		{
			get { return StartOffset + Duration; }
		}

		internal void Start()
		{
			Host.Post(() =>
			{
				if (AnimationEnd != null)
					AnimationEnd(this, EventArgs.Empty);
			}, Length);
		}
	}

	public class ScaleAnimation : Animation
	{
		public ScaleAnimation(float fromX, float toX, float fromY, float toY, float pivotX, float pivotY)
		{
		}

		public ScaleAnimation(float fromX, float toX, float fromY, float toY, Dimension pivotXType, float pivotXValue, Dimension pivotYType, float pivotYValue)
		{
		}
	}

	public class TranslateAnimation : Animation
	{
		public TranslateAnimation(float fromXDelta, float toXDelta, float fromYDelta, float toYDelta)
		{
		}

		public TranslateAnimation(Dimension fromXType, float fromXValue, Dimension toXType, float toXValue, Dimension fromYType, float fromYValue, Dimension toYType, float toYValue)
		{
		}
	}

	public class AnimationSet : Animation
	{
		private readonly List<Animation> animations = new List<Animation>();

		public AnimationSet(bool shareInterpolator)
		{
		}

		public void AddAnimation(Animation a)
		{
			animations.Add(a);
		}

		/// <summary>
		/// Here the set's own Duration is not used, while Android applies a duration set on an
		/// AnimationSet to each child.
		/// </summary>
		internal override long Length
		{
			get { return animations.Select(a => a.Length).DefaultIfEmpty(0).Max(); }
		}
	}
}
