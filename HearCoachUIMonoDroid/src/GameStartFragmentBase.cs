/*
 * Shared start screen for the games. Subclasses supply the icon, the name string, the game and the
 * ordered level button and label IDs, and this base builds the view, lets the player pick an
 * unlocked level and starts play through the hosting activity. That activity must implement
 * IGameInfo, IGameNav and IScaleFont. A 100 ms timer keeps a volume seek bar in step with the
 * system music volume, and a toggle button plays a test sound while a second timer drives the
 * audio player. OnResume rebuilds the audio player and reapplies lock state and the suggested
 * level, and OnPause stops and disposes it.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Gestures;
using Android.Content.Res;
using Android.Locations;
using Android.Media;
using Android.Util;
using Android.Graphics.Drawables;

using HearCoachLogic;
using HearCoachAudio;
using System.IO;
using System.Timers;

using Stream = Android.Media.Stream;
using Java.IO;

namespace HearCoachUI_MonoDroid
{
    public abstract class GameStartFragmentBase : Fragment, ViewTreeObserver.IOnGlobalLayoutListener
    {
        private View _rootView;
        private IGameInfo _gameInfo;
        private IGameNav _gameNav;
        private IScaleFont _scaleFont;

        private HorizontalScrollView _levelScrollView;

        private ImageView _chevronImageViewRight;
        private ImageView _chevronImageViewLeft;

        private List<ImageButton> _levelButtons;
        private List<TextView> _levelLabels;

        private Button _startButton;

        private Button _setVolumeButton;

        /// <summary>
        /// _audio and _timer are recreated in every OnResume and disposed in OnPause, so they are
        /// only valid between those calls.
        /// </summary>
        private HearCoachAudioPlayer _audio;
        private Timer _timer;

        private SeekBar _volumeSeekBar;
        private Timer _volumeSyncTimer;


        protected abstract int ImageView_ID { get; }
        protected abstract int GameNameText_ID { get; }
        protected abstract Game Game { get; }
        
        protected abstract int ContentView_ID { get; }

        /// <summary>
        /// Buttons_IDs and Label_IDs must list the same number of views in level order. Index 0 is
        /// level 1, and each label is found by its button's index.
        /// </summary>
        protected abstract List<int> Buttons_IDs { get; }
        protected abstract List<int> Label_IDs { get; }

        private static int BUTTON_ALPHA_MAX = 255;

        /// <summary>
        /// Scroll offsets in pixels that HandleDrag compares against, computed from the screen
        /// density in InitView.
        /// </summary>
        private int _px1, _px2;

        protected GameStartFragmentBase()
        {
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            _rootView = inflater.Inflate(Resource.Layout.FragmentGameStart, container, false);

            InitView();

            return _rootView;
        }

        public override void OnAttach(Activity activity)
        {
            base.OnAttach(activity);

            // These casts throw InvalidCastException if the hosting activity lacks any of the
            // interfaces. OnAttach runs before OnCreateView, so the fields are set before InitView
            // uses them.
            _gameInfo = (IGameInfo)activity;
            _gameNav = (IGameNav)activity;
            _scaleFont = (IScaleFont)activity;
        }

        private void InitView()
        {
            DisplayMetrics metrics = new DisplayMetrics();
            this.Activity.WindowManager.DefaultDisplay.GetMetrics(metrics);
            float density = metrics.Density;
            // Both thresholds scale with screen density and round up: at density 2.0 they become
            // 124 and 994 pixels, and at 1.5 they become 93 and 746.
            _px1 = (int)Math.Ceiling(density * 62);
            _px2 = (int)Math.Ceiling(density * 497);

            _scaleFont.Scale(_rootView.FindViewById<TextView>(Resource.Id.gameStartGameNameText));
            _scaleFont.Scale(_rootView.FindViewById<TextView>(Resource.Id.gameStartBodyText));
            _scaleFont.Scale(_rootView.FindViewById<TextView>(Resource.Id.gameStartVolumeText));

            _chevronImageViewRight = _rootView.FindViewById<ImageView>(Resource.Id.chevronright);
            _chevronImageViewLeft = _rootView.FindViewById<ImageView>(Resource.Id.chevronleft);
            
            _levelScrollView = _rootView.FindViewById<HorizontalScrollView>(Resource.Id.LevelScrollView);
            ((LevelScrollView)_levelScrollView).ScrollChanged += HandleDrag;

            ImageView gameIconImage = _rootView.FindViewById<ImageView>(Resource.Id.gameStartGameIcon);
            gameIconImage.SetImageResource(ImageView_ID);

            TextView gameNameText = _rootView.FindViewById<TextView>(Resource.Id.gameStartGameNameText);
            gameNameText.Text = GetString(GameNameText_ID);

            _levelButtons = new List<ImageButton>();
            Buttons_IDs.ForEach(id => _levelButtons.Add(_rootView.FindViewById<ImageButton>(id)));
            _levelLabels = new List<TextView>();
            Label_IDs.ForEach(id => _levelLabels.Add(_rootView.FindViewById<TextView>(id)));

            _levelButtons.ForEach(tb => tb.Click += LevelButtonTapped);
            _startButton = _rootView.FindViewById<Button>(Resource.Id.gameStartButton);
            _startButton.Click += StartButtonTapped;

            _setVolumeButton = _rootView.FindViewById<Button>(Resource.Id.gameStartSetVolumeButton);
            _setVolumeButton.Click += SetVolumeTapped;

            AudioManager manager = ((AudioManager)Activity.GetSystemService(Context.AudioService));
            _volumeSeekBar = _rootView.FindViewById<SeekBar>(Resource.Id.gameStartVolumeSeekBar);
            _volumeSeekBar.Max = manager.GetStreamMaxVolume(Stream.Music);
            _volumeSeekBar.Progress = manager.GetStreamVolume(Stream.Music);

            // Any progress change writes the value to the system music volume and shows the system
            // volume UI. This includes changes made by the sync timer below.
            _volumeSeekBar.ProgressChanged += delegate(Object sender, SeekBar.ProgressChangedEventArgs e)
            {
                lock (_volumeSeekBar)
                {
                    manager.SetStreamVolume(Stream.Music, e.Progress, VolumeNotificationFlags.ShowUi);
                }
            };

            // Polls the system volume every 100 ms on a timer thread and posts the value to the UI
            // thread, so changes made with the hardware keys show on the seek bar.
            _volumeSyncTimer = new System.Timers.Timer(100);
            _volumeSyncTimer.AutoReset = true;
            _volumeSyncTimer.Elapsed += delegate(Object sender, ElapsedEventArgs e)
            {
                lock (_volumeSeekBar)
                {
                    Activity.RunOnUiThread(() =>
                        {
                            _volumeSeekBar.Progress = manager.GetStreamVolume(Stream.Music);
                        });
                }
            };
            _volumeSyncTimer.Start();
        }

        private void HandleDrag(int l, int t, int oldl, int oldt)
        {
            // l and oldl are the new and previous horizontal scroll offsets, and each flashed
            // chevron fades to transparent over one second. Scrolling right below _px1 flashes the
            // right chevron, scrolling left above _px2 flashes the left one, and any scroll
            // between the thresholds flashes both. At density 2.0, a move from 50 to 80 flashes
            // the right chevron, and a move from 500 to 400 flashes both.
            if (l > oldl && l < _px1) {
                _chevronImageViewRight.Alpha = 1;
                _chevronImageViewRight.Animate().Alpha(0).SetDuration(1000);
            } else if (l < oldl && l > _px2) {
                _chevronImageViewLeft.Alpha = 1;
                _chevronImageViewLeft.Animate().Alpha(0).SetDuration(1000);
            } else if (l > _px1 && l < _px2) {
                _chevronImageViewRight.Alpha = 1;
                _chevronImageViewRight.Animate().Alpha(0).SetDuration(1000);
                _chevronImageViewLeft.Alpha = 1;
                _chevronImageViewLeft.Animate().Alpha(0).SetDuration(1000);
            }
        }

        public void OnGlobalLayout()
        {
            // The listener removes itself first, so this sizing runs once per registration in
            // OnResume and not on every later layout pass.
            _rootView.ViewTreeObserver.RemoveGlobalOnLayoutListener(this);
            FrameLayout.LayoutParams rootViewParams = (FrameLayout.LayoutParams) _levelScrollView.LayoutParameters;
            // Centers the scroll view vertically against the chevrons: with a 200 px chevron and a
            // 120 px scroll view, the top margin becomes 100 - 60 = 40. The cast assumes a
            // FrameLayout parent.
            rootViewParams.TopMargin = (_chevronImageViewRight.MeasuredHeight / 2) - (_levelScrollView.MeasuredHeight / 2);
            _levelScrollView.LayoutParameters = rootViewParams;
            _chevronImageViewRight.Animate ().Alpha (0).SetDuration (3000);
            _chevronImageViewLeft.Alpha = 0;
        }

        private void InitializeAudio()
        {
            _audio = new HearCoachAudioPlayer();
            _audio.Initialize();
            // The timer is created without an Elapsed handler, and SetVolumeTapped attaches
            // TimerTicked only while the test sound plays.
            _timer = new Timer(100);
        }

        private void LevelButtonTapped(object sender, EventArgs e)
        {
            ImageButton tappedButton = sender as ImageButton;
            if (tappedButton == null)
                return;
            
            //if unlocked, reset all buttons selected to false and highlight selected button
            if (!IsLevelLocked(GetLevelOfLevelButton(tappedButton)))
            {
                HandleUnlockedLevelButtonTap(tappedButton);
            }
            //else show popup message
            else
            {
                HandleLockedLevelButtonTap(tappedButton);
            }
        }

        private void HandleUnlockedLevelButtonTap(ImageButton tappedButton)
        {
            _startButton.Enabled = true;
            // Mutate gives this button its own drawable state, so changing its alpha does not
            // alter other views that share the same drawable.
            _startButton.Background.Mutate().SetAlpha(BUTTON_ALPHA_MAX);

            // Every button is cleared and every label reset to black before the tapped one is
            // marked, so only one level shows as selected.
            _levelButtons.ForEach(button =>
                                      {
                                          button.Selected = false;
                                          _levelLabels[_levelButtons.IndexOf(button)].SetTextColor(Android.Graphics.Color.Black);
                                      });

            tappedButton.Selected = true;
            _levelLabels[_levelButtons.IndexOf(tappedButton)].SetTextColor(Android.Graphics.Color.White);
            // The chosen level is stored on the shared game state, where StartButtonTapped reads
            // it back.
            _gameInfo.GetGameState().CurrentLevel = GetLevelOfLevelButton(tappedButton); 
        }

        private void HandleLockedLevelButtonTap(ImageButton tappedButton)
        {
            int level = GetLevelOfLevelButton(tappedButton);
            string tooltipText = GetString(Resource.String.locked_level_popup_title);
            // The format arguments are the level, the points needed to unlock it, and the level
            // before it: tapping locked level 3 passes 3, its point count and 2.
            string bodyText = string.Format(GetString(Resource.String.tooltip_locked_level_body), level, _gameInfo.GetGameState().PointsToUnlockLevel(level),
                          (level - 1));

            Utils.ShowPromptWithOneOption(Activity, tooltipText, bodyText, GetString(Resource.String.ok), null, false);
        }

        private void StartButtonTapped(object sender, EventArgs e)
        {
            int level = _gameInfo.GetGameState().CurrentLevel;

            string titleText = GetString(Resource.String.play_today_gameStart_text) + " " + level;
            string bodyText = null;
            // The game is identified by comparing the state's GameName string with Game enum
            // names. Any game other than Word Target or Repeater gets the Word Racer text.
            if (_gameInfo.GetGameState().GameName == Game.WordTarget.ToString())
            {
                bodyText = GetString(Resource.String.play_wordList_body_text);
            }
            else if (_gameInfo.GetGameState().GameName == Game.Repeater.ToString())
            {
                if (((RepeaterGameState)_gameInfo.GetGameState()).IsNumberMode())
                {
                    bodyText = GetString(Resource.String.play_repeater_numList_body_text);
                }
                else
                {
                    bodyText = GetString(Resource.String.play_repeater_wordList_body_text);
                }
            }
            else
            {
                bodyText = GetString(Resource.String.play_wordracer_body_text);
            }    
            

            // Play starts only when the player confirms the prompt, using the level read when
            // Start was tapped.
            Utils.ShowPromptWithOneOption(Activity, titleText, bodyText, GetString(Resource.String.ok), () => _gameNav.NavigateToPlay(level), false);
        }

        public override void OnResume()
        {
            base.OnResume();
            _volumeSyncTimer.Start();
            InitializeAudio();
            // Lock state is reapplied from the current scores on each resume before the suggested
            // level is selected. The layout listener then repositions the scroll view once the
            // view is measured.
            LockNecessaryLevelButtons();
            UpdateLevelSelection();
            ViewTreeObserver viewTreeObserver = _rootView.ViewTreeObserver;
            viewTreeObserver.AddOnGlobalLayoutListener(this);
        }

        public override void OnPause()
        {
            _volumeSyncTimer.Stop();
            _timer.Stop();
            _timer.Dispose();
            _timer.Elapsed -= TimerTicked;
            _audio.StopRainbowSound();
            _audio.Dispose();
            _setVolumeButton.SetText(Resource.String.set_volume);
            base.OnPause();
        }

        private void SetVolumeTapped(object sender, EventArgs e)
        {
            // The test-sound timer's Enabled flag serves as the on/off state. A tap while it runs
            // stops the sound; otherwise the sound starts and the timer ticks every 100 ms.
            if (_timer.Enabled)
            {
                _timer.Stop();
                _setVolumeButton.SetText(Resource.String.set_volume);
                _timer.Elapsed -= TimerTicked;
                _audio.StopRainbowSound();
            }
            else
            {
                _setVolumeButton.SetText(Resource.String.volume_playing);
                _timer.Elapsed += TimerTicked;
                _timer.Start();

                // rainbow.wav is read from the same external "hearcoach" directory that
                // FileCopyTask fills.
                String path = Path.Combine(Activity.BaseContext.GetExternalFilesDir("hearcoach").AbsolutePath, "rainbow.wav");
                _audio.PlayRainbowSound(path);
            }
        }

        private void TimerTicked(object sender, EventArgs e)
        {
            Activity act = this.Activity;
            // Timer ticks arrive on a pool thread and can come after the fragment is detached,
            // when Activity is null, so those ticks are dropped.
            if (act == null)
                return;
            act.RunOnUiThread(() =>
                                  {
                                      // Enabled is checked again on the UI thread because a tap
                                      // may have stopped the timer after this tick was queued.
                                      if (_timer.Enabled)
                                      {
                                          _audio.SystemUpdate();
                                      }
                                  });
        }

        private void LockNecessaryLevelButtons()
        {
            _levelButtons.ForEach(delegate(ImageButton button)
                                      {
                                          bool isLocked = IsLevelLocked(GetLevelOfLevelButton(button));
                                          SetLevelButtonLockState(button, isLocked);
                                      });
        }

        private void SetLevelButtonLockState(ImageButton button, bool isLocked)
        {
            if (isLocked)
            {
                // An array holding a single 0 sets no checked state, so the button shows its
                // locked image. The unlocked branch passes StateChecked instead and makes the
                // label visible without changing its color.
                button.SetImageState(new int[1], true); //locked 
                _levelLabels[_levelButtons.IndexOf(button)].SetTextColor(Android.Graphics.Color.Black);
            }
            else
            {
                button.SetImageState(new int[] { Android.Resource.Attribute.StateChecked }, true); //unlocked
                _levelLabels[_levelButtons.IndexOf(button)].Visibility = ViewStates.Visible;
            }
        }

        private bool IsLevelLocked(int level)
        {
            IGameScoreSummary currentPlayerScoreSummary = _gameInfo.GetScoresManager().GetScoreSummary(_gameInfo.GetCurrentPlayer(), Game);
            GameState gameState = _gameInfo.GetGameState();

            return gameState.IsLevelLocked(level, currentPlayerScoreSummary);
        }

        private int GetLevelOfLevelButton(ImageButton button)
        {
            return _levelButtons.IndexOf(button) + 1; //because they are in order 
        }

        private void UpdateLevelSelection()
        {
            var gameScores = _gameInfo.GetScoresManager();
            var scoreSummary = gameScores.GetScoreSummary(_gameInfo.GetCurrentPlayer(), Game); 
            var gameState = _gameInfo.GetGameState();

            // The suggested level is used as a one-based index into the buttons, so it must lie
            // between 1 and the number of buttons. It is selected through the unlocked-tap path,
            // which enables Start and stores it as the current level.
            int suggestedLevel = gameState.SuggestLevelToPlay(scoreSummary);

            var levelbtn = _levelButtons[suggestedLevel - 1];
            HandleUnlockedLevelButtonTap(levelbtn);
        }
    }
}
