/*
 * A horizontal scroll view that passes scroll changes on through its own ScrollChanged event and
 * can report when scrolling has come to rest. StartScrollerTask records ScrollX and checks it
 * again every 100 ms. When two checks in a row see the same position, it calls the registered
 * listener once and stops polling; otherwise it schedules itself again.
 */
using Android.Content;
using Android.Util;
using Android.Widget;

namespace HearCoachUI_MonoDroid
{
    public class LevelScrollView : HorizontalScrollView
    {
        IOnScrollStoppedListener onScrollStoppedListener;
        int _initialPosition;
        int _newCheck = 100;

        public LevelScrollView(Context context, IAttributeSet attrs) : base(context, attrs) {}

        public delegate void ScrollChangedHandler (int l, int t, int oldl, int oldt);

        /// <summary>
        /// The new keyword hides the base event, so subscribers must hold a LevelScrollView
        /// reference to receive these calls.
        /// </summary>
        public new event ScrollChangedHandler ScrollChanged;
        
        public void SetOnScrollStoppedListener(IOnScrollStoppedListener listener)
        {
            onScrollStoppedListener = listener;
        }

        protected override void OnScrollChanged(int l, int t, int oldl, int oldt)
        {

            base.OnScrollChanged(l, t, oldl, oldt);

            if (ScrollChanged != null)
            {
                ScrollChanged(l, t, oldl, oldt);
            }
        }

        /// <summary>
        /// Smooth-scrolls across to the given x and keeps the vertical offset.
        /// </summary>
        public void Snap(int position)
        {
            SmoothScrollTo(position, ScrollY);
        }

        public void StartScrollerTask()
        {
            _initialPosition = ScrollX;
            PostDelayed(ScrollerTask, _newCheck);
        }

        void ScrollerTask()
        {
            var newPosition = ScrollX;

            if (_initialPosition - newPosition == 0)
            {
                if (onScrollStoppedListener != null)
                {
                    // Fires once per StartScrollerTask. When no listener is set, nothing is
                    // called, but the polling still ends.
                    onScrollStoppedListener.onScrollStopped();
                }
            }
            else
            {

                _initialPosition = ScrollX;
                PostDelayed(ScrollerTask, _newCheck);
            }
        }

        public interface IOnScrollStoppedListener
        {
            void onScrollStopped();
        }
    }
}
