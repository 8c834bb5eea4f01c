/*
 * Contract for fetching decoy words for a given word, by count, or by level.
 */
namespace HearCoachLogic
{
    public interface IDecoyWordsProvider
    {
        string[] GetDecoysFor(string word);
        string[] GetDecoysByCount(int count);
        string[] GetDecoysForLevel(int level);
    }
}
