/*
 * Supplies the length of the expected answer as an integer.
 */
namespace HearCoachLogic
{
    public interface IWordCountProvider
    {
        int GetAnswerLength();
    }
}
