/*
 * Request carrying a security token and a device token, plus a boolean test-mode flag.
 */
namespace PortalServiceContract
{
    public class GameServerRequest
    {
        public string SecurityToken { get; set; }
        public string DeviceToken { get; set; }
        public bool TestMode { get; set; }
    }
}
