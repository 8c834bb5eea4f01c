/*
 * Identifies which game a score or game state belongs to; Undefined is the default.
 */
namespace HearCoachLogic
{
    public enum Game
    {
        Undefined,
        WordTarget,
        Repeater,
        WordRacer
    }
}
