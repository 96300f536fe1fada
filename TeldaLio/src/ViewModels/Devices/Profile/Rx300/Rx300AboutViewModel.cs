/*
 * Read-only About tab for an Rx300 device. The constructor copies the model name from the profile
 * wrapper, and the serial number, firmware version, supported configuration version, IP address
 * and MAC address from the device model. The Apply button is hidden. The values are snapshots
 * taken once at construction and are not refreshed afterwards.
 */
using System.Windows;
using TeldaLio.Models;

namespace TeldaLio.ViewModels.Devices.Profile.Rx300
{
    public class Rx300AboutViewModel : ProfileOptionTab
    {
        public string DeviceModel { get; set; }
        public string SerialNumber { get; set; }
        public string FirmwareVersion { get; set; }
        public uint SupportedConfigurationVersion { get; set; }
        public string EthernerIpAddress { get; set; }
        public string EthernerMacAddress { get; set; }

        public Rx300AboutViewModel(ProfileWrapper profileWrapper, DeviceModel deviceModel)
        {
            TabCaption = "About";
            ApplyButtonVisibility = Visibility.Collapsed;

            DeviceModel = profileWrapper.ModelName;
            SerialNumber = deviceModel.SerialNumber.ToString();
            FirmwareVersion = deviceModel.FirmwareVersion;
            SupportedConfigurationVersion = deviceModel.SupportedConfigurationVersion;
            EthernerIpAddress = deviceModel.IpAddressStr;
            EthernerMacAddress = deviceModel.MacAddress;
        }
    }
}
