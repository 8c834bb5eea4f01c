/*
 * Stand-in for Android.Widget: the widgets the app's layouts and code use, keeping the text,
 * state and values that a user sees.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
	public enum Orientation { Horizontal, Vertical }

	public class TextView : View
	{
		private float textSize = 28;

		public TextView(Context context) : base(context)
		{
			Text = "";
		}

		public TextView(Context context, IAttributeSet attrs) : this(context)
		{
		}

		public string Text { get; set; }
		public GravityFlags Gravity { get; set; }

		/// <summary>Set in scaled pixels, read in pixels.</summary>
		public float TextSize
		{
			get { return textSize; }
			set { textSize = value * Host.DisplayMetrics().ScaledDensity; }
		}

		public void SetText(int resid)
		{
			Text = Context.GetString(resid);
		}

		public void SetTextSize(ComplexUnitType unit, float size)
		{
			textSize = unit == ComplexUnitType.Px ? size : size * Host.DisplayMetrics().ScaledDensity;
		}

		/// <summary>
		/// Colour, typeface, text appearance and width are all dropped in this stub, unlike
		/// Android, which changes how the text is drawn and how wide the view is.
		/// </summary>
		public void SetTextColor(Color color) { }
		public void SetTypeface(Typeface tf, TypefaceStyle style) { }
		public void SetTextAppearance(Context context, int resId) { }
		public void SetWidth(int pixels) { }
	}

	public class Button : TextView
	{
		public Button(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}
	}

	public class ImageView : View
	{
		public ImageView(Context context) : base(context)
		{
		}

		public ImageView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		public enum ScaleType { FitCenter }

		internal int[] ImageState { get; private set; }

		public void SetImageResource(int resId)
		{
			// The drawable is loaded and then thrown away, so the view shows nothing new, unlike
			// Android, which displays it.
			Resources.GetDrawable(resId);
		}

		public void SetImageState(int[] state, bool merge)
		{
			ImageState = state;
		}

		public void SetScaleType(ScaleType scaleType) { }
		public void SetAdjustViewBounds(bool adjustViewBounds) { }
	}

	public class ImageButton : ImageView
	{
		public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}
	}

	public class LinearLayout : ViewGroup
	{
		public LinearLayout(Context context) : base(context)
		{
		}

		public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		public new class LayoutParams : MarginLayoutParams
		{
			public LayoutParams(int width, int height) : base(width, height)
			{
			}
		}

		internal override ViewGroup.LayoutParams NewLayoutParams(int width, int height)
		{
			return new LayoutParams(width, height);
		}

		public Orientation Orientation { get; set; }

		public void SetGravity(GravityFlags gravity) { }
	}

	public class FrameLayout : ViewGroup
	{
		public FrameLayout(Context context) : base(context)
		{
		}

		public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		public new class LayoutParams : MarginLayoutParams
		{
			public LayoutParams(int width, int height) : base(width, height)
			{
			}

			public GravityFlags Gravity { get; set; }
		}

		internal override ViewGroup.LayoutParams NewLayoutParams(int width, int height)
		{
			return new LayoutParams(width, height);
		}
	}

	public class HorizontalScrollView : FrameLayout
	{
		public HorizontalScrollView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		public int ScrollX { get; private set; }
		public int ScrollY { get; private set; }

		/// <summary>Scrolls at once and reports the change, as the end of a smooth scroll does.</summary>
		public void SmoothScrollTo(int x, int y)
		{
			int oldX = ScrollX, oldY = ScrollY;
			// Only a floor of zero is kept here, so x and y may pass the end of the content,
			// unlike Android, which also caps them at the content size minus the view size.
			ScrollX = Math.Max(0, x);
			ScrollY = Math.Max(0, y);
			if (ScrollX != oldX || ScrollY != oldY)
				OnScrollChanged(ScrollX, ScrollY, oldX, oldY);
		}

		/// <summary>A finger drags the content to x, then lifts.</summary>
		internal void Swipe(int x)
		{
			SmoothScrollTo(x, ScrollY);
			Touch(MotionEventActions.Up);
		}
	}

	public class ProgressBar : View
	{
		public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			Max = 100;
		}

		private int progress;

		public int Max { get; set; }

		public int Progress
		{
			get { return progress; }
			set { SetProgress(value); }
		}

		internal virtual void SetProgress(int value)
		{
			progress = Math.Max(0, Math.Min(Max, value));
		}
	}

	public class SeekBar : ProgressBar
	{
		public SeekBar(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		public class ProgressChangedEventArgs : EventArgs
		{
			public int Progress { get; internal set; }
		}

		public event EventHandler<ProgressChangedEventArgs> ProgressChanged;

		/// <summary>The listener hears each change of the value, from the user or from code.</summary>
		internal override void SetProgress(int value)
		{
			int old = Progress;
			base.SetProgress(value);
			if (Progress != old && ProgressChanged != null)
				ProgressChanged(this, new ProgressChangedEventArgs { Progress = Progress });
		}
	}
}
