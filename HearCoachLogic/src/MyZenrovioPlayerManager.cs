/*
 * Picks the current player at startup: it reuses the repository's cached player, or creates one
 * with ID 1 and empty strings for every other field. Either way the private CurrentPlayer setter
 * writes the chosen player back into the repository cache, and only then is the navigation
 * delegate invoked.
 */
using Messaging;

namespace HearCoachLogic
{
    public class MyZenrovioPlayerManager
    {
        private IPlayer currentPlayer;

        public MyZenrovioPlayerManager(IPlayerRepository repository)
        {
            this.PlayerRepository = repository;
        }

        public void SetUpPlayer(NavigateToPlayerHome navigateToPlayerHome)
        {
            if (this.PlayerRepository.GetCachedPlayer() == null)
            {
                IPlayer player = this.PlayerRepository.CreatePlayer(1,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty);

                CurrentPlayer = player;
            }
            else
            {
                CurrentPlayer = this.PlayerRepository.GetCachedPlayer();
            }

            // Navigation runs after CurrentPlayer has been set and cached in both branches.
            navigateToPlayerHome();
        }

        private IPlayerRepository PlayerRepository { get; set; }
        public IPlayer CurrentPlayer
        {
            get { return currentPlayer; }
            private set 
            { 
                currentPlayer = value;
                this.PlayerRepository.CachePlayer(currentPlayer);
            }
        }

        #region Delegates

        public delegate void NavigateToPlayerHome();

        #endregion
    }
}
