/*
 * Reads word data from a JSON array of entries, each with a target word and a "similarwords"
 * array. CompleteList holds each distinct target word once. A target word can have several
 * entries, and GetDecoysFor picks one of them at random on each call.
 */
using System;
using System.Collections.Generic;
using System.Json;
using System.Linq;

namespace HearCoachLogic
{
	public class WordTargetWordsProvider : IDecoyWordsProvider
	{
		JsonArray _json = null;

		public WordTargetWordsProvider(string json)
		{
			Random = new Random();
			_json = (JsonArray)JsonValue.Parse(json);
			CompleteList = _json.Select(x => (string)x[Constants.WordListTargetWordKey]).Distinct().ToArray();
		}
		
		private Random Random { get; set; }

		public string[] CompleteList { get; private set; }

		public string[] GetDecoysFor(string word)
		{
			// The word must be a target word in the JSON. With no matching entry the list is
			// empty, and the random index below throws.
			List<JsonValue> wordListForTargetWord = new List<JsonValue>(_json.Where(x => (string)x[Constants.WordListTargetWordKey] == word));

			// Get a random node from the list, since we have a few lists to pick from
			JsonValue theNode = wordListForTargetWord[Random.Next(wordListForTargetWord.Count)];

			JsonArray decoysArray = (JsonArray)theNode["similarwords"];
			return decoysArray.Select(x => (string)x).ToArray();
		}

		public string[] GetDecoysByCount(int count)
		{
			List<string> returnValue = new List<string>();

			return returnValue.ToArray();
		}
		
		public string[] GetDecoysForLevel(int level)
		{
			
			return new string[0];
		}
		
	}
}
