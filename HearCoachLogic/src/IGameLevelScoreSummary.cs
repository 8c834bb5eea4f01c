/*
 * Holds one level's high score, score before bonus, fastest time and total time.
 */
namespace HearCoachLogic
{
    public interface IGameLevelScoreSummary 
    {
        int HighScore { get; set; }
        int HighScoreBeforeBonus { get; set; }
        int FastestTime { get; set; }
        int TotalTime { get; set; }
    }
}
