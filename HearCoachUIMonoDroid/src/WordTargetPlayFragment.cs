/*
 * Runs the WordTarget play screen: it overrides GameLayoutID and the six WordButtonIDs for its
 * base, supplies a lazily built WordTargetController and keeps the attempt and score labels
 * current. On every resume a one-shot global layout listener places the six buttons once their
 * sizes are known. By CurrentLevel it chooses a static grid for levels 1 to 5, sliding tiles for
 * 6, 8 and 10, and a three-column grid with sliding tiles for 7 and 9. Tile motion repeats because
 * each animation's listener delegate restarts the move in the opposite direction.
 */
using System;
using System.Collections.Generic;
using Android.Animation;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;

using HearCoachLogic;
using HearCoachAudio;

namespace HearCoachUI_MonoDroid
{
    public class WordTargetPlayFragment : GamePlayFragmentBase, ViewTreeObserver.IOnGlobalLayoutListener
    {
        private LinearLayout _buttonLayout;
        private View _rootView;

        /// <summary>
        /// Created on the first read of GameController and reused afterwards.
        /// </summary>
        private WordTargetController _gameController;
        /// <summary>
        /// Assigned only inside the GameController getter, so the methods that read it rely on the
        /// controller having been built first.
        /// </summary>
        private WordTargetGameState _gameState;

        TextView _attemptView;
        TextView _scoreTextView;

        Rect _buttonRect;

        public WordTargetPlayFragment()
        {
        }

        protected override int GameLayoutID
        {
            get { return Resource.Layout.WTPlay; }
        }

        /// <summary>
        /// Builds a new list on every read, in order from word_one to word_six; its six ids match
        /// the board size of 6 given to WordTargetGameBoard.
        /// </summary>
        protected override List<int> WordButtonIDs
        {
            get
            {
                List<int> words = new List<int>();
                words.Add(Resource.Id.word_one);
                words.Add(Resource.Id.word_two);
                words.Add(Resource.Id.word_three);
                words.Add(Resource.Id.word_four);
                words.Add(Resource.Id.word_five);
                words.Add(Resource.Id.word_six);
                return words;
            }
        }

        protected override GameController GameController
        {
            get
            {
                // Builds the controller on first use from the game state, a six-word board fed by
                // the concentrationwordslist.json asset, a timer, an audio player, the per-level
                // background noise JSON, a file path resolver, the scores manager and current
                // player, plus a callback that re-enables the word buttons.
                if(_gameController == null)
                {
                    _gameState = (WordTargetGameState)GameInfo.GetGameState();
                    WordTargetWordsProvider wordsProvider = new WordTargetWordsProvider(Activity.Assets.GetStringFromAsset("concentrationwordslist.json"));
                    _gameController = new WordTargetController(new WordTargetGameBoard(wordsProvider.CompleteList,
                        wordsProvider,
                        6), new GameTimer(_gameState, this), _gameState, this, new HearCoachAudioPlayer(), 
                        Activity.Assets.GetStringFromAsset("concentrationbackgroundnoisesperlevel.json"), (string filename, string ext) =>
                    {
                        return GetFullFilePath(filename, ext);
                    }, GameInfo.GetScoresManager(), GameInfo.GetCurrentPlayer(),
                    () =>{ EnableWordButtons(); });
                }

                return _gameController;
            }
            set
            {
                // Setting a controller of any type other than WordTargetController throws
                // InvalidCastException.
                _gameController = (WordTargetController)value;
            }
        }
            
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            _rootView = base.OnCreateView(inflater, container, savedInstanceState);

            _attemptView = _rootView.FindViewById<TextView>(Resource.Id.attempt);
            _scoreTextView = _rootView.FindViewById<TextView>(Resource.Id.tvscore);

            _buttonLayout = _rootView.FindViewById<LinearLayout>(Resource.Id.buttonsLayout);

            InitView();

            return _rootView;
        }

        /// <summary>
        /// Shows the score the correct answer earns by adding the points for the current attempt
        /// and level to CurrentScore, e.g. 40 plus 5 shows 45, and resets the attempt label to 1/3
        /// for the next word.
        /// </summary>
        public override void UpdateUIForCorrectAnswerGiven(Action callback)
        {
            base.UpdateUIForCorrectAnswerGiven(callback);
            int attempt = _gameState.CurrentAttempt;
            string attemptText = "1/3";
            int score = _gameState.CurrentScore + _gameState.PointsForAttempt(attempt, _gameState.CurrentLevel);
            _scoreTextView.Text = score.ToString();
            _attemptView.Text = attemptText;
        }

        public override void UpdateUIForIncorrectAnswerGiven(Action callback)
        {
            base.UpdateUIForIncorrectAnswerGiven(callback);

            // At the third attempt the label is left unchanged; otherwise the next attempt is
            // shown over the level's maximum, so a miss on attempt 1 of 3 shows 2/3.
            if (_gameState.CurrentAttempt != 3)
            {
                _attemptView.Text = (_gameState.CurrentAttempt + 1) + "/" + _gameState.MaxAttemptsForLevel(_gameState.CurrentLevel);
            }
        }

        void InitView()
        {
            Activity.SetTitle(Resource.String.concentration_game_name);
            TextView correctTextView = _rootView.FindViewById<TextView>(Resource.Id.tvcorrect);
            correctTextView.Visibility = ViewStates.Invisible;
            TextView incorrectTextView = _rootView.FindViewById<TextView>(Resource.Id.tvincorrect);
            incorrectTextView.Visibility = ViewStates.Invisible;
            _buttonRect = new Rect();
            _buttonLayout.GetDrawingRect(_buttonRect);
        }

        public override void UpdateUIAtRoundStart()
        {
            base.UpdateUIAtRoundStart();
            _attemptView.Text = "1/3";
        }

		#region Animation
        void AnimateTiles()
        {
           // Even levels from 6 up slide tiles sideways; the other callers, levels 7 and 9, make
           // them slide up and down.
           if((_gameState.CurrentLevel % 2 == 0)  && (_gameState.CurrentLevel >= 6))
            {
                int x = 0;
                _wordButtons.ForEach(delegate(Button sender) 
                { 
                    // Each tile is first centered horizontally: with a layout right edge of 720
                    // and a 200 px button, x becomes 260.
                    sender.SetX((_buttonLayout.Right/2)-(sender.Width/2)); 
                    // Tiles alternate by index, so even tiles start moving right and odd tiles
                    // start moving left.
                    if(x % 2 == 0)
                    {
                        AnimateButtonHorizontally(sender, -1);
                    }
                    else
                    {
                        AnimateButtonHorizontally(sender, 1);
                    }
                    x++;
                });
           }
           else
           {
               // The top three tiles start upward and the bottom three downward.
               AnimateButtonVertically(_wordButtons[0], 1);
               AnimateButtonVertically(_wordButtons[1], 1);
               AnimateButtonVertically(_wordButtons[2], 1);
               AnimateButtonVertically(_wordButtons[3], -1);
               AnimateButtonVertically(_wordButtons[4], -1);
               AnimateButtonVertically(_wordButtons[5], -1);
           }
        }

        void AnimateButtonHorizontally(Button button, int direction)
        {
            // Animates translationX over 3000 ms to plus or minus half the layout width less half
            // the button width; the listener's delegate calls this again with the direction
            // flipped, so the tile swings between the two sides.
            button.Animate().TranslationX(-direction * ((_buttonLayout.Right/2) - (button.Width/2))).SetDuration(3000).SetListener(new AnimationListener( delegate() {AnimateButtonHorizontally(button, -direction);}, null));
        }

        void AnimateButtonVertically(Button button, int direction)
        {
            // The offset is relative and equals twice the button height: direction 1 moves up and
            // -1 moves down, e.g. 200 px for a 100 px button, and the flipped call brings the tile
            // back, so tiles oscillate about their start.
            int startingY = -direction * (button.Height * 2);
            button.Animate().TranslationYBy(startingY).SetDuration(3000).SetListener(new AnimationListener( delegate() {AnimateButtonVertically(button, -direction);}, null));
        }

        #endregion

        #region IOnGlobalLayoutListener implementation

        /// <summary>
        /// Positions depend on measured sizes, which are only known after layout; removing the
        /// listener first makes the placement run once per registration in OnResume.
        /// </summary>
        public void OnGlobalLayout()
        {
            _rootView.ViewTreeObserver.RemoveGlobalOnLayoutListener(this);

            switch (_gameState.CurrentLevel)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                    {
                        // Levels 1 to 5 use a two-column, three-row grid whose columns meet at the
                        // horizontal center. The first row starts a sixth of the way down, e.g. at
                        // 150 px in a 900 px tall layout, and each later row is one button height
                        // lower.
                        _wordButtons[0].SetX((_buttonLayout.Right/2) - _wordButtons[0].Width);
                        _wordButtons[0].SetY(_buttonLayout.Bottom/3/2);
                        _wordButtons[1].SetX(_buttonLayout.Right/2);
                        _wordButtons[1].SetY(_buttonLayout.Bottom/3/2);
                        _wordButtons[2].SetX((_buttonLayout.Right/2) - _wordButtons[1].Width);
                        _wordButtons[2].SetY((_buttonLayout.Bottom/3/2)+_wordButtons[2].Height);
                        _wordButtons[3].SetX(_buttonLayout.Right/2);
                        _wordButtons[3].SetY((_buttonLayout.Bottom/3/2)+_wordButtons[2].Height);
                        _wordButtons[4].SetX( (_buttonLayout.Right/2) - _wordButtons[1].Width);
                        _wordButtons[4].SetY((_buttonLayout.Bottom/3/2)+(_wordButtons[2].Height * 2));
                        _wordButtons[5].SetX(_buttonLayout.Right/2);
                        _wordButtons[5].SetY((_buttonLayout.Bottom/3/2)+(_wordButtons[2].Height * 2));
                    }
                    break;

                case 6:
                case 8:
                case 10:
                    {
                        AnimateTiles();
                    }
                    break;

                case 7:
                case 9:
                    {
                        // Levels 7 and 9 narrow every button to a third of the layout width less 8
                        // px, 232 px for a 720 px layout, in both its width and its layout params.
                        _wordButtons.ForEach(delegate(Button sender) { sender.SetWidth((_buttonLayout.Right)/3-8); LinearLayout.LayoutParams buttonLayoutParams = (LinearLayout.LayoutParams)sender.LayoutParameters;  buttonLayoutParams.Width = ((_buttonLayout.Right)/3)-8; sender.LayoutParameters = buttonLayoutParams; });

                        
                        // Two rows of three buttons, placed left, centered and right-aligned, with
                        // the top row ending and the bottom row starting at the vertical middle.
                        _wordButtons[0].SetX(0);
                        _wordButtons[0].SetY(_buttonLayout.Bottom/2-_wordButtons[0].Height);
                        _wordButtons[1].SetX((_buttonLayout.Right/2)-(_wordButtons[0].Width/2));
                        _wordButtons[1].SetY(_buttonLayout.Bottom/2-_wordButtons[0].Height);
                        _wordButtons[2].SetX((_buttonLayout.Right)-(_wordButtons[0].Width));
                        _wordButtons[2].SetY(_buttonLayout.Bottom/2-_wordButtons[0].Height);
                        _wordButtons[3].SetX(0);
                        _wordButtons[3].SetY(_buttonLayout.Bottom/2);
                        _wordButtons[4].SetX((_buttonLayout.Right/2)-(_wordButtons[0].Width/2));
                        _wordButtons[4].SetY(_buttonLayout.Bottom/2);
                        _wordButtons[5].SetX((_buttonLayout.Right)-(_wordButtons[0].Width));
                        _wordButtons[5].SetY(_buttonLayout.Bottom/2);

                        AnimateTiles();
                    }
                    break;

                // Levels outside 1 to 10 keep the inflated layout untouched.
                default:
                    break;
            }
        }

        #endregion
        public override void OnResume()
        {
            base.OnResume();
            // Registered on every resume; OnGlobalLayout removes it after its one pass.
            ViewTreeObserver vto = _rootView.ViewTreeObserver;
            vto.AddOnGlobalLayoutListener(this);
        }
      }
}
