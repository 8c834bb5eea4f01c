/*
 * Combines the per-level summaries of one game, keyed by level number. HighScore is the best score
 * over all levels and TotalTime is the sum of their times, and both are 0 when no levels are
 * present.
 */
using System.Collections.Generic;
using System.Linq;

namespace HearCoachLogic
{
    public class GameScoreSummary : IGameScoreSummary 
    {
		public GameScoreSummary()
		{
			ScoreSummaryForLevel = new Dictionary<int, IGameLevelScoreSummary>();
		}

		#region IGameScoreSummary implementation
		public int HighScore 
		{ 
			get 
			{ 
				// This guard matters for HighScore because Max throws on an empty sequence,
				// whereas Sum would already return 0.
				if(ScoreSummaryForLevel.Count == 0)
				{
					return 0;
				}
				return ScoreSummaryForLevel.Values.Max(s => s.HighScore);
			}
		}
		
		public int TotalTime 
		{ 
			get 
			{ 
				if(ScoreSummaryForLevel.Count == 0)
				{
					return 0;
				}
				return ScoreSummaryForLevel.Values.Sum(s => s.TotalTime);
			}
		}
		
		public IDictionary<int, IGameLevelScoreSummary> ScoreSummaryForLevel { get; set; }
		#endregion
	}
}
