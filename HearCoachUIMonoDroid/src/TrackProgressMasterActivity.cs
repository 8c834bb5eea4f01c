/*
 * Shows the high score and total play time of each of the three games, WordTarget, Repeater and
 * WordRacer, for the current player, read from ScoresManager summaries. Each game's row opens the
 * details screen for that game through NavigationManager. A Message is posted through the
 * MessageCenter singleton both when the summary is shown and when a row is chosen.
 */
using Android.App;
using Android.Content.PM;
using Android.Content;
using Android.OS;
using Android.Widget;
using System;
using HearCoachLogic;
using Messaging;
using System.Globalization;

namespace HearCoachUI_MonoDroid
{
    [Activity(Label = "TrackProgressMasterActivity", Theme = "@android:style/Theme.Holo.Light", ScreenOrientation = ScreenOrientation.Portrait)]
    public class TrackProgressMasterActivity : HearCoachActivity
    {
        #region OnCreate

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.TrackProgress);
            SetTitle(Resource.String.track_progress);

            // The ids layoutConcentration and layoutChearing hold the WordTarget and Repeater
            // rows; each row is wired to its own click handler below.
            LinearLayout wordTargetLayout = FindViewById<LinearLayout>(Resource.Id.layoutConcentration);
            LinearLayout repeaterLayout = FindViewById<LinearLayout>(Resource.Id.layoutChearing);
            LinearLayout wordRacerLayout = FindViewById<LinearLayout>(Resource.Id.layoutWordRacer);

            wordTargetLayout.Click += WordTargetClicked;
            repeaterLayout.Click += RepeaterClicked;
            wordRacerLayout.Click += WordRacerClicked;

            // Every label and value of the three rows goes through ScaleFont before its text is
            // filled in.
            ScaleFont(FindViewById <TextView>(Resource.Id.word_target_highscore_text));
            ScaleFont(FindViewById <TextView>(Resource.Id.score_text));
            ScaleFont(FindViewById <TextView>(Resource.Id.word_target_text));
            ScaleFont(FindViewById <TextView>(Resource.Id.word_target_highscore));
            ScaleFont(FindViewById <TextView>(Resource.Id.word_target_time_text));
            ScaleFont(FindViewById <TextView>(Resource.Id.word_target_time));
            ScaleFont(FindViewById <TextView>(Resource.Id.time_text));
            ScaleFont(FindViewById <TextView>(Resource.Id.cment_highscore_text));
            ScaleFont(FindViewById <TextView>(Resource.Id.cment_highscore));
            ScaleFont(FindViewById <TextView>(Resource.Id.cment_time_text));
            ScaleFont(FindViewById <TextView>(Resource.Id.cment_time));
            ScaleFont(FindViewById <TextView>(Resource.Id.time_text2));
            ScaleFont(FindViewById <TextView>(Resource.Id.racer_highscore_text));
            ScaleFont(FindViewById <TextView>(Resource.Id.racer_highscore));
            ScaleFont(FindViewById <TextView>(Resource.Id.racer_time_text));
            ScaleFont(FindViewById <TextView>(Resource.Id.racer_time));

            // Each game follows the same steps: fetch its summary, show HighScore, then turn
            // TotalTime seconds into a TimeSpan for display.
            IGameScoreSummary wordTargetSummary = ScoresManager.GetScoreSummary(CurrentPlayer, Game.WordTarget);

            TextView concentrationHighScore = FindViewById<TextView>(Resource.Id.word_target_highscore);
            concentrationHighScore.Text = wordTargetSummary.HighScore.ToString(CultureInfo.CurrentCulture);

            TextView concentrationTime = FindViewById<TextView>(Resource.Id.word_target_time);
            // TotalTime is treated as seconds and printed in the short general TimeSpan form, so
            // 3725 seconds reads as 1:02:05.
            TimeSpan time = TimeSpan.FromSeconds((double)wordTargetSummary.TotalTime);
            concentrationTime.Text = time.ToString(@"g", CultureInfo.CurrentCulture);
                
            IGameScoreSummary repeaterSummary = ScoresManager.GetScoreSummary(CurrentPlayer, Game.Repeater);
                
            TextView repeaterHighScore = FindViewById<TextView>(Resource.Id.cment_highscore);
            repeaterHighScore.Text = repeaterSummary.HighScore.ToString(CultureInfo.CurrentCulture);

            TextView repeaterTimeCompleted = FindViewById<TextView>(Resource.Id.cment_time);
            time = TimeSpan.FromSeconds((double)repeaterSummary.TotalTime);
            repeaterTimeCompleted.Text = time.ToString(@"g", CultureInfo.CurrentCulture);

            IGameScoreSummary wordRacerSummary = ScoresManager.GetScoreSummary(CurrentPlayer, Game.WordRacer);

            TextView racerHighScore = FindViewById<TextView>(Resource.Id.racer_highscore);
            racerHighScore.Text = wordRacerSummary.HighScore.ToString(CultureInfo.CurrentCulture);

            TextView racerTimeCompleted = FindViewById<TextView>(Resource.Id.racer_time);
            time = TimeSpan.FromSeconds((double)wordRacerSummary.TotalTime);
            racerTimeCompleted.Text = time.ToString(@"g", CultureInfo.CurrentCulture);

            // Posted last, after every row is filled in, with no payload.
            MessageCenter<Message>.Instance.SendMessage(Message.TRACK_PROGRESS_SUMMARY_SELECTED, this, null);
        }
        #endregion
            
        #region Navigation

        /// <summary>
        /// Opens the details screen for WordTarget and then posts the matching Message; the
        /// Repeater and WordRacer handlers follow the same order with their own game and message.
        /// </summary>
        void WordTargetClicked (object sender, EventArgs e)
        {
            NavigationManager.NavigateToTrackProgressDetails(this, Game.WordTarget);
            MessageCenter<Message>.Instance.SendMessage(Message.TRACK_PROGRESS_CONCENTRATION_DETAIL_SELECTED, this, null);
        }

        void RepeaterClicked (object sender, EventArgs e)
        {
            NavigationManager.NavigateToTrackProgressDetails(this, Game.Repeater);
            MessageCenter<Message>.Instance.SendMessage(Message.TRACK_PROGRESS_REPEATER_DETAIL_SELECTED, this, null);
        }

        void WordRacerClicked (object sender, EventArgs e)
        {
            NavigationManager.NavigateToTrackProgressDetails(this, Game.WordRacer);
            MessageCenter<Message>.Instance.SendMessage(Message.TRACK_PROGRESS_WORDRACER_DETAIL_SELECTED, this, null);
        }
        #endregion
    }

}
