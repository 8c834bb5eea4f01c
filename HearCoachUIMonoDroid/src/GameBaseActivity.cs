/*
 * Abstract Android activity that game screens build on: it answers the game info, navigation,
 * action bar and font scaling requests that its fragments make through the implemented interfaces.
 * Each concrete game supplies the start, play and end fragments, the game state and the three
 * Change methods. The public methods mostly forward to those overrides or to inherited activity
 * members. NavigateToEnd records the unlocked level before the subclass switches screens.
 */
using HearCoachLogic;
using System;
using System.Linq;

using Android.App;
using Android.Bluetooth;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;


namespace HearCoachUI_MonoDroid
{
	//abstract class for games
	public abstract class GameBaseActivity : HearCoachActivity, IGameInfo, IGameNav, IActionBar, IScaleFont
	{
		protected abstract GameStartFragmentBase GameStartFragment { get; }
		protected abstract GamePlayFragmentBase GamePlayFragment { get; }
		protected abstract GameEndFragment GameEndFragment { get; }
		protected abstract GameState GameState { get; set; }

		/// <summary>
		/// Holds the level last passed to NavigateToEnd; it stays 0 until that method runs.
		/// </summary>
		protected int _unlockedLevel = 0;

		//tags for fragments used for navigation
		protected const string GAMESTART_TAG = "starttag";
		protected const string GAMEPLAY_TAG = "playtag";
		protected const string GAMEEND_TAG = "endtag";

		//constants for informational messages
		private const int INFORMATIONAL_MESSAGE_ID = 1000;

		protected Android.App.Fragment CurrentFragment;

		//abstract methods for navigation different "fragments"
		protected abstract void ChangeToGameStart();
		protected abstract void ChangeToGamePlay(int level);
		protected abstract void ChangeToGameEnd(int unockedLevel);

		//Game Info interface methods
		public IPlayer GetCurrentPlayer()
		{
			return this.CurrentPlayer;
		}

		public IScoresManager GetScoresManager()
		{
			return this.ScoresManager;
		}

		public GameState GetGameState()
		{
			return GameState;
		}

		public GameState RenewGameState()
		{
			// The state is cleared by assigning null and then read back, so whatever this returns
			// comes from the subclass getter; any renewal logic lives in that override.
			GameState = null;
			return GameState;
		}

		//Game Nav interface methods
		public void NavigateToStart()
		{
			ChangeToGameStart();
		}

		public void NavigateToPlay(int level)
			{
				ChangeToGamePlay(level);
			}

		public void NavigateToEnd(int unlockedLevel)
		{
			// Stored before calling the subclass, so _unlockedLevel already holds the new value
			// while ChangeToGameEnd runs.
			_unlockedLevel = unlockedLevel;
			ChangeToGameEnd(unlockedLevel);
		}

		public void NavigateToPlayerHome()
		{
			NavigationManager.GoBackToPlayerHome(this);
		}

		public void NavigateToTrackProgress()
		{
			// Passes this activity and the current player, so progress is shown for whoever is
			// playing.
			NavigationManager.NavigateToTrackProgressHome(this, GetCurrentPlayer());
		}

		//Action Bar Hide/Show
		public void HideActionBar()
		{
			ActionBar.Hide();
		}

		public void ShowActionBar()
		{
			ActionBar.Show();
		}

		//Action Bar text methods
		public string GetActionbarTitle()
		{
			return this.ActionBar.Title;
		}

		public void SetActionbarTitle(string title)
		{
			ActionBar.Title = title;
		}

		//Scale Methods used to fire method from base class
		public void Scale(Android.Widget.Button button)
		{
			ScaleFont(button);
		}

		public void Scale(Android.Widget.TextView textView)
		{
			ScaleFont(textView);
		}

	}
}
