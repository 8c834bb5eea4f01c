/*
 * Opens the app's screens by starting activities through explicit intents built from the calling
 * activity's base context, while GoBack and GoBackToPlayerHome return to screens already on the
 * back stack. Only the progress-details screen receives data: a game passed as an intent extra.
 */
using Android.Content;
using HearCoachLogic;

namespace HearCoachUI_MonoDroid
{
    public class AndroidNavigationManager
    {
        public AndroidNavigationManager()
        {
        }

        public void NavigateToPlayerHome(Android.App.Activity fromActivity, IPlayer player)
        {
            fromActivity.StartActivity(new Intent(fromActivity.BaseContext, typeof(PlayerHomeActivity)));
        }

        public void NavigateToAppInfo(Android.App.Activity fromActivity)
        {
            fromActivity.StartActivity(new Intent(fromActivity.BaseContext, typeof(AppInfoActivity)));
        }

        public void GoBackToPlayerHome(Android.App.Activity fromActivity)
        {
            Intent playerHomeIntent = new Intent (fromActivity.BaseContext, typeof(PlayerHomeActivity));
            // ClearTop makes Android finish the activities above an existing player-home instance
            // and bring that instance forward, rather than stacking a second copy.
            playerHomeIntent.AddFlags (ActivityFlags.ClearTop);
            fromActivity.StartActivity (playerHomeIntent);
        }

        public void NavigateToWordRacerStart(Android.App.Activity fromActivity, IPlayer player)
        {
            fromActivity.StartActivity(new Intent(fromActivity.BaseContext, typeof(WordRacerActivity)));
        }

        public void NavigateToWordTargetStart(Android.App.Activity fromActivity, IPlayer player)
        {
            fromActivity.StartActivity(new Intent(fromActivity.BaseContext, typeof(WordTargetActivity)));
        }

		public void NavigateToRepeaterStart(Android.App.Activity fromActivity, IPlayer player)
		{
			fromActivity.StartActivity(new Intent(fromActivity.BaseContext, typeof(RepeaterActivity)));
		}

        public void NavigateToTrackProgressHome(Android.App.Activity fromActivity, IPlayer player)
        {
            fromActivity.StartActivity(new Intent(fromActivity.BaseContext, typeof(TrackProgressMasterActivity)));
        }

        public void NavigateToTrackProgressDetails(Android.App.Activity fromActivity, Game game)
        {
			Intent detailsActivity = new Intent(fromActivity.BaseContext, typeof(TrackProgressDetailsActivity));
            // The Game enum is sent as its integer value under the "game" key, so the details
            // screen must read an int and cast it back.
            int gameIndex = (int)game;
            detailsActivity.PutExtra("game", gameIndex);
            fromActivity.StartActivity(detailsActivity);
        }

        public void GoBack(Android.App.Activity fromActivity) {
            // Finishing the current activity returns to whichever activity lies beneath it in the
            // task.
            fromActivity.Finish ();
        }
    }
}
