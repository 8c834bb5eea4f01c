namespace HearCoachLogic
{
    /// <summary>
    /// This interface keeps track of the round time and the total time for the current game level
    /// </summary>
    public interface IGameTimeTracker
    {
        double CurrentRoundTime { get; set; }
        int CurrentTime { get; set; }
        int TimeForRoundForCurrentLevel { get; }
        string FormattedTime{ get; }
    }
}
