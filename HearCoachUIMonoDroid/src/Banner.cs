/*
 * Shows a background image that starts scaled far down and then grows as it climbs up the game
 * window, and removes itself from its parent FrameLayout when the climb ends unless it was paused.
 * StartAnimation drives the view's ViewPropertyAnimator, and the end listener of that animator
 * calls RemoveFromParentView. Pause cancels the animator and then calls ResetPosition, which puts
 * the scale, alpha and offset back but does not restart, because IsPaused is already true.
 * AnimationListener turns two plain Actions into the Java animator listener interface, and
 * CenterLine and Cloud use it too.
 */
using System;
using Android.Animation;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;

namespace HearCoachUI_MonoDroid
{
    public class Banner : FrameLayout
    {
        private AnimationListener _endEvent;
        private Rect _gameWindowRect;
        private int _imageId;

        public Banner(Context context, Rect gameWindowRect, int imageId) : base(context)
        {
            _imageId = imageId;
            _gameWindowRect = gameWindowRect;
            Initialize();
        }

        public bool IsPaused { get; set; }
        
        private void Initialize()
        {
            SetBackgroundResource(_imageId);
            IsPaused = false;
            _endEvent = new AnimationListener(RemoveFromParentView, null);
            ScaleX = 0.15f;
            ScaleY = 0.075f;
            // The start Y is 4.2% of the window's bottom edge above zero, so a Bottom of 1000 puts
            // the banner at y = -42.
            SetY(-_gameWindowRect.Bottom * 0.042f);

            // The pivot is the game window's center, given in this view's own coordinates, so
            // scaling grows around that point.
            PivotY = _gameWindowRect.CenterY();
            PivotX = _gameWindowRect.CenterX();
        }

        public void Pause()
        {
            // IsPaused is set before Cancel so that if the cancel reports an animation end,
            // RemoveFromParentView leaves the banner attached.
            IsPaused = true;
            this.Animate().Cancel();
            ResetPosition();
        }

        public void StartAnimation()
        {
            IsPaused = false;
            // Over 1.8 s, with speed that keeps rising, the banner scales to 1.5 x 1.0 and moves
            // up by 30% of the window bottom. With a Bottom of 1000 that is 300 px above where it
            // stood.
            this.Animate().SetInterpolator(new AccelerateInterpolator()).
                SetDuration(1800).
                SetStartDelay(0).
                ScaleX(1.5f).
                ScaleY(1.0f).
                TranslationYBy(-0.3f * _gameWindowRect.Bottom).SetListener(_endEvent);
        }
        
        private void ResetDelayed()
        {
            var handler = new Handler();
            handler.PostDelayed(ResetPosition, 1000);
        }

        public override ViewPropertyAnimator Animate()
        {
            return base.Animate();
        }

        /// <summary>
        /// Puts back a scale a little larger than the first one and a fixed 30 px lift, and
        /// restarts the climb only when not paused. When called from Pause it just parks the
        /// banner.
        /// </summary>
        private void ResetPosition()
        {
            Alpha = 1;
            ScaleX = 0.2f;
            ScaleY = 0.1f;
            TranslationY = -30;
            if (!IsPaused) StartAnimation();
        }

        private void RemoveFromParentView()
        {
            // The parent must be a FrameLayout or null for this cast. The paused check keeps a
            // banner stopped by Pause on screen.
            var parent = (FrameLayout)this.Parent;
            if (parent != null && !IsPaused)
            {
                parent.RemoveView(this);
            }
        }
    }

    public class AnimationListener : Java.Lang.Object, Animator.IAnimatorListener
    {
        /// <summary>
        /// OnAnimationEnd calls _endAction without a null check, so it must be set. _startAction
        /// may be null.
        /// </summary>
        public Action _endAction;
        public Action _startAction;

        public AnimationListener(Action EndAction, Action StartAction )
        {
            _endAction = EndAction;
            _startAction = StartAction;
        }

        public void OnAnimationCancel(Animator animation){}

        public void OnAnimationEnd(Animator animation)
        {
             _endAction();
        }

        public void OnAnimationRepeat(Animator animation){}

        public void OnAnimationStart(Animator animation)
        {
            if (_startAction != null) _startAction();
        }
    }
}
