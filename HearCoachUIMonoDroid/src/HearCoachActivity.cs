/*
 * Base activity for the app's screens. It reaches the shared navigation, scores and player
 * managers through the HearCoachApplication object, so every subclass sees the same instances and
 * the same current player. It also has helpers that rescale button and text font sizes to the
 * screen width, and a way to run an action only when it is not null.
 */
using Android.App;
using Android.Util;
using Android.Widget;
using HearCoachLogic;
using System;

namespace HearCoachUI_MonoDroid
{
    public class HearCoachActivity : Activity
    {
        private const string HOCKEYAPP_APPID = "YOUR_HOCKEYAPP_APP_ID";

        protected IPlayer CurrentPlayer
        {
            get { return PlayerManager.CurrentPlayer; }
        }

        protected AndroidNavigationManager NavigationManager
        {
            // The cast requires the app's Application object to be a HearCoachApplication.
            get { return ((HearCoachApplication)Application).NavigationManager; }
        }

        protected IScoresManager ScoresManager
        {
            get { return ((HearCoachApplication)Application).ScoresManager; }
        }

        protected MyZenrovioPlayerManager PlayerManager
        {
            get { return ((HearCoachApplication)Application).PlayerManager; }
        }

        protected override void OnResume()
        {

            base.OnResume();
        }

        protected override void OnPause()
        {

            base.OnPause();
        }

        internal static void ButtonPressHandler(Action action)
        {
            if (action != null)
            {
                action();
            }
        }

        protected void ScaleFont(Button button)
        {
            var displayMetrics = new DisplayMetrics();
            this.WindowManager.DefaultDisplay.GetMetrics(displayMetrics);
            float fontSize = button.TextSize;
            // The factor is the width in scaled pixels divided by 512, minus 0.2 for buttons. At
            // 1080 px and ScaledDensity 3 that is 360/512 = 0.70, less 0.2 = 0.50, so a 40 px font
            // becomes 20 px. The scaling starts from the current size, so calling this twice on
            // one view compounds it.
            float scaleFactor = displayMetrics.WidthPixels / displayMetrics.ScaledDensity / 512f - 0.2f;
            button.SetTextSize(Android.Util.ComplexUnitType.Px, fontSize * scaleFactor);
        }

        protected void ScaleFont(TextView textView)
        {
            var displayMetrics = new DisplayMetrics();
            this.WindowManager.DefaultDisplay.GetMetrics(displayMetrics);
            float fontSize = textView.TextSize;
            // Same as the button version but without the 0.2 cut, so at 1080 px and density 3 a 40
            // px font becomes about 28 px.
            float scaleFactor = displayMetrics.WidthPixels / displayMetrics.ScaledDensity / 512f;
            textView.SetTextSize(Android.Util.ComplexUnitType.Px, fontSize * scaleFactor);
        }

        /// <summary>
        /// Holds a title, a message and two labelled button actions for a dialog.
        /// </summary>
        private class DialogProperties
        {
            public string Title { get; set; }

            public string Message { get; set; }

            public string Button1Title { get; set; }

            public Action Button1Action { get; set; }

            public string Button2Title { get; set; }

            public Action Button2Action { get; set; }
        }
    }
}
