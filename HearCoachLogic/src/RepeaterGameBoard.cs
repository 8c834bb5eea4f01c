/*
 * Builds rounds for a repeat-back game. NextRound draws the answer sequence either from the digits
 * 1–9 or from the provider's word list, depending on the game mode. In number mode the board is
 * always the nine digits. In word mode the board holds the answer words plus unused distractors,
 * shuffled, to a total equal to the count of Numbers.
 */
using System;
using System.Collections.Generic;

namespace HearCoachLogic
{
	public class RepeaterGameBoard : GameBoardBase
	{
		public List<string> Numbers = new List<string> { "1","2","3","4","5","6","7","8","9" };

        private IRepeaterGameMode GameState { get; set; }

        public RepeaterGameBoard(IWordCountProvider answerLengthProvider, ICompleteWordsProvider completeProvider, IRepeaterGameMode gameState) 
		{
			AnswerLengthProvider = answerLengthProvider;
			GameBoardWordList = Numbers.ToArray();
            CompleteWordProvider = completeProvider;
            this.GameState = gameState;
		}

		IWordCountProvider AnswerLengthProvider { get; set; }
		ICompleteWordsProvider CompleteWordProvider { get; set; }


		public override void NextRound ()
		{
			List<string> answerList = new List<string>();

			// Answers are drawn without repeats, so one answer never contains the same digit or
			// word twice. If the pool has fewer entries than the requested length, the answer is
			// shorter.
			RandomlyFillListFromWordPool(answerList, this.GameState.IsNumberMode() ? Numbers : CompleteWordProvider.CompleteList(), AnswerLengthProvider.GetAnswerLength());
			
			AnswerWordList = answerList.ToArray();


            if (this.GameState.IsNumberMode())
            {
                GameBoardWordList = Numbers.ToArray();
            }
            else
            {
                List<string> wordList = new List<string>();
                wordList.AddRange(answerList);
                // This fills the board up to the nine entries of Numbers. For example, an answer
                // length of 3 adds 6 distractor words, giving a board of 9.
                wordList.AddRange(GetRandomWordsNotSelected(CompleteWordProvider.CompleteList(), answerList, Numbers.Count-AnswerLengthProvider.GetAnswerLength()));
                wordList.Shuffle();
                GameBoardWordList = wordList.ToArray();
            }
		}

        List<string> GetRandomWordsNotSelected(List<string> completeList, List<string> wordsSelectedAlready, int wordsNeeded)
        {
            List<string> returnValue = new List<string>();
            // Removes the answer words from the list it is given, and each draw below also removes
            // the chosen word. This way, distractors never repeat an answer word or each other. If
            // fewer words remain than needed, indexing the emptied list throws.
            completeList.RemoveAll((x) => wordsSelectedAlready.Contains(x));

            for (int n = 0; n < wordsNeeded; n++)
            {
                returnValue.Add(completeList[Random.Next(completeList.Count)]);
                completeList.Remove(returnValue[n]);
            }

            return returnValue;
        }
	}
}
