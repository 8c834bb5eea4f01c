/*
 * Lists button speed settings: three fixed speeds, a random choice, or none.
 */
using System;

namespace HearCoachLogic
{
    public enum ButtonSpeed
    {
        Slow,
        Medium,
        Fast,
        Random,
        None
    }
}
