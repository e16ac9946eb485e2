/*
 * Response reporting whether a device was found, with that device, one game server and a list of
 * game servers, on top of the inherited success flag and description.
 */
using System.Collections.Generic;

namespace PortalServiceContract
{
    public class GameServerResponse : ResponseContract
    {
        public bool DeviceFound { get; set; }
        public StadiumDevice StadiumDevice { get; set; }
        public GameServer GameServer { get; set; }
        public List<GameServer> GameServers { get; set; }
    }
}
