/*
 * The word racer game screen. It swaps start, play and end fragments into one frame layout and
 * builds its game state on first use from two XML assets. OnCreate sets the layout, shows the
 * player's first name or a no-profile message as the title, and shows the start fragment. Each
 * ChangeTo method replaces the fragment in gameFrameLayout, adds it to the back stack under its
 * tag, and records it as CurrentFragment. The back key leaves for the player home screen instead
 * of popping that stack.
 */
using System;
using Android.App;
using Android.OS;

using HearCoachLogic;
using System.Xml.Linq;
using Android.Util;
using Android.Graphics;
using Android.Widget;
using Android.Content.PM;

namespace HearCoachUI_MonoDroid
{
    [Activity(Label = "WordRacerActivity", Theme = "@android:style/Theme.Holo.Light", ScreenOrientation = ScreenOrientation.Portrait, HardwareAccelerated=true)]
    public class WordRacerActivity : GameBaseActivity
    {
        public WordRacerActivity()
            : base()
        {
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.GameView);

            if (GetCurrentPlayer() == null)
            {
                Title = GetString(Resource.String.noSelectedProfile);
            }
            else
            {
                Title = GetCurrentPlayer().FirstName;
            }

            // The start fragment is shown every time the activity is created.
            ChangeToGameStart();
        }

        protected override GameStartFragmentBase GameStartFragment
        {
            get { return _WordRacerStartFragment; }
        }

        protected override GamePlayFragmentBase GamePlayFragment
        {
            get { return _WordRacerPlayFragment; }
        }

        protected override GameEndFragment GameEndFragment
        {
            get { return _WordRacerEndFragment; }
        }

        protected override GameState GameState
        {
            get
            {
                // Both XML documents are parsed from assets only on first access. Later reads
                // return the same state until the setter replaces it. Malformed XML makes
                // XDocument.Parse throw here, at first use.
                if (_GameState == null)
                {
                    XDocument levelConfigDocument = XDocument.Parse(this.Assets.GetStringFromAsset("WordRacerConfig.xml"));
                    XDocument levelWordProgressInfoDocument = XDocument.Parse(this.Assets.GetStringFromAsset("wordracerlevelprogressinfo.xml"));
                    _GameState = new WordRacerGameState(levelConfigDocument, levelWordProgressInfoDocument);
                }

                return _GameState;
            }

            set
            {
                // The cast means that assigning a GameState that is not a WordRacerGameState
                // throws InvalidCastException. Null passes the cast, and the next get then
                // rebuilds the state from the assets.
                _GameState = (WordRacerGameState)value;
            }
        }

        protected override void ChangeToGameStart()
        {
            // The start fragment is created once and reused every time the start screen comes
            // back.
            if (_WordRacerStartFragment == null)
            {
                _WordRacerStartFragment = new WordRacerStartFragment();
                _WordRacerStartFragment.Arguments = new Bundle();
            }

            // The action bar is hidden when moving to the start screen.
            if (ActionBar.IsShowing)
            {
                ActionBar.Hide();
            }

            FragmentTransaction fragmentTransaction = this.FragmentManager.BeginTransaction();
            fragmentTransaction.Replace(Resource.Id.gameFrameLayout, _WordRacerStartFragment, GAMESTART_TAG);
            // Each change adds a back-stack entry, so the stack grows with every screen switch.
            fragmentTransaction.AddToBackStack(GAMESTART_TAG);
            fragmentTransaction.Commit();

            CurrentFragment = _WordRacerStartFragment;
        }

        protected override void ChangeToGamePlay(int level)
        {
            // Each call makes a new play fragment and bundle, which carries the chosen level under
            // CurrentLevel.
            _WordRacerPlayFragment = new WordRacerPlayFragment();
            _WordRacerPlayFragment.Arguments = new Bundle();
            _WordRacerPlayFragment.Arguments.PutInt("CurrentLevel", level);

            FragmentTransaction fragmentTransaction = this.FragmentManager.BeginTransaction();
            fragmentTransaction.Replace(Resource.Id.gameFrameLayout, _WordRacerPlayFragment, GAMEPLAY_TAG);
            fragmentTransaction.AddToBackStack(GAMEPLAY_TAG);
            fragmentTransaction.Commit();

            CurrentFragment = _WordRacerPlayFragment;
        }

        protected override void ChangeToGameEnd(int unlockedLevel)
        {
            // The end fragment is reused, so the unlockedLevel value in its existing bundle is
            // overwritten before each replace.
            _unlockedLevel = unlockedLevel;
            if (_WordRacerEndFragment == null)
            {
                _WordRacerEndFragment = new WordRacerEndFragment();
                _WordRacerEndFragment.Arguments = new Bundle();
            }
            _WordRacerEndFragment.Arguments.PutInt("unlockedLevel", unlockedLevel);

            FragmentTransaction fragmentTransaction = this.FragmentManager.BeginTransaction();
            fragmentTransaction.Replace(Resource.Id.gameFrameLayout, _WordRacerEndFragment, GAMEEND_TAG);
            fragmentTransaction.AddToBackStack(GAMEEND_TAG);
            fragmentTransaction.Commit();

            CurrentFragment = _WordRacerEndFragment;
        }


        /// <summary>
        /// Back always goes to the player home screen, whichever fragment is showing.
        /// </summary>
        public override void OnBackPressed()
        {
            NavigateToPlayerHome();
        }

        private WordRacerGameState _GameState;
        private WordRacerStartFragment _WordRacerStartFragment;
        private WordRacerPlayFragment _WordRacerPlayFragment;
        private WordRacerEndFragment _WordRacerEndFragment;
    }
}
