/*
 * Shows the results screen after a level, and the hosting activity must implement IGameInfo,
 * IGameNav and IScaleFont. OnAttach casts the activity to these interfaces before OnCreateView
 * uses them. OnCreateView inflates the layout, wires the three buttons to navigation calls and
 * scales the labels' fonts. InitView then fills in the game name, level, score, time and correct
 * count from the shared GameState. If the fragment arguments carry a positive unlockedLevel, a
 * one-button prompt announces it. When the fragment pauses, the shared GameState is reset.
 */
using System;

using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using HearCoachLogic;


namespace HearCoachUI_MonoDroid
{
	public abstract class GameEndFragment : Fragment
	{
		View _rootView;
		/// <summary>
		/// Drawable resource for the completed-game icon; each subclass supplies its own.
		/// </summary>
		protected abstract int ImageViewID { get; }
		IGameInfo _gameInfo;
		IGameNav _gameNav;
		IScaleFont _scaleFont;
		GameState _gameState;

		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			_rootView = inflater.Inflate(Resource.Layout.FragmentGameEnd, container, false);
			_rootView.FindViewById<ImageButton>(Resource.Id.btnTrackProgress).Click += OnTrackProgressClicked;
			_rootView.FindViewById<Button>(Resource.Id.btnQuit).Click += OnQuitClicked;
			_rootView.FindViewById<Button>(Resource.Id.btnPlayAgain).Click += OnPlayAgainClicked;

			// Font scaling comes from the host activity, so it relies on OnAttach having already
			// set _scaleFont.
			_scaleFont.Scale (_rootView.FindViewById<TextView>(Resource.Id.tvGameName));
			_scaleFont.Scale (_rootView.FindViewById<TextView>(Resource.Id.textviewLevelValue));
			_scaleFont.Scale(_rootView.FindViewById<TextView>(Resource.Id.tvScoreLabel));
			_scaleFont.Scale(_rootView.FindViewById<TextView>(Resource.Id.tvPoints));
			_scaleFont.Scale(_rootView.FindViewById<TextView>(Resource.Id.tvTimeLabel));
			_scaleFont.Scale(_rootView.FindViewById<TextView>(Resource.Id.tvTime));
			_scaleFont.Scale(_rootView.FindViewById<TextView>(Resource.Id.tvNumberCorrectLabel));
			_scaleFont.Scale(_rootView.FindViewById<TextView>(Resource.Id.tvNumberCorrect));
			_scaleFont.Scale(_rootView.FindViewById<TextView>(Resource.Id.tvTrackProgress));
			_scaleFont.Scale(_rootView.FindViewById<Button>(Resource.Id.btnQuit));
			_scaleFont.Scale(_rootView.FindViewById<Button>(Resource.Id.btnPlayAgain));

			InitView ();
			return _rootView;
		}

		void InitView()
		{
			_gameState = _gameInfo.GetGameState ();
			var game = _gameState.Game;
			var currentLevel = _gameState.CurrentLevel;
			var currentScore = _gameState.CurrentScore;
			var maxScoreForCurrentLevel = _gameState.MaxScoreForLevel (currentLevel);
			var currentTime = _gameState.CurrentTime;
			var numberCorrect = _gameState.CurrentNumberCorrect;
			var numberOfRoundsForLevel = _gameState.NumberOfRoundsPerLevel (currentLevel);
			// Bundle.GetInt gives 0 for a missing key, and 0 skips the unlock prompt below.
			var unlockedLevel = Arguments.GetInt ("unlockedLevel");

			var imageView = _rootView.FindViewById<ImageView>(Resource.Id.ivGameCompletedIcon);
			imageView.SetImageResource(ImageViewID);

			var tvGameName = _rootView.FindViewById<TextView>(Resource.Id.tvGameName);
			tvGameName.Text = _gameState.GameName;

			var tvLevel = _rootView.FindViewById<TextView>(Resource.Id.textviewLevelValue);
			// The localized label is followed by the level, e.g. level 3 gives "<level_completed>
			// 3".
			tvLevel.Text = string.Format(GetString(Resource.String.level_completed) + " {0}", currentLevel);

			var tvPoints = _rootView.FindViewById<TextView>(Resource.Id.tvPoints);
			// Shown as score over the level's maximum, e.g. 40/50.
			tvPoints.Text = string.Format("{0}/{1}", currentScore, maxScoreForCurrentLevel);

			var tvDuration = _rootView.FindViewById<TextView>(Resource.Id.tvTime);
			// Seconds become a short general TimeSpan string, e.g. 75 seconds shows as 0:01:15.
			tvDuration.Text = TimeSpan.FromSeconds (currentTime).ToString("g");

			var tvNumberCorrect = _rootView.FindViewById<TextView>(Resource.Id.tvNumberCorrect);
			tvNumberCorrect.Text = string.Format("{0}/{1}", numberCorrect, numberOfRoundsForLevel);

			LinearLayout trackProgressLayout = _rootView.FindViewById<LinearLayout> (Resource.Id.llTrackProgress);
			// Progress tracking is offered only when a current player exists.
			trackProgressLayout.Visibility = (_gameInfo.GetCurrentPlayer() != null) ? ViewStates.Visible : ViewStates.Gone;

			if (unlockedLevel > 0) {
				String title = GetString(Resource.String.new_level_title);
				String message = String.Format(GetString(Resource.String.new_level_message), unlockedLevel); 
				// The prompt is not cancelable and has no action on OK.
				Utils.ShowPromptWithOneOption(this.Activity, title, message, "OK", null, false);
			}
		}

		public override void OnAttach (Activity activity)
		{
			// Each cast throws InvalidCastException if the host activity lacks that interface.
			_gameInfo = (IGameInfo)activity;
			_gameNav = (IGameNav)activity;
			_scaleFont = (IScaleFont)activity;
			base.OnAttach (activity);
		}

		void OnTrackProgressClicked (object sender, EventArgs e)
		{
			_gameNav.NavigateToTrackProgress();
		}

		void OnQuitClicked (object sender, EventArgs e)
		{
			_gameNav.NavigateToPlayerHome();
		}

		void OnPlayAgainClicked (object sender, EventArgs e)
		{
			_gameNav.NavigateToStart ();
		}

		public override void OnResume ()
		{
			base.OnResume ();
		}

		public override void OnPause ()
		{
			base.OnPause ();
			// _gameState is only assigned in InitView, so this relies on OnCreateView having run
			// before the first pause.
			_gameState.ResetState ();
		}
	}
}
