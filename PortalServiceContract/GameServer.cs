/*
 * A Game with a server ID and host added, so it keeps Game's fields and ToString label.
 */
namespace PortalServiceContract
{
    public class GameServer : Game
    {
        public int GameServerID { get; set; }
        public string Host { get; set; }
    }
}
