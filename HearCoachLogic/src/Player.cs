/*
 * Player record stored as a SQLite row with the inherited auto-increment Id. ScoreDatabase
 * compares players by ZenrovioID and stores that value as the player key in score rows.
 */
using HearCoachLogic.Core;
using SQLite;

namespace HearCoachLogic
{
	public class Player : GameObjectBase, IPlayer
	{
		public Player()
		{

		}

        public int ZenrovioID { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Brand { get; set; }
        public string Hash { get; set; }
	}
}
