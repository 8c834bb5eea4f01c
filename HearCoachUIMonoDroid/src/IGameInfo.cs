/*
 * Gives screens the current player, scores manager and game state.
 */
using HearCoachLogic;

namespace HearCoachUI_MonoDroid
{
    public interface IGameInfo
    {
        IPlayer GetCurrentPlayer();
        IScoresManager GetScoresManager();
        GameState GetGameState();
    }
}
