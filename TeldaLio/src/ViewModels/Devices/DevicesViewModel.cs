using System.Collections.Generic;
using TeldaLio.Navigation;
using TeldaLio.Navigation.BreadCrumbs.ViewModels;
using static TeldaLio.Utilites.Enums;

namespace TeldaLio.ViewModels.Devices
{
    /// <summary>
    /// All Devices or LAN page. All Devices may be opened to find one device, by its IP address
    /// and the name of its session (from the server sessions page).
    /// </summary>
    public class DevicesViewModel : BaseDevicesViewModel
    {
        private readonly DevicesViewType _viewType;
        private readonly string _findIpAddress;
        private readonly string _findSessionName;

        public DevicesViewModel(DevicesViewType viewType, string findIpAddress = null, string findSessionName = null)
        {
            _viewType = viewType;
            _findIpAddress = findIpAddress;
            _findSessionName = findSessionName;

            DeviceButtonsPanelViewModel.TitleText = viewType == DevicesViewType.All ? "All Devices" : "LAN";
            DeviceButtonsPanelViewModel.OnRefreshAllDevices += (s, e) => RefreshNetworkDevices(null);
            DeviceButtonsPanelViewModel.OnRefreshSelectedDevices += (s, e) => RefreshSelectedDevices();

            LoadDevices();
        }

        protected override void LoadDevices()
        {
            App.SelectedDeviceGroup = null;
            App.SelectedNetwork = null;
            if (_viewType == DevicesViewType.All)
                App.Core.DevicesAll();
            else
                App.Core.DevicesLan();
        }

        protected override void OnDeviceAdded(DeviceViewModel device)
        {
            if (_findIpAddress != null && ItemToScrollAfterLoad == null && device.IPAddress == _findIpAddress)
            {
                // A multi-station device is found on the monitor row that holds the session.
                var row = device.Children.Count == 0 ? device : (DeviceViewModel)device.Children.Find(x => ((DeviceViewModel)x).Session == _findSessionName);
                ItemToScrollAfterLoad = row ?? device;
            }
        }

        public override List<BreadCrumbsMenuItemViewModel> GetBreadCrumbs()
        {
            var result = new List<BreadCrumbsMenuItemViewModel>();
            if (_viewType == DevicesViewType.Lan)
                result.Add(Navigator.CreateLevelUpBreadCrumbMenu("LAN", NavigationFactory.PageType.LanDevices, false));
            return result;
        }
    }
}
