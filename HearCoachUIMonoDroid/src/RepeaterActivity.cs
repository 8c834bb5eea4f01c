/*
 * Hosts the Repeater game as one activity that swaps start, play and end fragments into the
 * linear_content container. Each swap is a fragment transaction that is also put on the back
 * stack. The game state is parsed from the RepeaterGameScoring.xml asset the first time GameState
 * is read and is then kept. The start and end fragments are built once and reused, while every
 * play gets a new fragment carrying its level. The back key always goes to the player home and
 * never pops the stack.
 */
using Android.App;
using Android.OS;
using Android.Content.PM;

using HearCoachLogic;
using System.Xml.Linq;

namespace HearCoachUI_MonoDroid
{
	[Activity(Label = "RepeaterActivity", HardwareAccelerated = true, ScreenOrientation = ScreenOrientation.Portrait, Theme = "@android:style/Theme.Holo.Light")]
    public class RepeaterActivity : GameBaseActivity
    {
		private RepeaterGameState _GameState;

		private RepeaterStartFragment _StartFragment;
		private RepeaterPlayFragment _PlayFragment;
		private RepeaterEndFragment _EndFragment;

		public RepeaterActivity()
		{
		}

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

		    // The fragment transactions below replace into linear_content, so this layout has to
		    // provide that container.
		    SetContentView(Resource.Layout.HomeActivity);

		    if (GetCurrentPlayer() == null)
		    {
		        this.Title = GetString(Resource.String.no_player_selected_text);
		    }
		    else
		    {
		        this.Title = GetCurrentPlayer().FirstName;
		    }

		    // The start screen is shown straight after creation, with no saved state consulted.
		    ChangeToGameStart();
		}

		protected override GameStartFragmentBase GameStartFragment
		{
			get { return _StartFragment; }
		}

		protected override GamePlayFragmentBase GamePlayFragment
		{
			get { return _PlayFragment; }
		}

		protected override GameEndFragment GameEndFragment
		{
			get { return _EndFragment; }
		}

		protected override GameState GameState
		{
			get
			{
				if (_GameState == null)
				{
					// Parsed only on first read. The setter casts to RepeaterGameState, so
					// assigning another GameState subclass throws InvalidCastException.
					_GameState = new RepeaterGameState(XDocument.Parse(this.Assets.GetStringFromAsset("RepeaterGameScoring.xml")));	
				}
				return _GameState;
			}
			set { _GameState = (RepeaterGameState)value; }
		}

		protected override void ChangeToGameStart()
		{
			// Built once and reused on later visits, so its Arguments bundle and any state it
			// holds carry over.
			if (_StartFragment == null)
			{
				_StartFragment = new RepeaterStartFragment();
				_StartFragment.Arguments = new Bundle();
			}

			if (ActionBar.IsShowing)
			{
				ActionBar.Hide();
			}

			FragmentTransaction transaction = FragmentManager.BeginTransaction();
			transaction.Replace(Resource.Id.linear_content, _StartFragment, GAMESTART_TAG);
			transaction.AddToBackStack(GAMESTART_TAG);
			transaction.Commit();

			CurrentFragment = _StartFragment;
		}

		protected override void ChangeToGamePlay(int level)
		{
			// A new fragment on every play, so each game starts fresh with its level stored under
			// "CurrentLevel".
			_PlayFragment = new RepeaterPlayFragment();
			_PlayFragment.Arguments = new Bundle();
			_PlayFragment.Arguments.PutInt("CurrentLevel", level);

			FragmentTransaction transaction = FragmentManager.BeginTransaction();
			transaction.Replace(Resource.Id.linear_content, _PlayFragment, GAMEPLAY_TAG);
			transaction.AddToBackStack(GAMEPLAY_TAG);
			transaction.Commit();

			CurrentFragment = _PlayFragment;
		}

		protected override void ChangeToGameEnd(int unlockedLevel)
		{
			// Records the level in the inherited _unlockedLevel field before the end screen is
			// shown.
			_unlockedLevel = unlockedLevel;
			if (_EndFragment == null)
			{
				_EndFragment = new RepeaterEndFragment();
				_EndFragment.Arguments = new Bundle();
			}

			// Written on every call because the end fragment is reused, so the bundle always holds
			// the latest level.
			_EndFragment.Arguments.PutInt("unlockedLevel", unlockedLevel);
			FragmentTransaction transaction = FragmentManager.BeginTransaction();
			transaction.Replace(Resource.Id.linear_content, _EndFragment, GAMEEND_TAG);
			transaction.AddToBackStack(GAMEEND_TAG);
			transaction.Commit();
            CurrentFragment = _EndFragment;
		}

		/// <summary>
		/// Bypasses the fragment back stack entirely and leaves for the player home.
		/// </summary>
		public override void OnBackPressed()
		{
			NavigateToPlayerHome();
		}
    }
}
