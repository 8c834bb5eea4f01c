/*
 * Lists the moves between screens: start, a chosen level, end, player home, progress.
 */
namespace HearCoachUI_MonoDroid
{
    public interface IGameNav
    {
        void NavigateToStart();
        void NavigateToPlay(int level);
        void NavigateToEnd(int unlockedLevel);
        void NavigateToPlayerHome();
        void NavigateToTrackProgress();
    }
}
