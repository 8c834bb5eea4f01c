/*
 * Serves as the base for game-play screens. Subclasses supply the layout, the word button IDs and
 * a GameController, and the controller drives the shared UI through the IGameUserInterface methods
 * here. The host activity supplies game state, navigation and font scaling through the interfaces
 * cast in OnAttach. OnResume starts a round and a 100 ms timer whose ticks are moved to the UI
 * thread to step the controller's game loop. Pausing disables and hides the word buttons. A
 * continuation that arrives while paused is kept in _resumeGameCallback and run once on resume.
 * Answer feedback is a scale-up then scale-down of a label, after which the controller's callback
 * continues the game.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading;
using System.Text;
using System.Timers;

using Android.Animation;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Android.Graphics;
using Android.Graphics.Drawables;

using HearCoachLogic;
using HearCoachAudio;
using AlertDialog = Android.App.AlertDialog;
using Timer = System.Timers.Timer;

namespace HearCoachUI_MonoDroid
{
	public abstract class GamePlayFragmentBase : Fragment, IGameUserInterface
	{
		protected abstract int GameLayoutID { get; }
		View _rootView;

		protected List<Button> _wordButtons;
		protected abstract List<int> WordButtonIDs { get; }

		ImageButton _playButton;
		ImageButton _quitButton;
		ProgressBar _roundTimeProgressBar;
		/// <summary>
		/// Holds a continuation deferred while paused. ResumeGame runs it once and clears it, and a
		/// later deferral replaces an earlier one.
		/// </summary>
		Action _resumeGameCallback;
		TextView _attemptResultTextView;
		TextView _progressView;
		bool _wereButtonsEnabledWhenPaused;
		Timer _timer;
		protected IGameInfo GameInfo;
		GameState _gameState;
		IGameNav _gameNav;
		protected IScaleFont _scaleFont;
		LinearLayout _pausedLinearLayout;
		TextView _pausedTextView;
		TextView _scoreView;
		/// <summary>
		/// Set by UpdateUIForGameOver so a final-attempt callback is held rather than run after the
		/// game has ended.
		/// </summary>
		private bool _gameOver = false;

		protected abstract GameController GameController { get; set; }

		public override void OnAttach (Activity activity)
		{
			base.OnAttach (activity);
			GameInfo = (IGameInfo)activity;
			_scaleFont = (IScaleFont)activity;
			_gameNav = (IGameNav)activity;
			_gameState = GameInfo.GetGameState ();
		}

		public override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);
		}

		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			_rootView = inflater.Inflate (GameLayoutID, container, false);
			InitView ();
			return _rootView;
		}

		public override void
			OnDestroy ()
		{
			base.OnDestroy ();
			// The timer is stopped before the controller is quit and dropped, so no new game-loop
			// ticks are started. _timer is created in OnResume, so this assumes OnResume ran.
			_timer.Stop();
			_timer.Dispose ();
			_timer.Elapsed -= TimerTicked;
			GameController.QuitGame ();
			GameController = null;
		}

		public override void OnResume ()
		{
			base.OnResume ();

			// Start-up runs only when the controller is not paused. After OnPause paused the game,
			// returning to the screen leaves it paused until the play button is tapped.
			if (GameController == null || !GameController.IsPaused) {
				// The bar counts in thousandths of the round time, matching the factor of 1000 in
				// UpdateUIForRoundTimer.
				_roundTimeProgressBar.Max = 1000;
				
				_gameState.CurrentLevel = Arguments.GetInt ("CurrentLevel"); // CurrentLevel must be set before round timer

				_quitButton.Enabled = true;

				GameController.StartRound ();
				UpdateStateOfPlayButton ();

				// System.Timers.Timer raises Elapsed on a thread-pool thread, hence the
				// RunOnUiThread in TimerTicked.
				_timer = new Timer(100);
				_timer.Elapsed += TimerTicked;
				_timer.Start ();
			}
		}

		public override void OnPause ()
		{
			// Leaving the screen pauses a running game, so the next OnResume sees IsPaused and
			// skips restarting the round.
			if (!GameController.IsPaused) {
				PauseGame ();
				UpdateStateOfPlayButton ();
				_quitButton.Enabled = false;
			}

			base.OnPause ();
		}

		void TimerTicked (object sender, EventArgs e)
		{
			Activity.RunOnUiThread (() => {
				// Ticks already queued on the UI thread are dropped once the timer has been
				// stopped, e.g. after game over.
				if (_timer.Enabled) {
					GameController.UpdateGameLoop();
				}
			}
			);
		}

		void InitView ()
		{
			_playButton = _rootView.FindViewById<ImageButton> (Resource.Id.btnPlay);
			_playButton.Click += PlayButtonTapped;

			_quitButton = _rootView.FindViewById<ImageButton> (Resource.Id.btnQuit);
			_quitButton.Click += QuitButtonTapped;

			_attemptResultTextView = _rootView.FindViewById<TextView> (Resource.Id.tvAttemptResult);
			_pausedLinearLayout = _rootView.FindViewById<LinearLayout> (Resource.Id.llPaused);
			_pausedTextView = _rootView.FindViewById<TextView> (Resource.Id.tvPaused);
			_progressView = _rootView.FindViewById<TextView> (Resource.Id.tvProgress);

			Typeface digitalFont = Typeface.CreateFromAsset (Activity.Assets, "fonts/digital7.ttf");
			// Only the paused label uses the digital font here.
			_pausedTextView.SetTypeface (digitalFont, TypefaceStyle.Normal);	

			_roundTimeProgressBar = _rootView.FindViewById<ProgressBar> (Resource.Id.progressbarRoundTime);
			_scoreView = _rootView.FindViewById<TextView> (Resource.Id.tvScore);


			_wordButtons = new List<Button>();
			// The buttons keep WordButtonIDs order, and UpdateUIAtRoundStart fills them by index
			// from the board's word list.
			WordButtonIDs.ForEach(id =>  _wordButtons.Add(_rootView.FindViewById<Button>(id)));

			DoSomethingToAllWordButtons (button => {
				button.Click += WordButtonTapped;
			});

			// The words stay disabled until the controller reports the sound has finished playing.
			DisableWordButtons ();
		}

		/// <summary>
		/// Applies the host's font scaling to the header and value labels and to the attempt result
		/// label.
		/// </summary>
		void ScaleFont ()
		{
			TextView progressHeader = _rootView.FindViewById<TextView>(Resource.Id.textviewProgressHeader);
			_scaleFont.Scale(progressHeader);

			TextView levelHeader = _rootView.FindViewById<TextView>(Resource.Id.textviewLevelHeader);
			_scaleFont.Scale(levelHeader);

			TextView levelValue = _rootView.FindViewById<TextView> (Resource.Id.textviewLevelValue);
			_scaleFont.Scale (levelValue);

			TextView scoreHeader = _rootView.FindViewById<TextView> (Resource.Id.textviewScoreHeader);
			_scaleFont.Scale (scoreHeader);

			TextView scoreValue = _rootView.FindViewById<TextView> (Resource.Id.tvScore);
			_scaleFont.Scale (scoreValue);

			_scaleFont.Scale (_attemptResultTextView);
		}

		protected void DisableWordButtons ()
		{
			DoSomethingToAllWordButtons(button => {
				button.Enabled = false;
				// An alpha of 150 out of 255 dims the background to mark the disabled state, and
				// EnableWordButtons restores 255.
				button.Background.SetAlpha(150);
			});
		}

		protected void EnableWordButtons ()
		{
			DoSomethingToAllWordButtons(button => {
				button.Enabled = true;
				button.Background.SetAlpha(255);
			});
		}

		protected string GetFullFilePath(string filename, string extension)
		{
			// Paths point into the app's external files directory under a hearcoach folder, e.g.
			// filename "a" with extension "wav" ends in hearcoach/a.wav.
			var folderPath = Activity.BaseContext.GetExternalFilesDir ("hearcoach");
			string path = System.IO.Path.Combine(folderPath.AbsolutePath, string.Format("{0}.{1}",filename,extension)); 
			return path;
		}

		void DoSomethingToAllWordButtons(Action<Button> buttonAction)
		{
			_wordButtons.ForEach(button => {
				buttonAction(button);
			});
		}

		protected virtual void WordButtonTapped (object sender, EventArgs e)
		{
			// The repeater game expects the user to be able to tap more than once during a round

			if (GameController.GetType() != typeof(RepeaterController)) {
				// For every other controller, the first tap locks all the words so only one answer
				// is sent.
				DisableWordButtons ();
			}

			var button = sender as Button;
			// The button caption is the word, as set in UpdateUIAtRoundStart.
			var word = button.Text;
			GameController.WordSelected (word);
		}

		void PlayButtonTapped (object sender, EventArgs e)
		{
			var rect = new Rect ();
			((ImageButton)sender).GetDrawingRect (rect);
			// Toggles between pause and resume based on the controller's current state.
			if (!GameController.IsPaused) {
				PauseGame ();
			} else {
				ResumeGame ();
			}
			UpdateStateOfPlayButton ();
		}

		void UpdateStateOfPlayButton ()
		{
			// Uses play_button_resume while paused and play_button_paused otherwise, so it must be
			// called after every pause-state change.
			_playButton.SetBackgroundDrawable (Resources.GetDrawable (GameController.IsPaused ? Resource.Drawable.play_button_resume : Resource.Drawable.play_button_paused));
		}

		void QuitButtonTapped (object sender, EventArgs e)
		{
			// Pauses first so the round doesn't run behind the dialog. Choosing No leaves the game
			// paused until the play button resumes it.
			PauseGame ();

			Utils.ShowPromptWithTwoOptions (Activity, "Quit", GetString(Resource.String.quit_game_confirmation),
				"Yes", "No", () => {
					_gameNav.NavigateToStart ();
				}, null, false);
		}

		protected virtual void PauseGame ()
		{
			GameController.Pause();
			_quitButton.Enabled = false;
			_quitButton.Alpha = 0.5f;
			
			DisableWordButtons ();

			// Hide all the things
			DoSomethingToAllWordButtons(button => {
				// Besides being disabled, the words are made fully transparent so the choices
				// cannot be read while paused.
				button.Alpha = 0;
			});

			_pausedLinearLayout.Visibility = ViewStates.Visible;
		}

		public virtual void ResumeGame ()
		{
			_quitButton.Enabled = true;
			_quitButton.Alpha = 1;

			GameController.Resume ();

			DoSomethingToAllWordButtons (button => {
				button.Alpha = 1;
			});
			EnableWordButtons ();

			_pausedLinearLayout.Visibility = ViewStates.Invisible;

			// Continues whatever the time-out, answer or final-attempt handlers deferred while
			// paused.
			if (_resumeGameCallback != null) {
				_resumeGameCallback ();
				_resumeGameCallback = null;
			}
		}

		/// IGameUserInterface Impl

		public void UpdateUIGameStatusValues()
		{
			// Updates go through the UI thread, and the progress reads like "3 / 10" (current
			// round over rounds for the level).
			Activity.RunOnUiThread(() => {
				var currentRound = _gameState.CurrentRound;
				var progress = string.Format("{0} / {1}", currentRound, _gameState.NumberOfRoundsPerLevel(_gameState.CurrentLevel));
				_progressView.Text = progress;

				var tvLevel = _rootView.FindViewById<TextView> (Resource.Id.textviewLevelValue);
				tvLevel.Text = _gameState.CurrentLevel.ToString();

				var tvScore = _rootView.FindViewById<TextView> (Resource.Id.tvScore);
				tvScore.Text = _gameState.CurrentScore.ToString ();
			});
		}

		public virtual void UpdateUIAtRoundStart()
		{
			DisableWordButtons ();

			// Starts the bar full, after which UpdateUIForRoundTimer sets it from the round time
			// ratio.
			_roundTimeProgressBar.Progress = _roundTimeProgressBar.Max;

			// Buttons are filled by index, so if the board has fewer words, the remaining buttons
			// keep their previous text.
			var wordCount = GameController.GameBoard.GameBoardWordList.Length;
			for (int w = 0; w < wordCount; w++) {
				_wordButtons[w].Text = GameController.GameBoard.GameBoardWordList[w];
			}
		}

		public void UpdateUIWhenSoundDonePlaying()
		{
			EnableWordButtons ();
		}

		public virtual void UpdateUIForGameOver()
		{
			_gameOver = true;
			// Stopping the timer halts game-loop ticks before navigating to the end screen with
			// the level just unlocked.
			_timer.Stop ();

			_gameNav.NavigateToEnd (GameController.JustUnlockedLevel);
		}

		public void UpdateUIForRoundTimeOut()
		{
			Activity.RunOnUiThread (() => {
				// Ends the round and locks the words, then tells the controller the time is up
				// once the label animation finishes.
				GameController.StopRound ();

				DisableWordButtons();
				ShowAttemptResultLabel (GetString(Resource.String.round_time_out), Color.Argb (255, 254, 166, 32), () => {
					if (!GameController.IsPaused) {
						GameController.UserInformedThatTimeIsUpForRound ();
					} else {
						// If the game was paused during the animation, the controller is told only
						// after the player resumes.
						_resumeGameCallback = GameController.UserInformedThatTimeIsUpForRound;
					}
				});
			});
		}

		public void UpdateUIWithTimeInfo()
		{
		}

		public void UpdateUIForRoundTimer()
		{
			Activity.RunOnUiThread (() => {
				double roundTime = _gameState.CurrentRoundTime;
				// For example, a CurrentRoundTime of 2.5 with a TimeForRound of 5 gives 500 of the
				// bar's Max of 1000.
				_roundTimeProgressBar.Progress = (int)((roundTime / _gameState.TimeForRound (_gameState.CurrentLevel) * 1000));
			});
		}

		public void UpdateUIForFinalAttempt(Action completedCallback)
		{
				// First() throws if no button shows the first answer word.
				var correctButton = _wordButtons.Where(button => button.Text == GameController.GameBoard.AnswerWordList[0]).First();

				// Flashes the correct button by dimming it to half alpha after 400 ms and
				// restoring it 500 ms later.
				var handler = new Handler ();
				handler.PostDelayed (() => {
					Activity.RunOnUiThread (() => {
						correctButton.Alpha = 0.5f;
						var handler2 = new Handler ();
						handler2.PostDelayed (() => {
							Activity.RunOnUiThread (() => {
								correctButton.Alpha = 1;
							});
						}, 500);
					});
				}, 400);

				// The callback does not wait for the flash. It is held for resume if the game is
				// paused or already over.
				if (!GameController.IsPaused && !_gameOver) {
					completedCallback ();
				} else {
					_resumeGameCallback = completedCallback;
				}
		}

		public virtual void UpdateUIForCorrectAnswerGiven(Action callback)
		{
			DisableWordButtons ();
			GameController.StopRound();
			// Points depend on the attempt number and level, and they are computed before the
			// label shows them.
			var points = _gameState.PointsForAttempt (_gameState.CurrentAttempt, _gameState.CurrentLevel);
			Activity.RunOnUiThread (() => {
				ShowAttemptResultLabel ("+" + points, Color.Argb (255, 80, 201, 13), callback);
			});
			// Adds the points by parsing the score label, which must hold an integer for
			// Convert.ToInt32 to succeed. This happens at once, not after the animation.
			_scoreView.Text = (Convert.ToString((Convert.ToInt32 (_scoreView.Text)) + points));
		}

		public virtual void UpdateUIForIncorrectAnswerGiven(Action callback)
		{
			DisableWordButtons ();

			var builder = new StringBuilder ();
			int attempt = _gameState.CurrentAttempt;
			// Shows one X per attempt, e.g. attempt 2 shows XX.
			for (int i = 0; i < attempt; i++) {
				builder.Append ("X");
			}
			ShowAttemptResultLabel (builder.ToString (), Color.Argb (255, 254, 166, 32), callback);
		}

		void ShowAttemptResultLabel (string text, Color textColor, Action completedCallback)
		{
			_attemptResultTextView.Text = text;
			_attemptResultTextView.SetTextColor (textColor);
			// Grows the label to 140% around its centre over 500 ms, and the scale-down then
			// returns it to normal size before the callback.
			var animation = new ScaleAnimation (1, 1.4f, 1, 1.4f, _attemptResultTextView.Width / 2, _attemptResultTextView.Height / 2);
			animation.AnimationEnd += (sender, e) => {
				ScaleDownAnimationForAttemptResultLabel (completedCallback);
			};
			animation.Duration = 500;

			_attemptResultTextView.Visibility = ViewStates.Visible;
			_attemptResultTextView.StartAnimation (animation);
		}

		void ScaleDownAnimationForAttemptResultLabel (Action completedCallback)
		{
			var scaleDownAnimation = new ScaleAnimation (1.4f, 1f, 1.4f, 1f, _attemptResultTextView.Width / 2, _attemptResultTextView.Height / 2);
			scaleDownAnimation.Duration = 500;
			scaleDownAnimation.AnimationEnd += (innerSender, innerE) => {
				_attemptResultTextView.Visibility = ViewStates.Invisible;

				// A pause during the animation defers the callback until ResumeGame.
				if (!GameController.IsPaused) {
					completedCallback ();
				} else {
					_resumeGameCallback = completedCallback;
				}
			};
			_attemptResultTextView.StartAnimation (scaleDownAnimation);
		}
	}
}
