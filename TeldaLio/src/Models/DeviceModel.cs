namespace TeldaLio.Models
{
    /// <summary>
    /// Read-only facts of the device whose live settings a ProfileWrapper holds, shown on the
    /// settings pages.
    /// </summary>
    public class DeviceModel
    {
        public string SerialNumber { get; }
        public string MacAddress { get; }
        public string IpAddressStr { get; }
        public string FirmwareVersion { get; }
        public uint SupportedConfigurationVersion { get; }

        public DeviceModel(ProfileWrapper deviceProfile)
        {
            var device = deviceProfile.DeviceViewModel;
            SerialNumber = device.SerialNumber;
            MacAddress = device.MAC;
            IpAddressStr = device.IPAddress;
            FirmwareVersion = device.Version;
            SupportedConfigurationVersion = deviceProfile.CfgRx?.cfg_ver_ ?? 0;
        }
    }
}
