/*
 * Per-round data source: the challenge, its single or split answer, decoy words, and the
 * identifier of the audio to play.
 */
namespace HearCoachLogic
{
    public interface IGameDataProvider
    {
        string GetChallenge();
        string GetAnswer();
        string[] GetAnswers();
        string[] GetDecoy(int level);
        string[] GetDecoy();
        string[] GetDecoys(int numDecoys);
        string GetCurrentAudio();
    }
}
