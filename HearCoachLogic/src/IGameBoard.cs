/*
 * Board contract: words shown, correct answers and challenge text, all refreshed by NextRound.
 */
namespace HearCoachLogic
{
    public interface IGameBoard
    {
        string[] GameBoardWordList { get; }
        string[] AnswerWordList { get; }
        void NextRound();
        string Challenge { get; }
    }
}
