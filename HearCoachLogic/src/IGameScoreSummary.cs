using System.Collections.Generic;

namespace HearCoachLogic
{
    /// <summary>
    /// This interface defines the high score, fastest score etc for a particular player for a particular game. 
    /// </summary>
    public interface IGameScoreSummary
    {
        int HighScore { get; }
        int TotalTime { get; }
        IDictionary<int, IGameLevelScoreSummary> ScoreSummaryForLevel { get; }
    }
}
