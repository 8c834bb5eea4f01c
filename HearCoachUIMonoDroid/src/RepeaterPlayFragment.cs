/*
 * Builds the Repeater play screen from its layout and nine word buttons. Its RepeaterController is
 * created on first access from the activity's game state, a words provider read from the
 * repeaterwordslist.json asset, a new timer and a new audio player.
 */
using System.Collections.Generic;

using HearCoachLogic;
using HearCoachAudio;

namespace HearCoachUI_MonoDroid
{
    public class RepeaterPlayFragment : GamePlayFragmentBase
    {
        private RepeaterController _gameController;

        protected override int GameLayoutID
        {
            get { return Resource.Layout.RepeaterGameLayout; }
        }

        protected override List<int> WordButtonIDs
        {
            get
            {
                // Returns a new list on each read, with buttons 1 to 9 in order.
                return new List<int>()
                {
                    Resource.Id.wordButton1,
                    Resource.Id.wordButton2,
                    Resource.Id.wordButton3,
                    Resource.Id.wordButton4,
                    Resource.Id.wordButton5,
                    Resource.Id.wordButton6,
                    Resource.Id.wordButton7,
                    Resource.Id.wordButton8,
                    Resource.Id.wordButton9
                };
            }
        }

        protected override GameController GameController
        {
            get
            {
                if (_gameController == null)
                {
                    // The cast requires the hosting activity's game state to be a
                    // RepeaterGameState, which RepeaterActivity supplies.
                    RepeaterGameState gameState = (RepeaterGameState)GameInfo.GetGameState();
                    RepeaterWordsProvider wordsProvider = new RepeaterWordsProvider(Activity.Assets.GetStringFromAsset("repeaterwordslist.json"));
                    // The game state is passed to the board twice, and this fragment serves as
                    // both the timer's second argument and the UI. Paths resolve through
                    // GetFullFilePath, and no start-of-audio callback is given.
                    _gameController = new RepeaterController(new RepeaterGameBoard(gameState, wordsProvider, gameState), new GameTimer(gameState, this), gameState, this, new HearCoachAudioPlayer(),
                        (string filename, string ext) => GetFullFilePath(filename, ext), GameInfo.GetScoresManager(), GameInfo.GetCurrentPlayer(), null);
                }

                return _gameController;
            }
            set
            {
                // The cast means only a RepeaterController or null can be assigned.
                _gameController = (RepeaterController)value;
            }
        }
    }
}
