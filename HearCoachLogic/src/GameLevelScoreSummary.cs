/*
 * One score row per player, game and level. All three key fields are indexed because ScoreDatabase
 * looks rows up by them. PlayerID is nullable so that scores without a player can be stored.
 */
using HearCoachLogic.Core;
using SQLite;

namespace HearCoachLogic
{
	public class GameLevelScoreSummary : GameObjectBase, IGameLevelScoreSummary
    {
		public GameLevelScoreSummary()
		{
		}

		[Indexed]
        public int? PlayerID { get; set; }
		[Indexed]
        public Game Game { get; set; }
		[Indexed]
        public int Level { get; set; }
        public int HighScore { get; set; }
        public int HighScoreBeforeBonus { get; set; }
		public int FastestTime { get; set; }
        public int TotalTime { get; set; }
	}
}
