/*
 * Sets up the Repeater game, which never plays background noise. It maps each level to how many
 * words the player must repeat, and treats the levels in NumberLevels as number mode.
 */
using System;
using System.Linq;

using System.Xml.Linq;

namespace HearCoachLogic
{
    public class RepeaterGameState : GameState, IWordCountProvider, IRepeaterGameMode
    {
        /// <summary>
        /// Levels listed here run in number mode; IsNumberMode checks CurrentLevel against this
        /// array.
        /// </summary>
        public static int[] NumberLevels = new int[] { 1, 2, 5, 7, 9 };


        public RepeaterGameState(XDocument scoringInfo)
            : base(scoringInfo)
        {
            System.Console.WriteLine("in RepeaterGameState ctor");
            GameName = Constants.RepeaterGameName;
            Game = Game.Repeater;
        }

        public override bool ShouldPlayBackgroundNoise
        {
            get
            {
                return false;
            }
        }

        #region IWordCountProvider implementation
        /// <summary>
        /// This method takes a game level and returns the number of words
        /// associated with that level.
        /// </summary>
        public int NumberOfWordsForLevel(int level)
        {
            // Levels pair up, so 1 and 3 need 3 words, 2 and 4 need 4, and up to 7 words at levels
            // 9 and 10. Any other level, such as 11, gives 0.
            switch (level)
            {
                case 1:
                case 3:
                    return 3;
                case 2:
                case 4:
                    return 4;
                case 5:
                case 6:
                    return 5;
                case 7:
                case 8:
                    return 6;
                case 9:
                case 10:
                    return 7;
                default:
                    return 0;
            }
        }
        public int GetAnswerLength() {
			return NumberOfWordsForLevel (CurrentLevel);
		}
		#endregion
		
		#region IRepeaterGameMode implementation
		public bool IsNumberMode() {
			return NumberLevels.Contains(CurrentLevel);
		}
		#endregion
    }
}
