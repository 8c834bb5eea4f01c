/*
 * Supplies word race rounds from JSON whose Data object holds L and H arrays of entries with a
 * sentence, two tiles and a sound ID. The constructor randomly picks lSpinNum distinct L entries
 * and hSpinNum distinct H entries into one pool, and gathers both tiles of every L and H entry
 * into a decoy pool. GetChallenge removes a random pool entry and makes it current; the answer,
 * decoy and audio methods read that entry, so GetChallenge must be called first in each round.
 */
using System.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace HearCoachLogic
{
    public class WordRacerDataProvider : IGameDataProvider
    {
        private JsonObject _currentChallenge;
        private JsonArray _spinSentences;
        private Random _random;
        private JsonArray _decoys;

        public WordRacerDataProvider(string json, int lSpinNum, int hSpinNum)
        {
            _random = new Random();
            _spinSentences = new JsonArray();
            _decoys = new JsonArray();

            JsonValue dataValue = JsonValue.Parse(json)["Data"];
            

            JsonArray lSpinSentences = (JsonArray)dataValue["L"];
            JsonArray hSpinSentences = (JsonArray)dataValue["H"];

            CreateSpinSentences(lSpinSentences, lSpinNum);
            CreateSpinSentences(hSpinSentences, hSpinNum);

            CreateDecoys(dataValue);
        }

        public string GetChallenge()
        {
            int count = _spinSentences.Count;
            int indexToRemove = _random.Next(count);
            
            // Random.Next(0) returns 0, so an empty pool reaches this guard safely and the
            // previous challenge's sentence is returned again.
            if(_spinSentences.Count>0){
                
                _currentChallenge = (JsonObject)_spinSentences[indexToRemove];
                _spinSentences.RemoveAt(indexToRemove);
            }
            
            // ToString gives the JSON text, so the surrounding quotes are trimmed.
            return _currentChallenge["sentence"].ToString().Trim('"');
        }
        
        public String GetAnswer()
        {
            // Joins the tiles with no separator, e.g. "sun" and "shine" give "sunshine".
            return (string)_currentChallenge["tile1"]+(string)_currentChallenge["tile2"];
        }

        public string[] GetDecoy()
        {
            return new String[]{};
        }

        public string[] GetDecoy(int level)
        {
            return new String[]{};     
        }
        public string[] GetDecoys(int numDecoys)
        {
            List<string> decoyList = new List<string>();
            decoyList.Add((string)_currentChallenge["tile1"]);
            decoyList.Add((string)_currentChallenge["tile2"]);

            // The two correct tiles always come first, then random distinct decoys are added;
            // numDecoys 6 gives 2 tiles plus 4 decoys. The decoy pool must hold enough distinct
            // words for the loop to finish.
            while(decoyList.Count<numDecoys)
            {
                string newDecoy = (string)_decoys[_random.Next(_decoys.Count)];

                if (!decoyList.Exists(delegate(string element) { return element == newDecoy; }))
                {
                    decoyList.Add(newDecoy);
                }
            }

            return decoyList.ToArray();
        }
        public string[] GetAnswers()
        {
            return new String[] { (string)_currentChallenge["tile1"], (string)_currentChallenge["tile2"] };
        }

        public string GetCurrentAudio()
        {
            return (string)_currentChallenge["soundid"];
        }

        /// <summary>
        /// Retries random picks until limit entries not already pooled are added, so limit must not
        /// exceed the entries available in source.
        /// </summary>
        private void CreateSpinSentences(JsonArray source, int limit)
        {
            int runningCount = 0;
            
            while(runningCount < limit)
            {
                JsonValue temp = source[_random.Next(source.Count)];
                if (!_spinSentences.Contains(temp))
                {
                    _spinSentences.Add(temp);
                    runningCount++;
                }
            }
        }
        
        /// <summary>
        /// Tiles shared by several entries appear repeatedly here; GetDecoys skips such repeats
        /// when drawing.
        /// </summary>
        private void CreateDecoys(JsonValue json)
        {
            foreach(JsonValue pair in (JsonArray)json["L"])
            {
                _decoys.Add(pair["tile1"]);
                _decoys.Add(pair["tile2"]);
            }
            foreach (JsonValue pair in (JsonArray)json["H"])
            {
                _decoys.Add(pair["tile1"]);
                _decoys.Add(pair["tile2"]);
            }
        }
    }
}
