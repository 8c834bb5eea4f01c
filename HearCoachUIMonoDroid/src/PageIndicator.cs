/*
 * Draws a dot of fixed radius at the center of the view, gray when off and white when on.
 * SetIndicationState changes the paint color and invalidates the view so the next draw uses the
 * new color.
 */
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;

namespace HearCoachUI_MonoDroid
{
    class PageIndicator : View
    {
        private Paint _paint;
        private float _radius;

        public PageIndicator(Context context, int radius) : base(context)
        {
            _paint = new Paint(PaintFlags.AntiAlias);
            _paint.Color = Color.Gray;
            _radius = radius;
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
            canvas.DrawCircle(Width / 2, Height / 2, _radius, _paint);
        }

        public void SetIndicationState(bool on)
        {
            if (on)
            {
                _paint.Color = Color.White;
            }
            else
            {
                _paint.Color = Color.Gray;
            }
            Invalidate();
        }
    }
}
