/*
 * Chooses the profile view model. With no device model it returns DeviceProfileViewModel or
 * Rx300DeviceProfileViewModel over the profile; with a model it returns the matching
 * NewProfileFromProfile type, built from both. A DeviceId below 500 selects the non-Rx300 type.
 */
using TeldaLio.Models;
using TeldaLio.ViewModels.Devices.Profile;
using TeldaLio.ViewModels.Devices.Profile.Rx300;

namespace TeldaLio.StaticElements
{
    public class DeviceSettingsFactory
    {
        public static BaseDeviceProfileViewModel GreateSettingsTabs(ProfileWrapper profileWraper, DeviceModel deviceModel)
        {
            if (deviceModel == null)
            {
                return profileWraper.DeviceId < 500 ? (BaseDeviceProfileViewModel)new DeviceProfileViewModel(profileWraper) : new Rx300DeviceProfileViewModel(profileWraper);
            }
            return profileWraper.DeviceId < 500 ? (BaseDeviceProfileViewModel)new NewProfileFromProfileViewModel(profileWraper, deviceModel) : new NewRx300ProfileFromProfileViewModel(profileWraper, deviceModel);
        }
    }
}
