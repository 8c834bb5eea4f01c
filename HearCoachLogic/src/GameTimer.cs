/*
 * Runs two System.Timers timers for a game: a one-second clock that counts total game time and a
 * 10 ms countdown for the current round. Both write into the shared IGameTimeTracker. The
 * countdown reports to the UI on each tick and signals a timeout once it reaches zero. A single
 * IsPaused flag stops both from changing values while the timers keep firing. Elapsed handlers run
 * on thread-pool threads, so the UI callbacks arrive off the calling thread.
 */
using System;

using System.Timers;

namespace HearCoachLogic
{
    public class GameTimer : IGameTimer, IDisposable
    {
        private Timer _timer;
        private Timer _roundTimer;
        private bool _isRoundTimeTicking;

        private IGameUserInterface _ui;

        public GameTimer(IGameTimeTracker gameState, IGameUserInterface ui)
        {
            GameTimeTracker = gameState;
            _ui = ui;

            _timer = new Timer(1000);
            _timer.Elapsed += HandleElapsed;

            // Each 10 ms tick subtracts 0.01 seconds, so the countdown roughly follows real time.
            _roundTimer = new Timer(10);
            _roundTimer.Elapsed += HandleElapsedRoundTime;
        }

        public bool IsRoundTicking 
        { 
            get { return _isRoundTimeTicking; } 
        }

        public bool IsPaused { get; set; }

        public IGameTimeTracker GameTimeTracker { get; set; }

        public void StartTime()
        {
            _timer.Start();
        }

        public void StartRoundTime()
        {
            // Refills the countdown from the level's timeForRound before starting.
            GameTimeTracker.CurrentRoundTime = GameTimeTracker.TimeForRoundForCurrentLevel;
            _roundTimer.Start();
            _isRoundTimeTicking = true;
        }

        public void StopRoundTime()
        {
            _isRoundTimeTicking = false;
            _roundTimer.Stop();
            GameTimeTracker.CurrentRoundTime = GameTimeTracker.TimeForRoundForCurrentLevel;
        }

        /// <summary>
        /// Flips rather than sets, so callers must pair calls.
        /// </summary>
        public void TogglePause()
        {
            IsPaused = !IsPaused;
        }

        private void HandleElapsed(object sender, ElapsedEventArgs e)
        {
            TimerTicked();
        }

        private void HandleElapsedRoundTime(object sender, ElapsedEventArgs e)
        {
            if (!IsPaused)
            {
                DecrementRoundTimeIfInRound();
            }
        }

        private void TimerTicked()
        {
            if (!IsPaused)
            {
                GameTimeTracker.CurrentTime++;
            }
        }

        private void DecrementRoundTimeIfInRound()
        {
            if (_isRoundTimeTicking)
            {
                GameTimeTracker.CurrentRoundTime -= 0.01;
                _ui.UpdateUIForRoundTimer();
				// The timeout callback repeats on each tick while the value stays at or below
				// zero, until StopRoundTime clears _isRoundTimeTicking.
				if (GameTimeTracker.CurrentRoundTime <= 0)
                {
                	_ui.UpdateUIForRoundTimeOut();	
                }
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Stops and unhooks both timers before disposing them, so no further Elapsed handlers
        /// reach the tracker or UI.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _timer.Stop();
                _timer.Elapsed -= HandleElapsed;
                _timer.Dispose();
                _roundTimer.Stop();
                _roundTimer.Elapsed -= HandleElapsedRoundTime;
                _roundTimer.Dispose();
            }
        }

        #endregion

    }
}
