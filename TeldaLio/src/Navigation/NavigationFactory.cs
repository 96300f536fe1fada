/*
 * Builds a new view model for a page type from the parameters Navigator passes in. Navigator calls
 * CreatePage only when a history entry has no page yet, then sets the returned page's
 * Navigator.ParentNavigator to itself. Unknown and unlisted types return null. The key argument
 * objectOrId does not pick the page.
 */
using TeldaLio.Models;
using TeldaLio.StaticElements;
using TeldaLio.ViewModels;
using TeldaLio.ViewModels.Devices;
using TeldaLio.ViewModels.Servers;
using TeldaLio.ViewModels.Servers.Extentions;
using TeldaLio.ViewModels.Servers.Settings;
using vSpaceConsoleCore;
using static TeldaLio.Utilites.Enums;

namespace TeldaLio.Navigation
{
    /// <summary>
    /// Creates the view model of a page from its type and the parameters passed to
    /// Navigator.NavigateTo.
    /// </summary>
    public static class NavigationFactory
    {
        public enum PageType
        {
            Unknown,
            StartPage,
            ServersList,
            Server,
            ServerDashboard,
            ServerSessions,
            ServerExtentions,
            ServerSettings,
            DevicesWindow,
            AllDevices,
            LanDevices,
            Subnets,
            Groups,
            Profile,
            NewProfile
        }

        public static IHistoryObject CreatePage(PageType pageType, object objectOrId, object[] parameters)
        {
            // Navigator substitutes an empty array for null parameters. Cases that read
            // parameters[0] therefore throw IndexOutOfRangeException when it is missing, and
            // InvalidCastException when it has another type.
            switch (pageType)
            {
                case PageType.StartPage:
                    return new StartWindowViewModel();
                case PageType.ServersList:
                    return new ServerListViewModel();
                case PageType.Server:
                    return new ServerWindowViewModel((ServerInformation)parameters[0]);
                case PageType.ServerDashboard:
                    return new ServerDashboardViewModel((ServerInformation)parameters[0]);
                case PageType.ServerSessions:
                    // The optional second parameter is a session id and defaults to -1. For
                    // example, FindSelectedItemSession passes { server, session.SessionId }.
                    return new ServerSessionsListViewModel((ServerInformation)parameters[0], parameters.Length > 1 ? (int)parameters[1] : -1);
                case PageType.ServerExtentions:
                    return new ServerExtensionViewModel((ServerInformation)parameters[0]);
                case PageType.ServerSettings:
                    // The settings views read the page's view model from App.SelectedServerSettings.
                    return App.SelectedServerSettings = new ServerSettingsViewModel((ServerInformation)parameters[0]);
                case PageType.DevicesWindow:
                    // Like the settings case, the new view model is also stored in an App
                    // property, so App.DevicesMainWindow refers to the most recently created
                    // devices window.
                    return App.DevicesMainWindow = new DevicesWindowViewModel();
                case PageType.AllDevices:
                    // From a session page: (device ip, session name) of the device to select.
                    return new DevicesViewModel(DevicesViewType.All,
                        parameters.Length > 0 ? (string)parameters[0] : null,
                        parameters.Length > 1 ? (string)parameters[1] : null);
                case PageType.LanDevices:
                    // The LAN list takes no parameters, unlike the All case, which can preselect a
                    // device.
                    return new DevicesViewModel(DevicesViewType.Lan);
                case PageType.Subnets:
                    return new SubnetDevicesViewModel((SubnetWrapper)parameters[0]);
                case PageType.Groups:
                    return new GroupDevicesViewModel((DeviceGroupModel)parameters[0]);
                case PageType.Profile:
                    // A saved profile gets its tabs with a null device model; the NewProfile case
                    // below passes a DeviceModel built from the wrapper instead.
                    return DeviceSettingsFactory.GreateSettingsTabs((ProfileWrapper)parameters[0], null);
                case PageType.NewProfile:
                    // A device's live settings: the device facts come from the wrapper's device.
                    var deviceProfile = (ProfileWrapper)parameters[0];
                    return DeviceSettingsFactory.GreateSettingsTabs(deviceProfile, new DeviceModel(deviceProfile));
                default:
                    return null;
            }
        }
    }
}
