/*
 * Contract for handing out a game's complete word list as a list.
 */
using System.Collections.Generic;

namespace HearCoachLogic
{
    public interface ICompleteWordsProvider
    {
        List<string> CompleteList();
    }
}
