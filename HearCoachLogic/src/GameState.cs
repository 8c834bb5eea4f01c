/*
 * Holds the progress of one game (level, attempt, round, score, noise level, time) and reads every
 * level setting from a scoring XML document. Levels and attempts are 1-based and map to the nth
 * pointDistribution, noiseSetting and attemptPoint elements. Setting CurrentLevel or
 * CurrentAttempt through their properties has side effects, such as noise changes or round
 * advance. Internal resets write the backing fields directly to avoid them. CorrectAnswerGiven,
 * HandleRoundTimeout and the attempt setter each decide whether the game is over before moving to
 * the next round.
 */
using System;
using System.Linq;
using System.Xml.Linq;

namespace HearCoachLogic
{
    public abstract class GameState : IGameTimeTracker
    {
        private int _currentLevel = 1;
        /// <summary>
        /// Written directly in several methods to reset attempts without running the attempt
        /// setter's noise and round logic.
        /// </summary>
        private int _currentAttempt = 1;
        
        public GameState(XDocument scoringInfo)
        {
            GameScoring = scoringInfo;
            // Called from the base constructor, so the scoring XML must already contain level 1
            // values when a subclass is built.
            ResetState();
        }

        public Game Game { get; protected set; }

        public string GameName { get; protected set; } 

        public XDocument GameScoring { get; set; }

        public int CurrentLevel
        {
            get { return _currentLevel; }
            // A changed level resets CurrentNoiseLevel to that level's starting dB; setting the
            // same level does nothing.
            set
            {
                if (_currentLevel != value)
                {
                    _currentLevel = value;
                    UpdateCurrentLevel();
                }
            }
        }

        public int CurrentAttempt
        {
            get { return _currentAttempt; }
            // Each change away from 1 lowers the noise by one step. Going past the level's maximum
            // resets to 1 and ends the round; see UpdateCurrentAttempt.
            set
            {
                if (_currentAttempt != value)
                {
                    _currentAttempt = value;
                    UpdateCurrentAttempt();
                }
            }
        }

        public int CurrentScore { get; set; }

        public int CurrentNumberCorrect { get; set; }

        public int CurrentNoiseLevel { get; set; }

        public int CurrentRound { get; set; }

        public int CurrentTime { get; set; }

        public double CurrentRoundTime { get; set; }

        public bool IsNewHighScore { get; set; }

        public bool IsTimeBonusApplied { get; set; }

        public bool IsPracticeMode { get; set; }

        public bool IsPaused { get; set; }

        public bool IsGameOver { get; set; }

        public int TotalGamesPlayed { get; set; }

        public string FormattedTime
        {
            // Shows minutes and seconds, with minutes wrapped at 60: 125 seconds gives "2:05" and
            // 3700 gives "1:40".
            get { return String.Format("{0:0}:{1:00}", (CurrentTime / 60) % 60, CurrentTime % 60); }
        }

        public virtual bool ShouldPlayBackgroundNoise 
        { 
            get { return true; } 
        }

        public int MaxLevel 
        { 
            // The level count is the number of pointDistribution elements anywhere in the scoring
            // document.
            get { return GameScoring.Descendants("pointDistribution").Count(); } 
        }

        public int DBStepSizeForCurrentLevel 
        { 
            get { return DBStepSizeForLevel(CurrentLevel); } 
        }

        public int TimeForRoundForCurrentLevel 
        { 
            get { return TimeForRound(CurrentLevel); } 
        }

        public int NoiseDBForLevel(int level)
        {
            return Convert.ToInt32(GameScoring.Descendants("noiseSetting").ElementAtOrDefault(level - 1).Descendants("startingdBLevel").FirstOrDefault().Value);
        }

        public int DBStepSizeForLevel(int level)
        {
            int value = 0;
            // Unlike the sibling getters, an unparsable step size raises InvalidOperationException
            // instead of a format error.
            if (!int.TryParse(GameScoring.Descendants("noiseSetting").ElementAtOrDefault(level - 1).Descendants("dBStepSize").FirstOrDefault().Value, out value))
            {
                throw new InvalidOperationException("Game Scoring is not properly formatted");
            }

            return value;
        }

        public int MaxAttemptsForLevel(int level)
        {
            // The allowed attempts equal the number of attemptPoint elements in the level; each
            // element holds the points for one attempt.
            return GameScoring.Descendants("pointDistribution").ElementAtOrDefault(level - 1).Descendants("attemptPoint").Count();
        }

        public int NumberOfRoundsPerLevel(int level)
        {
            return Convert.ToInt32(GameScoring.Descendants("pointDistribution").ElementAtOrDefault(level - 1).Descendants("numRounds").FirstOrDefault().Value);
        }

        public int TimeBonusPointsForLevel(int level)
        {
            return Convert.ToInt32(GameScoring.Descendants("pointDistribution").ElementAtOrDefault(level - 1).Descendants("timeBonusPoints").FirstOrDefault().Value);
        }

        public int MaxScoreForLevel(int level)
        {
            return Convert.ToInt32(GameScoring.Descendants("pointDistribution").ElementAtOrDefault(level - 1).Descendants("maxPoints").FirstOrDefault().Value);
        }

        public int TimeForRound(int level)
        {
            return Convert.ToInt32(GameScoring.Descendants("pointDistribution").ElementAtOrDefault(level - 1).Descendants("timeForRound").FirstOrDefault().Value);
        }

        public int PointsForAttempt(int attempt, int level)
        {
            return Convert.ToInt32(GameScoring.Descendants("pointDistribution").ElementAtOrDefault(level - 1).Descendants("attemptPoint").ElementAtOrDefault(attempt - 1).Value);
        }

        public int PointsToUnlockLevel(int level)
        {
            return Convert.ToInt32(GameScoring.Descendants("pointDistribution").ElementAtOrDefault(level - 1).Descendants("pointsToUnlockThisLevel").FirstOrDefault().Value);
        }

        public int MaxPointsSoFarForLevel(int level, int round)
        {
            // Assumes every round so far was won on the first try: 10 first-try points times 4
            // rounds gives 40.
            return PointsForAttempt(1, level) * round;
        }

        public void ResetState()
        {
            // Fields are written directly so resetting does not trigger the property side effects.
            _currentAttempt = 1;
            _currentLevel = 1;
            CurrentTime = 0;
            CurrentRoundTime = TimeForRound(CurrentLevel);
            CurrentRound = 1;
            CurrentRoundTime = TimeForRound(CurrentLevel);
            CurrentNumberCorrect = 0;
            CurrentScore = 0;
            CurrentNoiseLevel = NoiseDBForLevel(CurrentLevel);
            IsTimeBonusApplied = false;
            IsNewHighScore = false;
            IsGameOver = false;
        }

        public void HandleRoundTimeout()
        {
            UpdateNoiseLevelForFailedAttempt();

            // Game over is checked before the round moves on, so the final round number stays in
            // CurrentRound.
            UpdateGameIsOverifNecessary();
            if (!IsGameOver)
            {
                ++CurrentRound;
                _currentAttempt = 1;
            }
        }

        public void CorrectAnswerGiven()
        {
            // A correct answer raises the noise level by one step and adds the points for the
            // attempt it took; only first-attempt answers count toward CurrentNumberCorrect.
            CurrentNoiseLevel += DBStepSizeForCurrentLevel;

            CurrentScore += PointsForAttempt(CurrentAttempt, CurrentLevel);

            if (CurrentAttempt == 1)
            {
                CurrentNumberCorrect++;
            }

            _currentAttempt = 1;
            // With 10 rounds per level, a correct answer in round 10 sets IsGameOver and leaves
            // CurrentRound at 10.
            UpdateGameIsOverifNecessary();
            if (!IsGameOver)
            {
                CurrentRound++;
            }
        }

        public void CalculateScore(IGameScoreSummary gameSummary)
        {
            if (ShouldGetTimeBonus(gameSummary))
            {
           	 	CurrentScore += TimeBonusPointsForLevel(CurrentLevel);
           	 	IsTimeBonusApplied = true;
            }
        }
        
		/// <summary>
		/// A level with no stored summary always earns the bonus. Otherwise the score must at least
		/// match the stored pre-bonus high score and the time must be strictly faster than the
		/// stored fastest time.
		/// </summary>
		public bool ShouldGetTimeBonus(IGameScoreSummary gameSummary)
		{
			bool result = true;
			
			if (gameSummary.ScoreSummaryForLevel.ContainsKey(CurrentLevel))
            {
                IGameLevelScoreSummary levelSummary = gameSummary.ScoreSummaryForLevel[CurrentLevel];
                result = CurrentScore >= levelSummary.HighScoreBeforeBonus && CurrentTime < levelSummary.FastestTime;
            }
            return result;
		}

        private void UpdateCurrentLevel()
        {
            CurrentNoiseLevel = NoiseDBForLevel(CurrentLevel);
        }

        private void UpdateCurrentAttempt()
        {
            if (CurrentAttempt != 1)
            {
                UpdateNoiseLevelForFailedAttempt();
            }

            // For example, with 3 attempts allowed, moving to attempt 4 resets to 1 and advances
            // the round unless it was the last.
            if (CurrentAttempt > MaxAttemptsForLevel(CurrentLevel))
            {
                _currentAttempt = 1;
                UpdateGameIsOverifNecessary();
                if (!IsGameOver)
                {
                    CurrentRound++;
                }
            }
        }

        private void UpdateNoiseLevelForFailedAttempt()
        {
            CurrentNoiseLevel -= DBStepSizeForCurrentLevel;
        }

        private void UpdateGameIsOverifNecessary()
        {
            if (CurrentRound >= NumberOfRoundsPerLevel(CurrentLevel))
            {
                IsGameOver = true;
            }
        }

        /// <summary>
        /// Level 1 is never locked; higher levels unlock when the summary's overall HighScore
        /// reaches that level's pointsToUnlockThisLevel.
        /// </summary>
        public bool IsLevelLocked(int level, IGameScoreSummary gameSummary)
        {
            bool isLocked = true;
            if (level > 1)
            {
                int pointsToUnlock = PointsToUnlockLevel(level);

                isLocked = gameSummary.HighScore < pointsToUnlock;
            }
            else
            {
                isLocked = false;
            }

            return isLocked;
        }

        /// <summary>
        /// Returns the highest level in the unlocked run starting from 1, never less than 1.
        /// </summary>
        public int SuggestLevelToPlay(IGameScoreSummary gameSummary)
        {
            int levelToPlay = 1;

            for (int level = 1; level <= MaxLevel; ++level)
            {
                if (!IsLevelLocked(level, gameSummary))
                    levelToPlay = level;
                else
                    break;
            }

            return levelToPlay;
        }

        public bool HasLevelBeenPlayed(int level, IGameScoreSummary gameSummary)
        {
            return gameSummary.ScoreSummaryForLevel.ContainsKey(level);
        }

        public int PlayedLevelsCount(IGameScoreSummary gameSummary)
        {
            var playedCount = 0;

            for (int level = 1; level <= MaxLevel; ++level)
            {
                if (HasLevelBeenPlayed(level, gameSummary))
                    ++playedCount;
            }

            return playedCount;
        }

        public int[] PlayedLevels(IGameScoreSummary gameSummary)
        {
            var playedLevels = new System.Collections.Generic.List<int>();

            for (int level = 1; level <= MaxLevel; ++level)
            {
                if (HasLevelBeenPlayed(level, gameSummary))
                    playedLevels.Add(level);
            }

            return playedLevels.ToArray();
        }

        /// <summary>
        /// These tile and spin getters read the current level's values straight from _currentLevel.
        /// </summary>
        public int CurrentTileCount()
        {
            return Convert.ToInt32(GameScoring.Descendants("pointDistribution").ElementAtOrDefault(_currentLevel - 1).Descendants("numOfTiles").FirstOrDefault().Value);
        }

        public int HighSpinNum()
        {
            return Convert.ToInt32(GameScoring.Descendants("pointDistribution").ElementAtOrDefault(_currentLevel - 1).Descendants("HSpin").FirstOrDefault().Value);
        }

        public int LowSpinNum()
        {
            return Convert.ToInt32(GameScoring.Descendants("pointDistribution").ElementAtOrDefault(_currentLevel - 1).Descendants("LSpin").FirstOrDefault().Value);
        }

        public int TileRows()
        {
            return Convert.ToInt32(GameScoring.Descendants("pointDistribution").ElementAtOrDefault(_currentLevel - 1).Descendants("numRows").FirstOrDefault().Value);
        }

        public int TileColumns()
        {
            return Convert.ToInt32(GameScoring.Descendants("pointDistribution").ElementAtOrDefault(_currentLevel - 1).Descendants("numColumns").FirstOrDefault().Value);
        }
    }
}
