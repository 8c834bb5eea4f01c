/*
 * Builds rounds for a find-the-word game. Each round takes one unused target word as the answer
 * and fills the board up to GameBoardSize with that word's decoys. If there are too few decoys, it
 * adds other unused words, then randomizes the board order. Answers are consumed from
 * UnusedWordList, so a word comes up as the answer only once per board instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace HearCoachLogic
{
	public class WordTargetGameBoard : GameBoardBase
	{
		public WordTargetGameBoard(string[] completeWordList, IDecoyWordsProvider decoyWordsProvider, int gameBoardSize)
		{
			CompleteWordList = new List<string>(completeWordList);
			UnusedWordList = new List<string>(completeWordList);
			DecoyWordsProvider = decoyWordsProvider;
			GameBoardSize = gameBoardSize;
		}

		
		List<string> CompleteWordList { get; set; }
		List<string> UnusedWordList { get; set; }
		IDecoyWordsProvider DecoyWordsProvider { get; set; }
		int GameBoardSize {get; set;}

		public override void NextRound()
		{
			// Requires at least one unused word. If a word appears twice in completeWordList,
			// Remove drops only one copy, so that word can come up again.
			string theAnswer = GetRandomWordFromList(UnusedWordList);
			AnswerWordList = new string[] { theAnswer };
			UnusedWordList.Remove(theAnswer);

			List<string> gameBoard = new List<string>();
			gameBoard.Add(theAnswer);

			string[] decoyWordsPoolArray = DecoyWordsProvider.GetDecoysFor(theAnswer);
			RandomlyFillListFromWordPool(gameBoard, decoyWordsPoolArray, GameBoardSize);

			// The answer has already left UnusedWordList, so this fallback cannot add it to the
			// board a second time.
			if(gameBoard.Count < GameBoardSize)
			{
				// Get words not used for decoys, try again
				List<string> remainingWords = new List<string>(UnusedWordList);
				foreach(string decoy in decoyWordsPoolArray)
				{
					remainingWords.Remove(decoy);
				}

                RandomlyFillListFromWordPool(gameBoard, remainingWords, GameBoardSize);
			}

            List<string> gameBoardList = new List<string>();
            // Drawing every entry of gameBoard in random order shuffles the board. Without this
            // step, the answer would always sit first.
            RandomlyFillListFromWordPool(gameBoardList, gameBoard, GameBoardSize);
            GameBoardWordList = gameBoardList.ToArray();	
		}
	}
}
