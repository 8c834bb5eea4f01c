/*
 * Lists the ways a button can move, including no movement at all.
 */
using System;

namespace HearCoachLogic
{
    public enum ButtonAnimationMode
    {
        Vertical,
        Horizontal,
        Random,
        Falling,
        None
    }
}
