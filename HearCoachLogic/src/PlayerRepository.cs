/*
 * Connects IPlayerRepository to the static ScoreDatabase. Reading and caching the stored player go
 * straight to the database, while CreatePlayer only builds a Player that is not yet saved.
 */
using HearCoachLogic.Core;

namespace HearCoachLogic
{
	public class PlayerRepository : IPlayerRepository
	{
		#region IPlayerRepository Implementation

		public IPlayer GetCachedPlayer()
		{
            return ScoreDatabase.GetCachedPlayer();
		}

		public void CachePlayer (IPlayer player)
		{
            // Passing null clears the cached player. A non-null IPlayer must be a Player, or the
            // cast throws InvalidCastException.
            ScoreDatabase.CachePlayer((Player)player);
		}




        /// <summary>
        /// The new Player has Id 0, so caching it later inserts a new row.
        /// </summary>
        public IPlayer CreatePlayer(int zenrovioID, string userName, string password, string firstName, string lastName, string brand, string hash)
        {
            return new Player()
            {
                ZenrovioID = zenrovioID,
                UserName = userName,
                Password = password,
                FirstName = firstName,
                LastName = lastName,
                Brand = brand,
                Hash = hash
            };
        }
		#endregion

	}
}
