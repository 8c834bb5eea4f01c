/*
 * Read-only player profile: numeric ID, user name, password, first and last name, brand and hash.
 */
namespace HearCoachLogic
{
    public interface IPlayer
    {
        int ZenrovioID { get; }
        string UserName { get; }
        string Password { get; }
        string FirstName { get; }
        string LastName { get; }
        string Brand { get; }
        string Hash { get;}
    }
}
