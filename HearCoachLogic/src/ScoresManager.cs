/*
 * Records a finished level's result into the stored per-level summary. GetScoreSummary reads all
 * levels of a game for a player. AddScore either merges a result into the existing level row or
 * creates the first values. Both paths hand off to ScoreDatabase.SaveGameLevelScoreSummary, which
 * looks the row up again and writes the values onto it.
 */
using System;
using System.Linq;
using SQLite;
using HearCoachLogic.Core;
using HearCoachLogic;


namespace HearCoachLogic
{
	public class ScoresManager : IScoresManager
	{
		public ScoresManager()
		{
		}

        /// <summary>
        /// Same mapping as in ScoreDatabase: ZenrovioID, or null for no player.
        /// </summary>
        static int? GetPlayerID(IPlayer player)
        {
            return player == null ? (int?)null : player.ZenrovioID;
        }


        #region IScoresManager implementation

        public IGameScoreSummary GetScoreSummary(IPlayer player, Game game)
        {
            return ScoreDatabase.GetGameScoreSummary(player, game);
        }

        public void AddScore(IPlayer player, Game game, int level, int score, int scoreBeforeBonus, int elapsedTime)
        {
            // First see if we can just update the GameLevelScoreSummary
            IGameLevelScoreSummary gameLevelScoreSummary = ScoreDatabase.GetGameLevelScoreSummary(player, game, level);

            // Merging keeps the best scores, the fastest time and a running total. For example, a
            // stored HighScore of 80, FastestTime of 40 and TotalTime of 200, combined with a
            // score of 95 in 30, become 95, 30 and 230.
            if (gameLevelScoreSummary != null)
            {
                gameLevelScoreSummary.HighScore = System.Math.Max(gameLevelScoreSummary.HighScore, score);
                gameLevelScoreSummary.HighScoreBeforeBonus = System.Math.Max(gameLevelScoreSummary.HighScoreBeforeBonus, scoreBeforeBonus);
                gameLevelScoreSummary.FastestTime = System.Math.Min(gameLevelScoreSummary.FastestTime, elapsedTime);
                gameLevelScoreSummary.TotalTime += elapsedTime;

                ScoreDatabase.SaveGameLevelScoreSummary(player, game, level, gameLevelScoreSummary);
            }
            else
            {
                // This object only carries the first result's values. The save call copies them
                // onto a new row it builds itself, with all keys set.
                gameLevelScoreSummary = 
                    new GameLevelScoreSummary() 
                {
                    PlayerID = GetPlayerID(player),
                    Game = game,
                    Level = level,
                    HighScore = score,
                    HighScoreBeforeBonus = scoreBeforeBonus,
                    FastestTime = elapsedTime,
                    TotalTime = elapsedTime
                };

                ScoreDatabase.SaveGameLevelScoreSummary(player, game, level, gameLevelScoreSummary);
            }
        }
        #endregion
    }
}
