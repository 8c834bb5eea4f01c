/*
 * Builds each word race round. The challenge is fetched first because the provider's tile and
 * answer methods read the entry that GetChallenge selects. It requests as many tiles as the game
 * state's current tile count and passes them to the base class helper, which fills the board list
 * from them. The two answer tiles and the round's audio ID are then exposed from the provider.
 */
using System;
using HearCoachAudio;
using System.Collections.Generic;

namespace HearCoachLogic
{
    public class WordRacerGameBoard : GameBoardBase
    {
        private IGameDataProvider _wordRacerWordProvider;

        private GameState _gameState;

        public WordRacerGameBoard(GameState state, IGameDataProvider wordProvider)
        {
            _gameState = state;
             _wordRacerWordProvider = wordProvider;
        }
        
        public override void NextRound()
        {
            Challenge = _wordRacerWordProvider.GetChallenge();
            List<String> tileList = new List<string>();
            RandomlyFillListFromWordPool(tileList, _wordRacerWordProvider.GetDecoys(_gameState.CurrentTileCount()),_gameState.CurrentTileCount());

            GameBoardWordList = tileList.ToArray();
            AnswerWordList = _wordRacerWordProvider.GetAnswers();
        }

        public string GetCurrentAudio()
        {
            return _wordRacerWordProvider.GetCurrentAudio();
        }
    }
}
