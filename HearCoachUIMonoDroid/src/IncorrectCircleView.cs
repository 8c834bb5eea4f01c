/*
 * An image view that draws a circular picture with a pie-shaped wedge cut away, sized by the
 * fraction passed in. OnSizeChanged builds an off-screen bitmap and canvas at the view's size, and
 * decodes the picture down-sampled to about that size. OnDraw clears the off-screen bitmap, draws
 * the picture into it, erases a wedge with a clearing paint, and copies the result to the screen.
 * OnDraw relies on those buffers, so it must not run before a non-zero size has been set.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;

namespace HearCoachUI_MonoDroid
{
    class IncorrectCircleView : ImageView
    {
        int _w, _h;
        /// <summary>
        /// This paint uses PorterDuff Clear, so whatever it draws becomes transparent instead of
        /// taking a color.
        /// </summary>
        Paint _paint = new Paint(PaintFlags.AntiAlias);
        Bitmap _bm;
        Paint _bmPaint = new Paint();
        Canvas _cv;
        Bitmap _incorrectCircle;
        float _percent;

        public IncorrectCircleView(Context context, float percent, RectF windowRect) : base(context)
        {
            _percent = percent;
            _bmPaint.FilterBitmap = true;
            _paint.Color = Color.Transparent;
            _paint.SetXfermode(new PorterDuffXfermode(PorterDuff.Mode.Clear)); 
            
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);

            _bm.EraseColor(Color.Transparent);
            _cv.DrawBitmap(_incorrectCircle, 0, 0, null);
            
            // The wedge starts at 270 degrees, straight up, and sweeps counter-clockwise by 360 x
            // percent. A percent of 0.25 clears the top-left quarter and 1 clears the whole
            // circle. Drawing on the off-screen canvas keeps the clearing from reaching the window
            // behind the view.
            _cv.DrawArc(new RectF(0, 0, Width, Height), 270, -360 * _percent, true, _paint);
            canvas.DrawBitmap(_bm, 0, 0, null);
        }

        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            _w = w;
            _h = h;
            // The buffers are rebuilt only for a positive size that differs from the previous one.
            // A zero size keeps the old buffers.
            if (w > 0 && h > 0)
            {
                if ((w != oldw) || (h != oldh))
                {
                    System.GC.Collect();
                    // Argb4444 stores 2 bytes per pixel, half of Argb8888, at the cost of color
                    // depth.
                    _bm = Bitmap.CreateBitmap(_w, _h, Bitmap.Config.Argb4444);
                    _incorrectCircle = DecodeSampledBitmapFromResource(Context.Resources, Resource.Drawable.IncorrectCircle, _w, _h);
                    _cv = new Canvas(_bm);
                }
            }
            base.OnSizeChanged(w, h, oldw, oldh);

        }

        public static Bitmap DecodeSampledBitmapFromResource(Android.Content.Res.Resources res, int resId,
        int reqWidth, int reqHeight)
        {

            // First decode with inJustDecodeBounds=true to check dimensions
            BitmapFactory.Options options = new BitmapFactory.Options();
            // This first pass reads only the image's size into OutWidth and OutHeight, without
            // allocating pixels.
            options.InJustDecodeBounds = true;
            BitmapFactory.DecodeResource(res, resId, options);

            // Calculate inSampleSize
            options.InSampleSize = CalculateInSampleSize(options, reqWidth, reqHeight);

            // Decode bitmap with inSampleSize set
            options.InJustDecodeBounds = false;
            // Requests a mutable bitmap from the second, real decode.
            options.InMutable = true;
            return BitmapFactory.DecodeResource(res, resId, options);
        }

        public static int CalculateInSampleSize(
        BitmapFactory.Options options, int reqWidth, int reqHeight)
        {
            
            // Raw height and width of image
            int height = options.OutHeight;
            int width = options.OutWidth;
           
            int inSampleSize = 1;
            // Doubles the sample size while half the image still exceeds the request on both
            // sides. For a 2000x2000 image requested at 300x300, the halves are 1000: 1000/1 and
            // 1000/2 both exceed 300, 1000/4 = 250 stops the loop, and the result 4 decodes to
            // 500x500. An image already within the request returns 1.
            if (height > reqHeight || width > reqWidth)
            {
          
                // Calculate ratios of height and width to requested height and 
                // width
                int halfHeight = height / 2;
                int halfWidth = width / 2;

                // Calculate the largest inSampleSize value that is a power of 2 and keeps both
                // height and width larger than the requested height and width.
                while ((halfHeight / inSampleSize) > reqHeight
                && (halfWidth / inSampleSize) > reqWidth)
                {
                    
                    inSampleSize *= 2;
                }
            }
            return inSampleSize;
        }
        
    }
}
