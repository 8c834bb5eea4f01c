/*
 * Sets up the WordTarget game and reads its per-level button animation mode and speed from the
 * scoring XML's animationSetting elements.
 */
using System;
using System.Linq;

using System.Xml.Linq;

namespace HearCoachLogic
{
    public class WordTargetGameState : GameState
    {
        public WordTargetGameState(XDocument scoringInfo) : base(scoringInfo)
        {
            System.Console.WriteLine("in WordTargetGameState ctor");
            GameName = Constants.WordTargetGameName;
            Game = Game.WordTarget;
        }

        public override bool ShouldPlayBackgroundNoise
        {
            // Background noise plays only on the first attempt of a round; retries are heard
            // without it.
            get { return CurrentAttempt == 1; }
        }

        public ButtonAnimationMode AnimationModeForLevel(int level)
        {
            // The integer in animationMode is cast straight to the enum, and First throws if the
            // element is absent.
            return (ButtonAnimationMode)Convert.ToInt32(GameScoring.Descendants("animationSetting").ElementAtOrDefault(level - 1).Descendants("animationMode").First().Value);
        }

        public ButtonSpeed AnimationSpeedForLevel(int level)
        {
            return (ButtonSpeed)Convert.ToInt32(GameScoring.Descendants("animationSetting").ElementAtOrDefault(level - 1).Descendants("animationSpeed").First().Value);
        }
    }
}
