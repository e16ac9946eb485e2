/*
 * Numbered device states, starting at 1, so the default zero value is no named state.
 */
namespace PortalServiceContract
{
    public enum DeviceStatus
    {
        Pending = 1,
        Active = 2,
        Inactive = 3,
        Rejected = 4
    }
}
