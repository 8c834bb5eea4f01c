/*
 * Shows alert dialogs with one or two buttons, and each button's action runs through
 * HearCoachActivity.ButtonPressHandler.
 */
using System;
using Android.App;

namespace HearCoachUI_MonoDroid
{
    public static class Utils
    {
        public static void ShowPromptWithOneOption(Activity activity, string title, string message, string buttonTitle, Action buttonAction, bool cancelable)
        {
            // When cancelable is false, Android does not let the back key dismiss the dialog, so a
            // button has to be pressed.
            new AlertDialog.Builder(activity)
                .SetTitle(title)
                .SetMessage(message)
                .SetPositiveButton(buttonTitle, (sender, e) => HearCoachActivity.ButtonPressHandler(buttonAction))
                .SetCancelable(cancelable)
                .Show();
        }

        /// <summary>
        /// The first option becomes the positive button and the second the negative one.
        /// </summary>
        public static void ShowPromptWithTwoOptions(Activity activity, string title, string message, string button1Title, string button2Title, Action button1Action, Action button2Action, bool cancelable)
        {
            new AlertDialog.Builder(activity)
                .SetTitle(title)
                .SetMessage(message)
                .SetPositiveButton(button1Title, (sender, e) => HearCoachActivity.ButtonPressHandler(button1Action))
                .SetNegativeButton(button2Title, (sender, e) => HearCoachActivity.ButtonPressHandler(button2Action))
                .SetCancelable(cancelable)
                .Show();
        }
    }
}
