/*
 * Request that pairs a security token with a single StadiumDevice payload.
 */
namespace PortalServiceContract
{
    public class StadiumDeviceRequest
    {
        public string SecurityToken { get; set; }
        public StadiumDevice StadiumDevice { get; set; }
    }
}
