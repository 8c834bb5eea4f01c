/*
 * A cloud image view as wide as the game window and half as tall. A position of -1 puts it at the
 * left edge and 1 puts it one window width to the right. Any other value starts an endless drift:
 * each 100-second pass ends by calling StartAnimating again with the direction flipped.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;

namespace HearCoachUI_MonoDroid
{
    class Cloud : View
    {
        private Rect _gameWindowRect;
        public Cloud(Context context, Rect gameWindowRect, int imageId, int position) : base(context)
        {
            _gameWindowRect = gameWindowRect;
            SetBackgroundResource(imageId);
            
           
            var LPar = new FrameLayout.LayoutParams(gameWindowRect.Right, gameWindowRect.Bottom/2);
            LPar.BottomMargin = 15;
            ScaleX = 1.0f;
            LayoutParameters = LPar;
            
            if (position == -1)
            {
                SetX(0);
            }
            else if (position == 1)
            {
                SetX(gameWindowRect.Right);
            }
            else
            {
               StartAnimating(-1);
            }
        }

        private void StartAnimating(int direction)
        {
            // With direction -1 the target TranslationX is +Right, and with 1 it is -Right.
            // TranslationX is absolute, so the cloud swings back and forth between the two, and
            // each pass sets a new listener.
            Animate().TranslationX(-1 * direction * _gameWindowRect.Right).SetDuration(100000).
                SetListener(new AnimationListener(() => { StartAnimating(-1*direction); }, null));
        }
    }
}
