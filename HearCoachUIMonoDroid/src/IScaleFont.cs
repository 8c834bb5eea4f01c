/*
 * Declares font scaling for a button and for a text view.
 */
using Android.Widget;

namespace HearCoachUI_MonoDroid
{
    public interface IScaleFont
    {
        void Scale(Button button);
        void Scale(TextView textView);
    }
}
