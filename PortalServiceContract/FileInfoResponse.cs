/*
 * A response contract that adds a single string Data payload to the inherited success flag and
 * description.
 */
namespace PortalServiceContract
{
    public class FileInfoResponse : ResponseContract
    {
        public string Data { get; set; }
    }
}
