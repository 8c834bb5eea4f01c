/*
 * Hosts the Word Target game as one activity that swaps start, play and end fragments into the
 * linear_content container, recording each swap on the back stack under its tag. The start and end
 * fragments are created once and reused, while each game gets a new play fragment with its level
 * in the arguments. The game state is parsed lazily from a scoring XML asset, and the back button
 * leaves for the player home screen instead of popping fragments.
 */
using System;

using Android.App;
using Android.OS;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using Android.Content.PM;

using HearCoachLogic;
using System.Xml.Linq;

using System.Timers;

namespace HearCoachUI_MonoDroid
{
	[Activity(Label = "WordTargetActivity", HardwareAccelerated = true, ScreenOrientation = ScreenOrientation.Portrait, Theme = "@android:style/Theme.Holo.Light")]
    public class WordTargetActivity : GameBaseActivity
    {
		private WordTargetGameState _GameState;

		private WordTargetStartFragment _WordTargetStartFragment;
		private WordTargetPlayFragment _WordTargetPlayFragment;
		private WordTargetEndFragment _WordTargetEndFragment;

		public WordTargetActivity()
		{
		}

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

		    SetContentView(Resource.Layout.HomeActivity);

		    // With no current player, the title falls back to a localized no-player message;
		    // otherwise it shows the player's first name.
		    if (GetCurrentPlayer() == null)
		    {
		        this.Title = GetString(Resource.String.no_player_selected_text);
		    }
		    else
		    {
		        this.Title = GetCurrentPlayer().FirstName;
		    }

		    ChangeToGameStart();
		}

		protected override GameStartFragmentBase GameStartFragment
		{
			get { return _WordTargetStartFragment; }
		}

		protected override GamePlayFragmentBase GamePlayFragment
		{
			get { return _WordTargetPlayFragment; }
		}

		protected override GameEndFragment GameEndFragment
		{
			get { return _WordTargetEndFragment; }
		}

		protected override GameState GameState
		{
			get
			{
				if (_GameState == null)
				{
					// Parsed on first access only, and later reads reuse the same state. The
					// setter casts, so assigning any other GameState type throws
					// InvalidCastException.
					_GameState = new WordTargetGameState(XDocument.Parse(this.Assets.GetStringFromAsset("WordTargetGameScoring.xml")));	
				}
				return _GameState;
			}
			set { _GameState = (WordTargetGameState)value; }
		}

		protected override void ChangeToGameStart()
		{
			if (_WordTargetStartFragment == null)
			{
				_WordTargetStartFragment = new WordTargetStartFragment();
				_WordTargetStartFragment.Arguments = new Bundle();
			}

			if (ActionBar.IsShowing)
			{
				// The action bar is hidden whenever the start screen is shown, and Hide is called
				// only while the bar is visible.
				ActionBar.Hide();
			}

			FragmentTransaction transaction = FragmentManager.BeginTransaction();
			transaction.Replace(Resource.Id.linear_content, _WordTargetStartFragment, GAMESTART_TAG);
			transaction.AddToBackStack(GAMESTART_TAG);
			transaction.Commit();

			CurrentFragment = _WordTargetStartFragment;
		}

		protected override void ChangeToGamePlay(int level)
		{
			_WordTargetPlayFragment = new WordTargetPlayFragment();
			_WordTargetPlayFragment.Arguments = new Bundle();
			_WordTargetPlayFragment.Arguments.PutInt("CurrentLevel", level);

			FragmentTransaction transaction = FragmentManager.BeginTransaction();
			transaction.Replace(Resource.Id.linear_content, _WordTargetPlayFragment, GAMEPLAY_TAG);
			transaction.AddToBackStack(GAMEPLAY_TAG);
			transaction.Commit();

			CurrentFragment = _WordTargetPlayFragment;
		}

		protected override void ChangeToGameEnd(int unlockedLevel)
		{
			_unlockedLevel = unlockedLevel;
			if (_WordTargetEndFragment == null)
			{
				_WordTargetEndFragment = new WordTargetEndFragment();
				_WordTargetEndFragment.Arguments = new Bundle();
			}

			// The end fragment is reused, so the unlocked level is written into its existing
			// argument bundle each time, overwriting the previous game's value.
			_WordTargetEndFragment.Arguments.PutInt("unlockedLevel", unlockedLevel);
			FragmentTransaction transaction = FragmentManager.BeginTransaction();
			transaction.Replace(Resource.Id.linear_content, _WordTargetEndFragment, GAMEEND_TAG);
			transaction.AddToBackStack(GAMEEND_TAG);
			transaction.Commit();
            CurrentFragment = _WordTargetEndFragment;
		}

		public override void OnBackPressed()
		{
			NavigateToPlayerHome();
		}
    }
}
