/*
 * The portrait home screen. It runs a file copy task, then wires each game's image button and its
 * caption so both open the same game for the current player through the navigation manager. Track
 * progress opens only when a player is selected, and the options menu's info item opens the app
 * info screen. Caption fonts are rescaled to the screen width once the views are found.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Color = Android.Graphics.Color;
using HearCoachLogic;
using System;
using Android.Util;

namespace HearCoachUI_MonoDroid
{
    [Activity(Label="PlayerHomeActivity", Theme="@android:style/Theme.Holo.Light", ScreenOrientation = ScreenOrientation.Portrait)]
    public class PlayerHomeActivity : HearCoachActivity
    {
       
        private bool isLoggedIn = false;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.PlayerHome);
            SetTitle(Resource.String.AppName);
            // A new copy task is created and executed on every OnCreate.
            FileCopyTask task = new FileCopyTask(this);
            task.Execute();

            // Each image button and its matching text view call the same navigation method, so
            // tapping either does the same thing.
            var wordRacerButton = FindViewById<ImageButton>(Resource.Id.wordRacerButton);
            wordRacerButton.Click += delegate
            {
                NavigateToWordRacerStart();
            };

            var wordTargetButton = FindViewById<ImageButton>(Resource.Id.wordTargetButton);
            wordTargetButton.Click += delegate
            {
                NavigateToWordTargetStart();
            };

            var repeaterButton = FindViewById<ImageButton>(Resource.Id.repeaterButton);
            repeaterButton.Click += delegate
            {
                NavigateToRepeaterStart();
            };

            var trackProgressButton = FindViewById<ImageButton>(Resource.Id.trackProgressButton);
            trackProgressButton.Click += OnTrackProgressClicked;

            var wordRacerTextview = FindViewById<TextView>(Resource.Id.wordRacerTextView);
            wordRacerTextview.Click += delegate
            {
                NavigateToWordRacerStart();
            };

            var wordTargetTextview = FindViewById<TextView>(Resource.Id.wordTargetTextView);
            wordTargetTextview.Click += delegate
            {
                NavigateToWordTargetStart();
            };

            var repeaterTextview = FindViewById<TextView>(Resource.Id.repeaterTextView);
            repeaterTextview.Click += delegate
            {
                NavigateToRepeaterStart();
            };

            var trackProgressTextView = FindViewById<TextView>(Resource.Id.trackProgressTextView);
            trackProgressTextView.Click += OnTrackProgressClicked;

            // ScaleFont starts from the current text size; it runs once per view here, so the
            // scaling does not compound.
            ScaleFont(FindViewById<TextView>(Resource.Id.wordTargetTextView));
            ScaleFont(FindViewById<TextView>(Resource.Id.repeaterTextView));
            ScaleFont(FindViewById<TextView>(Resource.Id.wordRacerTextView));
            ScaleFont(FindViewById<TextView>(Resource.Id.trackProgressTextView));
            ScaleFont(FindViewById<TextView>(Resource.Id.welcomeTextView));

            // True when a current player exists at the moment the screen is created.
            isLoggedIn = ((this.CurrentPlayer == null) ? false : true);
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.menu, menu);
            // Inflates the app's menu and leaves the return value to the base class.
            return base.OnCreateOptionsMenu(menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.optionsMenuInfo:
                    // Handled items return true, so the base handler is skipped.
                    NavigationManager.NavigateToAppInfo(this);
                    return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        protected override void OnResume()
        {

            base.OnResume();
        }
        
        /// <summary>
        /// Without a current player the click is ignored, while the game buttons pass CurrentPlayer
        /// even when it is null.
        /// </summary>
        private void OnTrackProgressClicked(object sender, EventArgs e)
        {
            if (this.PlayerManager.CurrentPlayer != null)
            {
                NavigateToTrackProgressHome();
            }
        }

        private void NavigateToWordRacerStart()
        {
            NavigationManager.NavigateToWordRacerStart(this, CurrentPlayer);
        }
        private void NavigateToWordTargetStart()
        {
            NavigationManager.NavigateToWordTargetStart(this, CurrentPlayer);
        }
        private void NavigateToRepeaterStart()
        {
            NavigationManager.NavigateToRepeaterStart(this, CurrentPlayer);
        }
        private void NavigateToTrackProgressHome()
        {
            NavigationManager.NavigateToTrackProgressHome(this, CurrentPlayer);
        }
    }
}
