/*
 * Declares an interface with no members.
 */
namespace HearCoachUI_MonoDroid
{
    public interface IActionBar
    {
    }
}
