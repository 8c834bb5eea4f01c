namespace HearCoachLogic
{
    /// <summary>
    /// Implement this interface to define the blueprint for your Scores Manager
    /// </summary>
    public interface IScoresManager
    {
        IGameScoreSummary GetScoreSummary(IPlayer player, Game game);
        void AddScore(IPlayer player, Game game, int level, int score, int scoreBeforeBonus, int timePlayed);
    }
}
