/*
 * One recorded play: score with and without bonus, elapsed time, unaided flag, date played, game,
 * level, and whether saving is still pending.
 */
using System;

namespace HearCoachLogic
{
    public interface IScore
    {
        int Score { get; set; }
        int ScoreBeforeBonus{ get; set; }
        int ElapsedTime { get; set; }
        bool IsUnaided { get; set; }
        DateTime DatePlayed { get; set; }
        Game Game { get; set; }
        int Level { get; set; }
        bool SaveIsPending { get; set; }
    }
}
