/*
 * Reports a progress value for the game and for the player at a given level and round.
 */
namespace HearCoachLogic
{
    public interface ILevelProgressTracker
    {
        int GameLevelProgress(int level,int round);
        int PlayerLevelProgress(int level,int round);
    }
}
