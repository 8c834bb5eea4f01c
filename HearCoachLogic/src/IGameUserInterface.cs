/*
 * Calls the game logic makes to refresh the screen at round start, when sound finishes, on
 * timeouts, timer ticks and game over; the final-attempt and answer updates each receive a
 * callback parameter.
 */
using System;

namespace HearCoachLogic
{
    public interface IGameUserInterface
    {
        void UpdateUIGameStatusValues ();
        void UpdateUIAtRoundStart ();
        void UpdateUIWhenSoundDonePlaying ();
        void UpdateUIForGameOver ();
        void UpdateUIForRoundTimeOut ();
        void UpdateUIWithTimeInfo();
        void UpdateUIForRoundTimer();
        void UpdateUIForFinalAttempt(Action completedCallback);
        void UpdateUIForCorrectAnswerGiven(Action callback);
        void UpdateUIForIncorrectAnswerGiven(Action callback);
    }
}
