/*
 * A SurfaceView that draws a scaled background and a banner bitmap from a background thread. When
 * the surface is created, GameThread starts. About every 20 ms it locks the holder's canvas, calls
 * OnDraw under a lock on the holder, and posts the frame. SurfaceDestroyed clears the running flag
 * and joins the thread before the surface goes away. OnSizeChanged rescales both bitmaps and works
 * out the banner's centered position, which DrawBanner uses on each frame while growing the banner
 * a little. AnimateBanner instead runs view animations on the whole view and starts itself again
 * when its set ends.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Graphics;
using Android.Util;
using Android.Media;
using Android.OS;
using Android.Widget;
using Android.Views.Animations;

namespace HearCoachUI_MonoDroid
{
	public class GameView : SurfaceView, ISurfaceHolderCallback
	{
        private int _screenWidth, _screenHeight;
        private Bitmap _background, _banner;
        private int _bannerX, _bannerY;
        private Rect centerSquare;
        private Context _context;
        private GameThread _thread;
        /// <summary>
        /// Shared growth values for the banner: each frame adds 0.02 to both, and they wrap back to
        /// 0 after passing 3.
        /// </summary>
        private float dX = 0f, dY = 0f;
        /// <summary>
        /// Counter that DebugTestDraw moves one pixel per call.
        /// </summary>
        int i = 1;
        
        public GameView (Context context, IAttributeSet attrs) : base(context,attrs)
		{
            // The raw bitmaps are decoded once here and replaced by scaled copies in
            // OnSizeChanged.
            _banner = BitmapFactory.DecodeResource(context.Resources, Resource.Drawable.GameBanner);
            _background = BitmapFactory.DecodeResource(context.Resources, Resource.Drawable.GameViewBackground);
            // Registering the callback is what makes SurfaceCreated and SurfaceDestroyed run, and
            // those start and stop the drawing thread.
            Holder.AddCallback(this);
            _context = context;
            this.Focusable = true;
      	}

        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            base.OnSizeChanged(w, h, oldw, oldh);
            
            _screenWidth = w;
            _screenHeight = h;

            // Each call scales whatever bitmap the previous call left, not the decoded original.
            _background = Bitmap.CreateScaledBitmap(_background, _screenWidth, _screenHeight, true);
            // The banner is a third of the width and a quarter of the height, so 1080x1920 gives
            // 360x480.
            _banner = Bitmap.CreateScaledBitmap(_banner, _screenWidth/3, _screenHeight/4, true);

            // The banner is centered across, with its bottom edge on the vertical middle. For the
            // 1080x1920 example, x = 540 - 180 = 360 and y = 960 - 480 = 480.
            _bannerX = _screenWidth/2 - _banner.Width/2;
            _bannerY = (_screenHeight/2) - _banner.Height;


            // Holds the banner's rectangle at its resting position.
            centerSquare = new Rect(_bannerX, _bannerY, _bannerX + _banner.Width, _bannerY + _banner.Height);
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
            
            canvas.DrawBitmap(_background,null, new Rect(0,0,_screenWidth,_screenHeight),null);
            DrawBanner(canvas);
        }

        private void DrawBanner(Canvas canvas)
        {
            var matrix = new Matrix(canvas.Matrix);
            // At roughly 50 frames a second the banner scales from 1x up to about 4x over some 150
            // frames, which is about three seconds. Then it snaps back.
            if (dX > 3)
            {
                dX = 0;
                dY = 0;
            }
            dX += 0.02f;
            dY += 0.02f;
            matrix.PostScale(1 + dX, 1 + dY);

            canvas.Save();
            // Moves the origin to the banner's resting corner plus the same small growth value, so
            // the scaled bitmap is anchored there.
            canvas.Translate(_bannerX + dX, _bannerY + dY);
            

            var p = new Paint(PaintFlags.FilterBitmap);

            centerSquare.Left += _bannerX;
            centerSquare.Top += _bannerY;
            centerSquare.Right += centerSquare.Right;
            centerSquare.Bottom += centerSquare.Bottom;
            canvas.DrawBitmap(_banner,matrix, p);
            canvas.Restore();
        }

        private void DebugTestDraw(Canvas canvas)
        {
            var p = new Paint();
            p.Color = Color.White;
            canvas.DrawCircle(i++, 100, 50, p);
        }
       
        /// <summary>
        /// Plays a scale that speeds up to 8x wide and 12x tall around the view's horizontal center
        /// and 70% of its height over 2.5 s. It also plays a 250 px upward move between 2.0 s and
        /// 2.3 s. When the set ends, the handler calls AnimateBanner again and builds a new set, so
        /// the effect loops.
        /// </summary>
        public void AnimateBanner()
        {
            var set = new AnimationSet(true);
            var trans = new TranslateAnimation(Android.Views.Animations.Dimension.RelativeToSelf, 0, 
                                                            Android.Views.Animations.Dimension.RelativeToSelf, 0.0f,
                                                            Android.Views.Animations.Dimension.Absolute, 1.0f,
                                                            Android.Views.Animations.Dimension.Absolute, -25.0f);
            trans.Duration = 2000;
            trans.Interpolator = new LinearInterpolator();

            var trans2 = new TranslateAnimation(Android.Views.Animations.Dimension.RelativeToSelf, 0, Android.Views.Animations.Dimension.RelativeToSelf, 0.0f,
                                                            Android.Views.Animations.Dimension.Absolute, 1.0f, 
                                                            Android.Views.Animations.Dimension.Absolute, -250.0f);
            trans2.Duration = 300;
            trans2.StartOffset = 2000;
            trans2.Interpolator = new LinearInterpolator();

            var inceaseScale = new ScaleAnimation(1, 2, 1, 2, Android.Views.Animations.Dimension.RelativeToSelf, 0.5f, Android.Views.Animations.Dimension.RelativeToSelf, 0.5f);
            inceaseScale.Duration = 1000;

            var increaseScaleBackward = new ScaleAnimation(1, 8, 1, 12, Android.Views.Animations.Dimension.RelativeToSelf, 0.5f, Android.Views.Animations.Dimension.RelativeToSelf, 0.7f);
            increaseScaleBackward.Duration = 2500;

            var accel = new AccelerateInterpolator(1.3f);
            increaseScaleBackward.Interpolator = accel;
            // The set was built with shareInterpolator true, so its 1.3 AccelerateInterpolator
            // applies to every animation added to it.
            set.Interpolator = accel;
            set.AddAnimation(increaseScaleBackward);
            set.AddAnimation(trans2);

            this.StartAnimation(set);
            set.AnimationEnd += (sender, e) =>
            {
                this.AnimateBanner();
            };
        }

        private void AnimateBannerEnd()
        {
            var endAnim = new ScaleAnimation(1, 3, 1, 3, Android.Views.Animations.Dimension.RelativeToParent, 0.5f, Android.Views.Animations.Dimension.RelativeToParent, 0.7f);
            endAnim.Duration = 1500;
            
            this.StartAnimation(endAnim);
            endAnim.AnimationEnd += (sender, e) =>
            {                
                this.Visibility = ViewStates.Invisible;
                this.Animate();
            };
        }

        /// <summary>
        /// A new thread is made each time the surface is created, because a Java thread cannot be
        /// started twice.
        /// </summary>
        public void SurfaceCreated(ISurfaceHolder holder)
        {
            _thread = new GameThread(holder, _context, this);
            _thread.running = true;
            _thread.Start();
        }
      
        public void SurfaceDestroyed(ISurfaceHolder holder)
        {

            // Join is retried until it returns without being interrupted. The method blocks until
            // Run sees running == false and leaves its loop, so drawing stops before the surface
            // is released.
            var retry = true;
            _thread.running = false;

            while (retry)
            {
                try
                {
                    _thread.Join();
                    retry = false;
                }
                catch (Java.Lang.InterruptedException e)
                {
                    Console.WriteLine(e.Message);
                }
            }
        }

        public void SurfaceChanged(ISurfaceHolder holder, Android.Graphics.Format format, int width, int height)
        {
        }

        private class GameThread : Java.Lang.Thread
        {
            private GameView _gameView;
            private long timeNow;
            private long timePrevFrame;
            private long timeDelta;
            public GameThread(ISurfaceHolder surfaceHolder, Context context, GameView gameView)
            {
                SurfaceHolder = surfaceHolder;
                _gameView = gameView;
            }

            public ISurfaceHolder SurfaceHolder { get; set; }

            public bool running { get; set; }

            /// <summary>
            /// Each pass sleeps 20 ms first, which keeps the rate below 50 frames a second. The
            /// finally block posts the canvas only when LockCanvas returned one, so a locked canvas
            /// is always unlocked even when drawing throws.
            /// </summary>
            public override void Run()
            {
                
                while (running)
                {
                    Canvas canvas = null;
                   
                    Java.Lang.Thread.Sleep(20);

                    try
                    {
                        canvas = SurfaceHolder.LockCanvas();

                        lock (SurfaceHolder)
                        {
                            _gameView.OnDraw(canvas);
                        }
                    }
                    catch(Exception e)
                    {
                        Console.WriteLine(e.Message);
                    }
                    finally
                    {
                        if (canvas != null)
                        {
                            SurfaceHolder.UnlockCanvasAndPost(canvas);
                        }
                    }
                }
            }

            private void LimitFrameRate()
            {
                timeNow = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
                timeDelta = timeNow - timePrevFrame;

                // Sleeps for whatever is left of a 16 ms frame, measured from the previous call.
                // For example, 10 ms since the last frame gives a 6 ms sleep, and 16 ms or more
                // gives none.
                if (timeDelta < 16)
                {
                    try
                    {
                        Sleep(16 - timeDelta);
                    }
                    catch (Java.Lang.InterruptedException e)
                    {
                        Console.WriteLine(e.Message);
                    }
                }
                timePrevFrame = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
            }
        }
	}
}
