/*
 * Shows a line image that starts at zero size just below the middle of the raceway, slides down
 * while growing, and then starts over. StartAnimation starts the motion with an AnimationListener
 * whose end action is ResetPosition. ResetPosition clears the scale and translation and calls
 * StartAnimation again, so the line repeats. The loop ends only when Pause sets Paused and cancels
 * the animator, because StartAnimation checks Paused before each run.
 */
using Android.Animation;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.Animations;

namespace HearCoachUI_MonoDroid
{
    public class CenterLine : View
    {
        private Rect _racewayRect;
        private AnimationListener _listener;

        public CenterLine(Context context, Rect racewayRect) : base(context)
        {
            _racewayRect = racewayRect;
            Initialize();
        }

        public bool Paused { get; set; }
        
        void Initialize()
        {
            SetBackgroundResource(Resource.Drawable.AccelerationLine);

            _listener = new AnimationListener(ResetPosition, null);
            Paused = false; 
            var centerX = _racewayRect.CenterX();
            var centerY = _racewayRect.CenterY();
            var rHeight = _racewayRect.Height();

            this.ScaleX = 0.0f;
            this.ScaleY = 0.0f;
            // Top sits just below the raceway center by 1/128 of its height: a center of 400 and a
            // height of 640 gives 405. Width is still 0 before layout, so Left lands on the center
            // x.
            this.Top = centerY + rHeight/128;
            this.Left = centerX - Width/2;

            PivotY = _racewayRect.CenterY();
            PivotX = _racewayRect.CenterX();
        }

        public void StartAnimation()
        {
            if (!Paused)
            {
                var centerY = _racewayRect.CenterY();
                var rHeight = _racewayRect.Height();
                // Moves down by centerY plus a quarter of the height over 4.7 s with a strong
                // acceleration factor of 5. The line creeps at first and speeds off near the end.
                Animate().TranslationYBy(centerY + rHeight/4).SetDuration(4700).SetStartDelay(0).
                    SetInterpolator(new AccelerateInterpolator(5.0f)).
                    SetListener(_listener);
                
                // Animate() returns the same animator for the view, so this scale to 0.15 x 0.3
                // runs along with the translation and shares its duration and listener.
                Animate().ScaleX(0.15f).ScaleY(0.3f);
            }
        }

        public void Pause()
        {
            Paused = true;
            this.Animate().Cancel();
        }

        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            base.OnSizeChanged(w, h, oldw, oldh);
        }
        
        void ResetPosition()
        {
            this.ScaleX = 0.0f;
            this.ScaleY = 0.0f;
            this.TranslationY = 0;
            StartAnimation();
        }
    }
}
