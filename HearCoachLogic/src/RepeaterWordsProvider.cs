/*
 * Parses a JSON array of entries, takes each entry's target-word field, and removes duplicates
 * while keeping the first occurrence order. CompleteList returns a fresh copy each call, so
 * callers can change it without affecting the stored array.
 */
using System;
using System.Json;
using System.Linq;
using System.Collections.Generic;

namespace HearCoachLogic
{
    public class RepeaterWordsProvider : ICompleteWordsProvider
    {
        private string[] _CompleteList;
        private System.Json.JsonArray _json;

        public RepeaterWordsProvider(string json)
        {
            Random = new Random();
            _json = (JsonArray)JsonValue.Parse(json);
            _CompleteList = _json.Select(x => (string)x[Constants.WordListTargetWordKey]).Distinct().ToArray();
        }

        private Random Random { get; set; }

        public List<string> CompleteList()
        {
            return _CompleteList.ToList();
        }
    }
}
