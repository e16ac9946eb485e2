namespace PortalServiceContract
{
    /// <summary>
    /// The device that a StadiumDeviceRequest registers; DeviceToken identifies it.
    /// </summary>
    public class StadiumDevice
    {
        public string DeviceToken { get; set; }
        public AppFunction AppFunction { get; set; }
        public DeviceStatus DeviceStatus { get; set; }
    }
}
