/*
 * A car shadow image placed in the lower part of the game window, on the left or the right. It
 * moves up toward the center and shrinks as it advances. Initialize picks the left or right
 * drawable, turns on a hardware layer, and sets FrameLayout parameters from the window size.
 * AdvancePosition then animates each step relative to where the car is at that moment.
 */
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.Nio.Channels;

namespace HearCoachUI_MonoDroid
{
    public class RaceCar : View
    {
        private CarSide _side;
        private Rect _gameWindowRect;
        private Context _context;

        public RaceCar(Context context, Rect gameWindowRect, CarSide side) : base(context)
        {
            _gameWindowRect = gameWindowRect;
            _side = side;
            _context = context;
            Initialize();
        }

        void Initialize()
        {
            DisplayMetrics metrics = new DisplayMetrics();
            _context.GetSystemService(Context.WindowService).JavaCast<IWindowManager>().DefaultDisplay.GetMetrics(metrics);
            if (_side == CarSide.Left)
            {
                SetBackgroundResource(Resource.Drawable.CarShadowLeft);
            }
            else
            {
                SetBackgroundResource(Resource.Drawable.CarShadowRight);
            }

            // A hardware layer lets the GPU keep the view cached while its translation and scale
            // are animated.
            SetLayerType(LayerType.Hardware, null);

            SetInitialPositionAndSize(_gameWindowRect.Width(), _gameWindowRect.Height());
        }
        
        void SetInitialPositionAndSize(int width, int height)
        {
            // The car is half the window in each direction, with its top at two-thirds of the
            // height. A 900x1200 window gives a 450x600 car with a top margin of 600 + 200 = 800
            // and a side margin of 50.
            var LPar = new FrameLayout.LayoutParams(width/2, height/2);
            LPar.Gravity = GravityFlags.NoGravity;
            if (_side == CarSide.Left)
            {
                LPar.SetMargins(width / 18, height / 2 + height/6, 0,0);
            }
            else
            {
                LPar.SetMargins(width / 2, height / 2 + height / 6, width / 18, 0);
            }
            LayoutParameters = LPar;
        }

        public void AdvancePosition(int positions)
        {
           AnimateAdvancement(positions);
        }

        void AnimateAdvancement(int positions)
        {
            // Zero positions skip the animation. Negative counts reverse every step, moving the
            // car back down and enlarging it.
            if (positions != 0)
            {
                if (_side == CarSide.Left)
                {
                    // Each position moves the car right by 0.7% of the window's right edge and up
                    // by 2% of its bottom, and cuts its scale by 0.04, over 0.5 s. Three positions
                    // with Right 900 and Bottom 1200 move it 18.9 px right and 72 px up and lower
                    // the scale by 0.12.
                    Animate().TranslationXBy(0.007f * _gameWindowRect.Right * positions).
                       TranslationYBy(-(0.02f * _gameWindowRect.Bottom) * positions).
                       ScaleXBy(-.04f * positions).
                       ScaleYBy(-.04f * positions).
                       SetDuration(500);
                }
                else
                {
                    // The right-hand car mirrors the left one across, moving left as it climbs.
                    Animate().TranslationXBy(-(.007f * _gameWindowRect.Right) * positions).
                        TranslationYBy(-(0.02f * _gameWindowRect.Bottom) * positions).
                        ScaleXBy(-.04f * positions).
                       ScaleYBy(-.04f * positions).
                       SetDuration(500);
                }
            }

            

        }
    }
}
