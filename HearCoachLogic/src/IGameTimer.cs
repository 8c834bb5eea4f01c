using System;

namespace HearCoachLogic
{
    /// <summary>
    /// This class maintains the game timer. This class will keep track of the round time
    /// as well as the total game time.
    /// </summary>
    public interface IGameTimer : IDisposable
    {
        bool IsPaused { get; set; }
        bool IsRoundTicking { get; }

        void StartTime();
        void StartRoundTime();
        void StopRoundTime();
        void TogglePause();
        IGameTimeTracker GameTimeTracker { get; set; }
    }
}
