/*
 * Drives one game session by sitting between the board, the timer, the game state, the UI and the
 * audio player. StartRound clears the player's picks, moves the board on and starts audio. The
 * clock starts only in round 1. The WordSelected overloads check picks against
 * GameBoard.AnswerWordList and lead to CorrectAnswerGiven or IncorrectAnswerGiven. Those two hand
 * their follow-up work to the UI as callbacks, so state changes happen after the UI feedback ends.
 * GameOverOrAdvanceGame is the single branch point: it either saves the score and releases
 * resources, or runs the next step it was given.
 */
using System;
using System.Collections.Generic;

using HearCoachAudio;

namespace HearCoachLogic
{
    public abstract class GameController
    {
        /// <summary>
        /// All collaborators are injected; the subclass supplies voice choice, audio control and
        /// the game start, complete and quit hooks.
        /// </summary>
        public GameController(IGameBoard gameBoard, IGameTimer gameTimer, GameState gameState, IGameUserInterface ui, IHearCoachAudioPlayer audioPlayer, Func<string, string, string> filePathHelper, IScoresManager scoresManager, IPlayer player)
        {
            GameBoard = gameBoard;
            _gameTimer = gameTimer;
            GameState = gameState;
            _ui = ui;
            _audioPlayer = audioPlayer;
            _filePathHelper = filePathHelper;
            ScoresManager = scoresManager;
            Player = player;
        }

        #region Game properties

        public GameState GameState { get; private set; }

        public IGameBoard GameBoard { get; private set; }

        public bool IsPaused { get; set; }

	    public int JustUnlockedLevel { get; private set; }

        public bool RoundStarted { get; private set; }

        #endregion

        #region Private properties

        private IScoresManager ScoresManager { get; set; }

        private IPlayer Player { get; set; } 

        #endregion

        #region Methods

        #region Virutal methods

        protected abstract bool UseFemaleVoice();

        protected abstract void PauseAudio();

        protected abstract void ResumeAudio();

        protected abstract void StartPlayingAudio();

        protected abstract void OnGameStarted();

        protected abstract void OnGameCompleted();

        protected abstract void OnGameQuit();

        #endregion

        #region Public methods

        /// <summary>
        /// Selects the voice prefix from the subclass's UseFemaleVoice answer, for example
        /// "adultmale_" when it returns false.
        /// </summary>
        public string GetAudioPrefix()
        {
            return UseFemaleVoice() ? "adultfemale_" : "adultmale_";
        }

        /// <summary>
        /// TogglePause flips the timer's flag rather than setting it, so Pause and Resume must
        /// alternate or the timer's pause state ends up inverted.
        /// </summary>
        public void Pause()
        {
            IsPaused = true;
            PauseAudio();
            _gameTimer.TogglePause();
        }

        public void Resume()
        {
            IsPaused = false;
            // A StartRound request made while paused is held here and replayed on resume instead
            // of resuming the old audio.
            if(startRoundAfterResume)
            {
                StartRound();
                startRoundAfterResume = false;
            }
            else
            {
                ResumeAudio();
            }
            _gameTimer.TogglePause();
        }

        public void StartRound()
        {
        	// While paused, the round is only marked to start later, and Resume replays it.
        	if( IsPaused == false )
        	{
				RoundStarted = true;
				selectedWordSequence.Clear();
				GameBoard.NextRound();
				_ui.UpdateUIGameStatusValues();
				_ui.UpdateUIAtRoundStart();
				// The overall clock and the OnGameStarted hook fire only on the first round; later
				// rounds reuse the running clock.
				if (GameState.CurrentRound == 1)
				{
					_gameTimer.StartTime();
					OnGameStarted();
				}
				StartPlayingAudio();
			}
			else
			{
				startRoundAfterResume = true;
			}
            
        }

		/// <summary>
		/// The per-round countdown starts only once the prompt audio has finished, and only if it
		/// is not already running, so replayed audio on a retry does not restart it.
		/// </summary>
		protected virtual void PlayAudioFinishedHandler(object sender, EventArgs e)
		{
			_ui.UpdateUIWhenSoundDonePlaying();
			if (!_gameTimer.IsRoundTicking)
			{
				_gameTimer.StartRoundTime();
			}
		}

        public void StopRound()
        {
            PauseAudio();
            _gameTimer.StopRoundTime();
            RoundStarted = false;
        }

        public void QuitGame()
        {
            DisposeResources();
            OnGameQuit();
        }
        /// <summary>
        /// The _resourcesDisposed flag makes this idempotent; game-over and quit can both reach it,
        /// but the timer and audio player are disposed once.
        /// </summary>
        protected virtual void DisposeResources()
        {
            if (!_resourcesDisposed)
            {
                _gameTimer.Dispose();
                _audioPlayer.Dispose();
                _resourcesDisposed = true;
            }
        }


        /// <summary>
        /// Set by StartRound when called while paused; cleared after Resume starts the deferred
        /// round.
        /// </summary>
        bool startRoundAfterResume;

        /// <summary>
        /// The words picked so far this round, in order; cleared at each round start and after each
        /// answer is judged.
        /// </summary>
        List<string> selectedWordSequence = new List<string>();

        /// <summary>
        /// Checks the picks as a growing prefix of the answer. With answer a,b,c, picking a then b
        /// stays pending, a wrong second pick triggers IncorrectAnswerGiven at once, and only the
        /// third correct pick triggers CorrectAnswerGiven.
        /// </summary>
        public void WordSelected(string word)
        {
            selectedWordSequence.Add(word);

            bool isCorrect = true;
            for (int index = 0; index < selectedWordSequence.Count; index++)
            {
                try
                {
                    isCorrect &= selectedWordSequence[index] == GameBoard.AnswerWordList[index];
                }
                catch
                {
                }

                if (!isCorrect) 
                {
                    IncorrectAnswerGiven();
                    break;
                }
            }

            if ((selectedWordSequence.Count == GameBoard.AnswerWordList.Length) && isCorrect)
            {
                CorrectAnswerGiven();
            }
        }

        /// <summary>
        /// Compares one string against the answer words joined with no separator, so answer 1,2,3
        /// matches only "123".
        /// </summary>
        public void WordSelectedSingle(string word)
        {
            if (word == string.Join(string.Empty, GameBoard.AnswerWordList))
            {
                CorrectAnswerGiven();
            }
            else
            {
                IncorrectAnswerGiven();
            }
        }

        /// <summary>
        /// Replaces the whole pick list and judges it in one pass. A selection shorter than the
        /// answer that matches so far triggers neither outcome.
        /// </summary>
        public void WordSelected(string[] selection)
        {
            selectedWordSequence = new List<string>(selection);

            bool isCorrect = true;
            for (int index = 0; index < selectedWordSequence.Count; index++)
            {
                isCorrect &= selectedWordSequence[index] == GameBoard.AnswerWordList[index];
                if (!isCorrect)
                {
                    IncorrectAnswerGiven();
                    break;
                }
            }

            if ((selectedWordSequence.Count == GameBoard.AnswerWordList.Length) && isCorrect)
            {
                CorrectAnswerGiven();
            }
        }

        public void CorrectAnswerGiven()
        {
            // State changes wait for the UI's correct-answer feedback to finish. The order is:
            // scoring in GameState, then status refresh, then StopRound, then either game over or
            // the next round.
            _ui.UpdateUIForCorrectAnswerGiven(() =>
            {
                selectedWordSequence.Clear();
                GameState.CorrectAnswerGiven();
                _ui.UpdateUIGameStatusValues();
                StopRound();
                GameOverOrAdvanceGame(() =>
                    {
                        StartRound();
                    });
            });
        }

        public void IncorrectAnswerGiven()
        {
            // Captured so a late UI callback does nothing if the round has already moved on, for
            // example after a timeout advanced it.
            int roundBeforeCallback = GameState.CurrentRound;
            _ui.UpdateUIForIncorrectAnswerGiven(() =>
            {
                if(roundBeforeCallback != GameState.CurrentRound)
                    return;

                selectedWordSequence.Clear();

                int attemptBeforeCallback = GameState.CurrentAttempt;
                int maxAttemptsInLevel = GameState.MaxAttemptsForLevel(GameState.CurrentLevel);
                if (attemptBeforeCallback < maxAttemptsInLevel)
                {
                    // With three attempts allowed, a miss on attempt 2 moves to attempt 3 and
                    // shows the final-attempt UI before the audio replays.
                    if (attemptBeforeCallback == (maxAttemptsInLevel - 1))
                    {
                        IncrementAttemptAndUpdateUI();
                        _ui.UpdateUIForFinalAttempt(() => StartPlayingAudio());
                    }
                    else
                    {
                        IncrementAttemptAndUpdateUI();
                        StartPlayingAudio();
                    }
                }
                else
                {
                    // The miss on the last attempt pushes CurrentAttempt past the maximum.
                    // GameState's setter then resets it to 1 and either advances the round or sets
                    // IsGameOver, which the next call acts on.
                    IncrementAttemptAndUpdateUI();

                    GameOverOrAdvanceGame(() =>
                        {
                            StopRound();
                            StartRound();
                        });
                }
            });

        }
        protected void IncrementAttemptAndUpdateUI()
        {
            GameState.CurrentAttempt++;
            _ui.UpdateUIGameStatusValues();
        }

        /// <summary>
        /// GameState advances the round or ends the game. A new round starts only if none is
        /// running, so it does not restart one already begun.
        /// </summary>
        public void UserInformedThatTimeIsUpForRound()
        {
            // Make sure the counters are updated
            GameState.HandleRoundTimeout();

            GameOverOrAdvanceGame(() =>
                {
                    if(!this.RoundStarted)
                        StartRound();
                });
        }

        protected void GameOverOrAdvanceGame(Action actionToDo)
        {
            if (GameState.IsGameOver)
            {
                StopRound();
                SaveScore();
                _ui.UpdateUIForGameOver();
                DisposeResources();
                OnGameCompleted();
            }
            else
            {
                actionToDo();
            }
        }

        protected void SaveScore()
        {
            // Kept so the score store records both the pre-bonus and the final score.
            var scoreBeforeBonus = GameState.CurrentScore;
            
			// The bonus is judged against the stored summary before this game's score is added, so
			// the game is compared with earlier results only.
			GameState.CalculateScore(ScoresManager.GetScoreSummary(Player, GameState.Game));
			
            int highestUnlockedLevelBeforeScore = GetHighestUnlockedLevel();
            ScoresManager.AddScore(Player, GameState.Game, GameState.CurrentLevel, GameState.CurrentScore, scoreBeforeBonus, GameState.CurrentTime);
            int highestUnlockedLevelAfterScore = GetHighestUnlockedLevel();
            // Compares the highest unlocked level before and after saving: 0 means nothing new
            // unlocked, otherwise it holds the newly reached level.
            JustUnlockedLevel = highestUnlockedLevelBeforeScore == highestUnlockedLevelAfterScore ? 0 : highestUnlockedLevelAfterScore;
        }

        /// <summary>
        /// Walks up from level 2 and stops at the first locked level, so a gap in unlock thresholds
        /// caps the result there.
        /// </summary>
        private int GetHighestUnlockedLevel()
        {
            int highestUnlockedLevel = 1; // level 1 is unlocked by default
            for (int level = 2; level <= GameState.MaxLevel; level++)
            {
                if (GameState.IsLevelLocked(level, ScoresManager.GetScoreSummary(Player, GameState.Game)))
                {
                    break;
                }
                else
                {
                    highestUnlockedLevel = level;
                }
            }

            return highestUnlockedLevel;
        }
        public void UpdateGameLoop()
        {
            // Audio updates are pumped only while the game is running.
            if (!GameState.IsGameOver)
            {
                _audioPlayer.SystemUpdate();
            }
        }

        public void PauseTimer()
        {
            // Only the first round pauses the timer here; in later rounds this call has no effect.
            if (GameState.CurrentRound == 1)
            {
                _gameTimer.IsPaused = true;
            }       
        }

        public void ResumeTimer()
        {
            _gameTimer.IsPaused = false;        
        }

        public void InterruptGame()
        {
			PauseAudio();
            _gameTimer.IsPaused = true;
        }

        /// <summary>
        /// Besides clearing the pause, it calls StartTime again on the overall timer.
        /// </summary>
        public void ContinueGame()
        {
            ResumeAudio();
            _gameTimer.IsPaused = false;
            _gameTimer.StartTime();
        }

        #endregion

        #endregion

        protected IGameTimer _gameTimer;
        protected IHearCoachAudioPlayer _audioPlayer;
        protected IGameUserInterface _ui;
        protected Func<string, string, string> _filePathHelper;
        /// <summary>
        /// Kept for subclasses; nothing in this class calls it.
        /// </summary>
        protected Action StartPlayingAudioCallback;

        protected bool _resourcesDisposed;
    }
}
