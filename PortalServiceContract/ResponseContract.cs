/*
 * Base response shape with a success flag and description text, inherited by FileInfoResponse and
 * GameServerResponse.
 */
namespace PortalServiceContract
{
    public class ResponseContract
    {
        public bool Success { get; set; }
        public string Description { get; set; }
    }
}
