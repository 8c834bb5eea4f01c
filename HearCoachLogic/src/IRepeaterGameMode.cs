/*
 * Lets a repeater game ask whether it is running in number mode.
 */
namespace HearCoachLogic
{
    public interface IRepeaterGameMode
    {
        bool IsNumberMode ();
    }
}
