/*
 * Base for game boards: each NextRound sets the board, answer and challenge words, and subclasses
 * draw those words from pools through the shared random helpers.
 */
using System;
using System.Collections.Generic;

namespace HearCoachLogic
{
	public abstract class GameBoardBase : IGameBoard
	{
		public abstract void NextRound();
		
		protected GameBoardBase()
		{
			Random = new Random();
		}
		
		protected Random Random { get; set; }
		/// <summary>
		/// The list must not be empty, because Random.Next(0) returns 0 and indexing an empty list
		/// throws.
		/// </summary>
		protected string GetRandomWordFromList(List<string> wordList)
		{
			return wordList[Random.Next(wordList.Count)];
		}
		
		/// <summary>
		/// Copies the pool so the caller's collection is left unchanged, then draws without
		/// replacement. Entries already in list count toward maxSize. If the pool runs out first,
		/// the list ends up shorter than maxSize.
		/// </summary>
		protected void RandomlyFillListFromWordPool(List<string> list, IEnumerable<string> pool, int maxSize)
		{
			List<string> thePool = new List<string>(pool);
			while(list.Count < maxSize && thePool.Count > 0)
			{
				string word = GetRandomWordFromList(thePool);
				list.Add(word);
				thePool.Remove(word);
			}
		}

		public string[] GameBoardWordList { get; protected set; }
		public string[] AnswerWordList { get; protected set; }
		public string Challenge { get; protected set; }
	}
}
