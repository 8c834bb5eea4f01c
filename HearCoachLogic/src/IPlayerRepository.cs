/*
 * Keeps one cached player, returns it on request, and builds new player objects from individual
 * field values.
 */
namespace HearCoachLogic
{
    public interface IPlayerRepository
    {
        IPlayer GetCachedPlayer();
        void CachePlayer(IPlayer player);
        IPlayer CreatePlayer(int zenrovioID, string userName, string password, string firstName, string lastName, string brand, string hash);
    }
}
