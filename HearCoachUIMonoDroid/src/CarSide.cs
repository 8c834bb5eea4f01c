/*
 * Two-valued enum naming a left or a right side.
 */
namespace HearCoachUI_MonoDroid
{
    public enum CarSide
    {
        Left,
        Right
    }
}
