/*
 * Runs the play screen of a two-tile word game. The player taps two word tiles, their texts are
 * joined in an answer box, and the result goes to a controller that is built on first use; the
 * controller then calls back into the UpdateUIFor methods. The raceway scenery (clouds, centre
 * lines, two cars, banners) is added on the first global layout after OnResume, because it needs
 * the measured raceway bounds. Tapped tiles shrink away and are tracked in a list, so a reset,
 * pause, resume or new round can show them again. Pause and resume work on the shared banner and
 * centre-line fields, and a game-over flag stops the incorrect-answer path from continuing the
 * round.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System;
using Java.Lang;
using System.Collections.Generic;
using System.Linq;
using Android.Graphics;
using System.Threading.Tasks;
using Android.Animation;
using Java.Util.Logging;
using Android.Views.Animations;
using Android.Graphics.Drawables;
using Android.Util;
using HearCoachLogic;
using System.Text;
using HearCoachAudio;
using Android.Media;

namespace HearCoachUI_MonoDroid
{
    /// <summary>
    /// Acts as its own global-layout listener: OnResume registers it and OnGlobalLayout removes it,
    /// so the layout-dependent setup runs once for each registration.
    /// </summary>
    public class WordRacerPlayFragment : GamePlayFragmentBase, ViewTreeObserver.IOnGlobalLayoutListener
    {
        #region Private Instance Variables

        #region IGameInfo and GameController instance variables

        /// <summary>
        /// The host activity, cast in OnAttach; it supplies game state, the scores manager and the
        /// current player.
        /// </summary>
        private IGameInfo _gameInfo;

        #endregion

        #region UI Element Instance Variables

        private View _rootView;

        /// <summary>
        /// Built the first time the GameController property is read.
        /// </summary>
        private WordRacerController _wordRacerController;

        /// <summary>
        /// Shows the joined answer text; tapping it drops the partial answer and brings back the
        /// hidden tiles.
        /// </summary>
        private Button _wordAnswerBox;

        private TextView _sentenceTextView;

        #endregion

        #region Word Button Instance Variables

        /// <summary>
        /// Tiles that have been tapped and are shrinking or hidden; ShowInvisibleTiles makes them
        /// visible again and empties the list.
        /// </summary>
        private List<Button> invisibleButtons;

        #endregion

        #region Shake Animation Instance Variables

        /// <summary>
        /// Horizontal shake offsets; ChainAnimations halves them on each repeat and restores -30
        /// and 30 when the shake ends.
        /// </summary>
        private int buttonAnimationFromX;

        private int buttonAnimationToX;

        /// <summary>
        /// Counts the shake repeats still to run; it is reset to 5 once the chain finishes.
        /// </summary>
        private int shakeCount;

        #endregion

        #region Animation Instance Variables

        private FrameLayout _racewayLayout;

        /// <summary>
        /// Bounds of the raceway layout, read in OnGlobalLayout and passed to every cloud, line,
        /// car and banner.
        /// </summary>
        private Rect _racewayRect;

        private RaceCar _blueCar;

        private RaceCar _redCar;

        /// <summary>
        /// The current top banner (game or finish); AddMessageBanner sizes its text from this
        /// banner, so it has to exist before any message banner is shown.
        /// </summary>
        private Banner _banner;

        private Banner _scoreBanner;

        /// <summary>
        /// Starts empty so the pause and resume loops do nothing before the centre lines are
        /// created.
        /// </summary>
        private CenterLine[] _centerLines = new CenterLine[0];

        /// <summary>
        /// Keeps the scenery from being added twice, because OnGlobalLayout runs again after every
        /// resume.
        /// </summary>
        private bool _alreadyAdded;

        private Random _random;

        #endregion

        #region Answer Instance Variables

        /// <summary>
        /// Text of the first tapped tile; null means this slot is still open.
        /// </summary>
        private string _firstAnswer;

        private string _secondAnswer;

        #endregion

        #region Feedback Instance Variables

        private TextView _correctTextView;

        /// <summary>
        /// Six positive and seven negative messages, filled in OnCreateView; the random pick uses
        /// the array length.
        /// </summary>
        private string[] _positiveFeedback = new string[6];

        private string[] _negativeFeedback = new string[7];

        #endregion

        /// <summary>
        /// Set at game over so UpdateUIForIncorrectAnswerGiven stops invoking its callback.
        /// </summary>
        private bool _gameOver;

        #endregion

        #region Fragment Life Cycle Methods

        public override void OnAttach(Android.App.Activity activity)
        {
            base.OnAttach(activity);
            // The host activity must implement both IGameInfo and IScaleFont; otherwise these
            // casts throw InvalidCastException.
            _gameInfo = (IGameInfo)activity;
            _scaleFont = (IScaleFont)activity;
        }

        public override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            _rootView = base.OnCreateView(inflater, container, savedInstanceState);

            _wordAnswerBox = _rootView.FindViewById<Button>(Resource.Id.answer_box);
            _scaleFont.Scale(_wordAnswerBox);

            _sentenceTextView = _rootView.FindViewById<TextView>(Resource.Id.wordracer_sentence_textview);

            _correctTextView = _rootView.FindViewById<TextView>(Resource.Id.board_result_text);
            _scaleFont.Scale(_correctTextView);

            // We need this null to insure that we will have a GameController that 
            // has a GameBoard that has a variable Sentence upon which DisplaySentenceText
            // will not throw an NPE.
            _wordRacerController = null;

            invisibleButtons = new List<Button>();

            // Shake animation values.
            buttonAnimationFromX = -30;
            buttonAnimationToX = 30;
            shakeCount = 5;

            // Runs after the answer box lookup, because it writes to that button.
            ResetAnswerButton();

            // Each string goes into a fixed slot; adding a message means enlarging the matching
            // array as well.
            _positiveFeedback[0] = GetString(Resource.String.PositiveFeedback_1);
            _positiveFeedback[1] = GetString(Resource.String.PositiveFeedback_2);
            _positiveFeedback[2] = GetString(Resource.String.PositiveFeedback_3);
            _positiveFeedback[3] = GetString(Resource.String.PositiveFeedback_4);
            _positiveFeedback[4] = GetString(Resource.String.PositiveFeedback_5);
            _positiveFeedback[5] = GetString(Resource.String.PositiveFeedback_6);

            _negativeFeedback[0] = GetString(Resource.String.NegativeFeedback_1);
            _negativeFeedback[1] = GetString(Resource.String.NegativeFeedback_2);
            _negativeFeedback[2] = GetString(Resource.String.NegativeFeedback_3);
            _negativeFeedback[3] = GetString(Resource.String.NegativeFeedback_4);
            _negativeFeedback[4] = GetString(Resource.String.NegativeFeedback_5);
            _negativeFeedback[5] = GetString(Resource.String.NegativeFeedback_6);
            _negativeFeedback[6] = GetString(Resource.String.NegativeFeedback_7);

            return _rootView;
        }

        #endregion

        #region Animation Methods

        private void AddClouds()
        {
            Cloud cloud1 = new Cloud(Activity, _racewayRect, Resource.Drawable.cloud1, -1);
            Cloud cloud2 = new Cloud(Activity, _racewayRect, Resource.Drawable.cloud2, 0);
            Cloud cloud3 = new Cloud(Activity, _racewayRect, Resource.Drawable.cloud3, 1);

            // Each cloud is inserted at child index 1, which pushes the earlier ones up, so they
            // end in the order cloud3, cloud2, cloud1.
            _racewayLayout.AddView(cloud1, 1);
            _racewayLayout.AddView(cloud2, 1);
            _racewayLayout.AddView(cloud3, 1);
        }


        private void AddAnimations()
        {
            // Scenery is built once, and not while the controller is paused; a paused controller
            // leaves it for a later layout pass.
            if (_alreadyAdded == false && _wordRacerController.IsPaused == false)
            {
                AddClouds();
                AddCenterLines();
                AddRaceCarsToView();
                _alreadyAdded = true;

                AnimateZenrovioBanner();
            }
        }

        /// <summary>
        /// Because this is async void, it returns to its caller at the first await. It restarts a
        /// paused banner at once, then checks the centre lines one second apart. Each check happens
        /// after a delay, so it sees the Paused flags that ResumeGame has already cleared.
        /// </summary>
        private async void RestartAnimations()
        {
            if(_banner != null)
            {
                if (_banner.IsPaused)
                {
                    _banner.StartAnimation();
                }
            }

            foreach (CenterLine cl in _centerLines)
            {
                await Task.Delay(1000);

                if (cl != null)
                {
                    if (cl.Paused == false)
                    {
                        cl.StartAnimation();
                    }
                }
            }
        }

        /// <summary>
        /// All five lines are created at once but added one second apart, which staggers them along
        /// the road. A line whose turn comes while the game state is paused is neither added nor
        /// started, although it stays in the array.
        /// </summary>
        private async void AddCenterLines()
        {
            _centerLines = new CenterLine[]
            {
                new CenterLine(Activity, _racewayRect),
                new CenterLine(Activity, _racewayRect),
                new CenterLine(Activity, _racewayRect),
                new CenterLine(Activity, _racewayRect),
                new CenterLine(Activity, _racewayRect)
            };

            foreach (CenterLine cl in _centerLines)
            {
                await Task.Delay(1000);

                if (_gameInfo.GetGameState().IsPaused == false)
                {
                    _racewayLayout.AddView(cl);
                    cl.StartAnimation();
                }
            }
        }

        /// <summary>
        /// Creates a new banner holding the message in the digital font. Text size and top margin
        /// depend on screen density and message length.
        /// </summary>
        private void AddMessageBanner(string message, Color color)
        {
            _scoreBanner = new Banner(Activity, _racewayRect, Resource.Drawable.messagebox);

            TextView messageTV = new TextView(Activity);
            int textSize = 50;
            int topMargin = 20;

            messageTV.Text = message;
            // Medium density uses 40 and 20, or 20 and 60 beyond 7 characters; low and high use 60
            // and 20, or 30 and 50 beyond 9; all others use 70 and 40, or 40 and 80 beyond 9. For
            // example, "XXX" on a medium screen gets size 40, while an 8-letter message gets size
            // 20.
            switch(Resources.DisplayMetrics.DensityDpi)
            {
                case DisplayMetricsDensity.Medium:
                    {
                        textSize = 40;
                        topMargin = 20;

                        if (message.Length > 7)
                        {
                            textSize = 20;
                            topMargin = 60;
                        }
                    }
                    break;
                case DisplayMetricsDensity.Low:
                case DisplayMetricsDensity.High:
                    {
                        textSize = 60;
                        topMargin = 20;

                        if (message.Length > 9)
                        {
                            textSize = 30;
                            topMargin = 50;
                        }

                    }
                    break;
                default:
                    {
                        textSize = 70;
                        topMargin = 40;

                        if (message.Length > 9)
                        {
                            textSize = 40;
                            topMargin = 80;
                        }
                    }
                    break;
            }


            messageTV.TextSize = textSize;
            Typeface typeface = Typeface.CreateFromAsset(Activity.Assets, "fonts/digital7.ttf");
            messageTV.SetTypeface(typeface, TypefaceStyle.Normal);

            // The text view takes the top banner's width and height, so _banner must already be
            // set here.
            FrameLayout.LayoutParams messageTVLayoutParams = new FrameLayout.LayoutParams(_banner.Width, _banner.Height);
            messageTVLayoutParams.TopMargin = topMargin;
            messageTV.LayoutParameters = messageTVLayoutParams;

            messageTV.Gravity = GravityFlags.CenterHorizontal;

            messageTV.SetTextColor(color);

            _scoreBanner.AddView(messageTV);
            // Inserted at child position 4, the same slot the top banners use.
            _racewayLayout.AddView(_scoreBanner, 4);
            _scoreBanner.StartAnimation();
        }

        private void AnimateZenrovioBanner()
        {

            // Replaces the _banner reference; the finish banner does the same later, so pause and
            // resume act on the newest banner.
            _banner = new Banner(Activity, _racewayRect, Resource.Drawable.gamebanner);
            _racewayLayout.AddView(_banner, 4);
            _banner.StartAnimation();
        }

        private void AnimateFinishBanner()
        {
            _banner = new Banner(Activity, _racewayRect, Resource.Drawable.finishbanner);
            _racewayLayout.AddView(_banner, 4);
            _banner.StartAnimation();
        }

        private void AddRaceCarsToView()
        {
            _blueCar = new RaceCar(Activity, _racewayRect, CarSide.Right);
            _redCar = new RaceCar(Activity, _racewayRect, CarSide.Left);
            _racewayLayout.AddView(_blueCar);
            _racewayLayout.AddView(_redCar);
        }

        /// <summary>
        /// Moves the cars by attempt number: attempt 1 moves blue 2 and red 1, attempt 2 moves both
        /// 1, attempt 3 moves blue 1 and red 2; any other value moves neither.
        /// </summary>
        private void AdvanceRaceCars(int currentAttempt)
        {
            switch (currentAttempt)
            {
                case 1:
                    _blueCar.AdvancePosition(2);
                    _redCar.AdvancePosition(1);
                    break;
                case 2:
                    _blueCar.AdvancePosition(1);
                    _redCar.AdvancePosition(1);
                    break;
                case 3:
                    _blueCar.AdvancePosition(1);
                    _redCar.AdvancePosition(2);
                    break;
            }
        }

        #endregion

        #region Private Helper Methods

        /// <summary>
        /// Clears both answer slots, so the next tile tap starts a fresh answer.
        /// </summary>
        private void ResetAnswerButton()
        {
            _wordAnswerBox.SetBackgroundResource(Resource.Drawable.tile);
            _wordAnswerBox.Text = string.Empty;
            _firstAnswer = null;
            _secondAnswer = null;
        }

        #endregion

        #region Overridden Event Handling Methods

        /// <summary>
        /// Runs once the view has been measured, which is when the raceway bounds become
        /// meaningful; it unregisters itself first so it does not run on every later layout pass.
        /// </summary>
        public void OnGlobalLayout()
        {
            Android.Util.Log.Debug("SC", "ongloballayout");

            _random = new Random();

            _rootView.ViewTreeObserver.RemoveGlobalOnLayoutListener(this);

            _racewayLayout = _rootView.FindViewById<FrameLayout>(Resource.Id.word_racer_race_way);
            _racewayRect = new Rect();
            _racewayLayout.GetDrawingRect(_racewayRect);


            // A tap on the answer box discards the partial answer and restores the tiles that were
            // hidden.
            _wordAnswerBox.Click += (sender, e) =>
            {
                ResetAnswerButton();
                ShowInvisibleTiles();
                if (_firstAnswer != null)
                {
                    _firstAnswer = null;
                }
            };

            // This has to be called here to enable resizing of the views
            AddAnimations();
        }

        #region Word Button Methods

        /// <summary>
        /// The tile is tracked first and then shrinks to its centre over 400 ms. When the animation
        /// ends, the tile is hidden only if it is still in the list, because a reset during the
        /// animation may already have shown it again. When checkAnswer is true, the answer box text
        /// at that moment is sent to the controller.
        /// </summary>
        private void VanishTile(Button wordTile, bool checkAnswer)
        {
            invisibleButtons.Add(wordTile);

            var scaleAnimatin = new ScaleAnimation(1.0f, 0.0f, 1.0f, 0.0f, Dimension.RelativeToSelf, 0.5f, Dimension.RelativeToSelf, 0.5f);
            scaleAnimatin.Duration = 400;
            wordTile.StartAnimation(scaleAnimatin);

            scaleAnimatin.AnimationEnd += (sender, e) =>
                {
                    if (invisibleButtons.Contains(wordTile))
                    {
                        wordTile.Visibility = ViewStates.Invisible;
                    }
                    if (checkAnswer)
                    {
                        _wordRacerController.WordSelectedSingle(_wordAnswerBox.Text);
                    }
                };
        }

        #endregion

        #region Shake Animation Methods

        /// <summary>
        /// Starts a 120 ms shake of the answer box together with a 500 ms vibration;
        /// ChainAnimations then repeats the shake with a shrinking amplitude.
        /// </summary>
        private void ShakeAnswerButtons()
        {
            TranslateAnimation animation = new TranslateAnimation(buttonAnimationFromX,buttonAnimationToX, 0f, 0f);
            animation.Duration = 120;
            _wordAnswerBox.StartAnimation(animation);

            Vibrator vibrator = (Vibrator)Activity.GetSystemService(Context.VibratorService);
            vibrator.Vibrate(500);

            ChainAnimations(animation);
        }

        protected override void PauseGame()
        {
            // Restores the tiles so that the tiles of a half-built answer do not stay hidden while
            // paused.
            ShowInvisibleTiles();

            if (_banner != null)
            {
                _banner.Pause();
            }

            foreach(CenterLine cl in _centerLines)
            {
                cl.Pause();
            }

            base.PauseGame();
        }

        public override void ResumeGame()
        {
            // Base resumes first. RestartAnimations returns at its first await, so the loop below
            // clears Paused before any line is checked.
            base.ResumeGame();

            RestartAnimations();
            EnableWordButtons();
            ShowInvisibleTiles();

            foreach (CenterLine cl in _centerLines)
            {
                cl.Paused = false;
            }
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
        }

        public override void OnResume()
        {
            base.OnResume();
            ViewTreeObserver vto = _rootView.ViewTreeObserver;
            // Registers on every resume; OnGlobalLayout removes the listener again.
            vto.AddOnGlobalLayoutListener(this);
        }

        #endregion

        /// <summary>
        /// Each shake's end handler starts the next one. Trace: ±30 (the first shake), ±30, ±15,
        /// ±7, ±3, ±1, 0. That is seven shakes of 120 ms each. The handler of the last shake finds
        /// shakeCount at -1 and restores the starting values.
        /// </summary>
        private void ChainAnimations(TranslateAnimation animation)
        {
            animation.AnimationEnd += (sender, e) =>
            {
                if(shakeCount >= 0)
                {
                    if (shakeCount != 5)
                    {
                        buttonAnimationFromX = buttonAnimationFromX / 2;
                        buttonAnimationToX = buttonAnimationToX / 2;
                    }

                    animation = new TranslateAnimation(buttonAnimationFromX, buttonAnimationToX, 0f, 0f);
                    animation.Duration = 120;
                    _wordAnswerBox.StartAnimation(animation);
                    ChainAnimations(animation);

                    shakeCount -= 1;
                }
                else
                {
                    // Reset animation
                    shakeCount = 5;
                    buttonAnimationFromX = -30;
                    buttonAnimationToX = 30;
                }
            };
        }

        /// <summary>
        /// Shows every tracked tile and empties the list, so pending VanishTile end handlers no
        /// longer hide them.
        /// </summary>
        private void ShowInvisibleTiles()
        {
            invisibleButtons.ForEach(button => button.Visibility = ViewStates.Visible);
            invisibleButtons.Clear();
        }

        #endregion

        #region GamePlayFragmentProtocol Methods

        protected override int GameLayoutID
        {
            get { return Resource.Layout.word_racer_play_fragment_layout; }
        }

        public override void UpdateUIAtRoundStart()
        {
            // Clears the answer, shows the new challenge text and restores the tiles; it also
            // swaps the "correct" text back out for the answer box and sentence.
            this.ResetAnswerButton();
            this.DisplaySentenceText();
            this.ShowInvisibleTiles();
            _wordAnswerBox.Visibility = ViewStates.Visible;
            _sentenceTextView.Visibility = ViewStates.Visible;
            _correctTextView.Visibility = ViewStates.Gone;
            base.UpdateUIAtRoundStart();
        }

        /// <summary>
        /// The first tap fills slot one and vanishes its tile without a check. The second tap joins
        /// both texts with no separator (for example "sun" then "shine" gives "sunshine"), vanishes
        /// that tile with a check and disables the buttons. Any further taps are ignored until the
        /// slots are cleared.
        /// </summary>
        protected override void WordButtonTapped(object sender, EventArgs e)
        {
            var button = sender as Button;
            if (_firstAnswer == null)
            {
                _firstAnswer = button.Text;
                _wordAnswerBox.Text = _firstAnswer;
                this.VanishTile(button, false);
            }
            else if (_secondAnswer == null)
            {
                _secondAnswer = button.Text;
                _wordAnswerBox.Text = _firstAnswer + _secondAnswer;
                this.VanishTile(button, true);
                this.DisableWordButtons();
            }
        }

        public override void UpdateUIForIncorrectAnswerGiven(Action callback)
        {
            ShakeAnswerButtons();
            ShowInvisibleTiles();
            ResetAnswerButton();
            this.DisableWordButtons();

            System.Text.StringBuilder builder = new System.Text.StringBuilder();

            // Draws one X per attempt, so attempt 2 shows "XX" in orange; a random negative
            // message follows 1.2 s later.
            for (int index = 0; index < _wordRacerController.GameState.CurrentAttempt; index++)
            {
                builder.Append("X");
            }

            AddMessageBanner(builder.ToString(), Color.Argb(255, 254, 166, 32));

            new Handler().PostDelayed(() =>
            {
                int index = _random.Next(_negativeFeedback.Count());

                AddMessageBanner(_negativeFeedback[index], Color.WhiteSmoke);

            }, 1200);

            // The cars move on a wrong answer only at the third attempt.
            if(_gameInfo.GetGameState().CurrentAttempt == 3)
            {
                AdvanceRaceCars(_gameInfo.GetGameState().CurrentAttempt);
            }

            // The round continues only when the controller is not paused and the game is not over.
            if (_wordRacerController.IsPaused == false && _gameOver == false)
            {
                callback();
            }
        }

        public override void UpdateUIForCorrectAnswerGiven(Action callback)
        {
            this.DisableWordButtons();
            _wordRacerController.StopRound();

            GameState gs = _gameInfo.GetGameState();

            // Shows the score with this attempt's points added to CurrentScore, over the maximum
            // so far. For example, score 10, 3 points and maximum 15 show "13/15" and "+3". A
            // random positive message follows one second later.
            Activity.RunOnUiThread(() =>
                {
                    AdvanceRaceCars(_gameInfo.GetGameState().CurrentAttempt);

                    int pointsForAttempt = gs.PointsForAttempt(gs.CurrentAttempt, gs.CurrentLevel);
                    string scoreText = (gs.CurrentScore + pointsForAttempt).ToString() + "/" + gs.MaxPointsSoFarForLevel(gs.CurrentLevel, gs.CurrentRound);

                    AddMessageBanner(scoreText, Color.Argb(255, 80, 201, 13));

                    _wordAnswerBox.Visibility = ViewStates.Invisible;
                    _sentenceTextView.Visibility = ViewStates.Invisible;
                    _correctTextView.Visibility = ViewStates.Visible;
                    _correctTextView.Text = GetString(Resource.String.Correct) + " +" + pointsForAttempt;

                    new Handler().PostDelayed(() =>
                    {
                        int index = _random.Next(_positiveFeedback.Count());

                        AddMessageBanner(_positiveFeedback[index], Color.WhiteSmoke);

                    }, 1000);
                });

            // The next step follows 2.5 s later, which leaves time for the banners; it is skipped
            // while paused.
            if (_wordRacerController.IsPaused == false)
            {
                new Handler().PostDelayed(callback, 2500);
            }
        }

        public override void UpdateUIForGameOver()
        {
            _gameOver = true;

            // The finish banner plays for 2 s before the base game-over handling runs.
            AnimateFinishBanner();

            Handler handler = new Handler();
            handler.PostDelayed(base.UpdateUIForGameOver, 2000);
        }

        protected override List<int> WordButtonIDs
        {
            get
            {
                // Nine tile ids, returned in a new list on each read.
                return new List<int>()
                {
                    Resource.Id.WordButtonOne,
                    Resource.Id.WordButtonTwo,
                    Resource.Id.WordButtonThree,
                    Resource.Id.WordButtonFour,
                    Resource.Id.WordButtonFive,
                    Resource.Id.WordButtonSix,
                    Resource.Id.WordButtonSeven,
                    Resource.Id.WordButtonEight,
                    Resource.Id.WordButtonNine
                };
            }
        }

        private void DisplaySentenceText()
        {
            // Reading through GameController builds the controller on first use.
            _sentenceTextView.Text = this.GameController.GameBoard.Challenge;
        }

        protected override GameController GameController
        {
            get
            {
                // Lazy construction: it loads the challenge data, takes the spin range from game
                // state, builds the board, timer, audio player and noise map, and passes a
                // callback that re-enables the tiles and shows the hidden ones.
                if (_wordRacerController == null)
                {
                    GameState gameState = _gameInfo.GetGameState();
                    string challengeDataJson = Activity.Assets.GetStringFromAsset("wordracerChallengeData.json");
                    int lowSpin = gameState.LowSpinNum();
                    int highSpin = gameState.HighSpinNum();
                    WordRacerDataProvider dataProvider = new WordRacerDataProvider(challengeDataJson, lowSpin, highSpin);
                    WordRacerGameBoard gameBoard = new WordRacerGameBoard(gameState, dataProvider);
                    GameTimer gameTimer = new GameTimer(gameState, this);
                    IHearCoachAudioPlayer audioPlayer = new HearCoachAudioPlayer();
                    string noiseMap = Activity.Assets.GetStringFromAsset("wordracernoisemapping.json");

                    _wordRacerController = new WordRacerController(gameBoard, gameTimer, gameState, this, audioPlayer, noiseMap, (filename, ext) => GetFullFilePath(filename, ext), _gameInfo.GetScoresManager(), _gameInfo.GetCurrentPlayer(), () => 
                        { this.EnableWordButtons(); this.ShowInvisibleTiles(); });
                }
                return _wordRacerController;

            }
            // Any value that is not a WordRacerController throws InvalidCastException here.
            set { _wordRacerController = (WordRacerController)value; }
        }

        #endregion
    }
}
