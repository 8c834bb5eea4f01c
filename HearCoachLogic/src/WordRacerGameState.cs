/*
 * Game state for the word race game that also reports race progress from a second XML document.
 * For a round it finds the matching attempt element and converts the text of its pacer child (game
 * progress) or racer child (player progress) to an integer. If no progress document was supplied,
 * both methods return 0. Background noise plays only on the first attempt.
 */
using System;
using System.Xml.Linq;
using System.Linq;
using System.Json;

namespace HearCoachLogic
{
    public class WordRacerGameState : GameState, ILevelProgressTracker
    {
        private XDocument ProgressScoring;

        public WordRacerGameState(XDocument scoringInfo, XDocument progressScoringInfo) : base(scoringInfo)
        {
            Console.WriteLine("In WordRacerGameState Constructor");
            GameName = Constants.WordRacerGameName;
            this.Game = HearCoachLogic.Game.WordRacer;
            this.ProgressScoring = progressScoringInfo;
        }

        public int GameLevelProgress(int level, int round)
        {
            if (this.ProgressScoring == null)
                return 0;

            int tileCount = 0;
            // Rounds are 1-based: round 1 reads the first attempt element, round 3 the third.
            XElement attempt = this.ProgressScoring.Root.Descendants("attempt").ElementAtOrDefault(round - 1);
            XElement pacer = attempt.Descendants("pacer").FirstOrDefault();

            tileCount = Convert.ToInt32(pacer.Value);

            return tileCount;
        }
        public int PlayerLevelProgress(int level, int round)
        {
            if (this.ProgressScoring == null)
                return 0;

            int tileCount = 0;
            // Same attempt lookup as GameLevelProgress, but reads the racer child instead of
            // pacer.
            XElement attempt = this.ProgressScoring.Root.Descendants("attempt").ElementAtOrDefault(round - 1);
            XElement racer = attempt.Descendants("racer").FirstOrDefault();

            tileCount = Convert.ToInt32(racer.Value);

            return tileCount;
        }

        public override bool ShouldPlayBackgroundNoise {
            get {
                return this.CurrentAttempt == 1;
            }
        }
    }
}
