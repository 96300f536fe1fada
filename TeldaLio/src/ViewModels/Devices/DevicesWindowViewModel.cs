/*
 * Builds the devices window view model. The constructor loads subnets, device groups and profiles
 * from App.Core, adds each one to the left menu, and wires the menu events to the navigator. A
 * menu click becomes a NavigateTo call for the matching page, and a menu deletion removes that
 * object's pages from navigation history. In the other direction, each Navigated event re-selects
 * the menu entry that matches the active history item, so the menu selection follows history
 * navigation as well as clicks.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using TeldaLio.Navigation;
using TeldaLio.Navigation.BreadCrumbs.ViewModels;
using TeldaLio.Utilites;
using static TeldaLio.Utilites.Enums;
using TeldaLio.Utilites.Interfaces;
using TeldaLio.ViewModels.Common;
using TeldaLio.Utilites.CustomEventArgs; 
using TeldaLio.ViewModels.Devices.LeftMenu;
using TeldaLio.Models;
using vSpaceConsoleCore;

namespace TeldaLio.ViewModels.Devices
{
    public class DevicesWindowViewModel : HistorySupportViewModel, IViewSupport
    {
        /// <summary>
        /// The view type is resolved by name at run time, and Type.GetType returns null if no
        /// loaded type has that name.
        /// </summary>
        public Type ViewType { get { return Type.GetType("TeldaLio.Views.Devices.DevicesWindowView"); } }

        // VIEW MODELS
        public LeftDevicesMenuViewModel LeftDevicesMenuViewModel { get; set; }
        public InfoToolTipViewModel InfoToolTipVm { get { return InfoToolTipViewModel.Instance; } }

        /// <summary>
        /// Clean View model 
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The child view model comes from the base class and is disposed only on an
                // explicit dispose and only if it implements IDisposable.
                if (_childViewModel is IDisposable) (_childViewModel as IDisposable).Dispose();
            }

            base.Dispose(true);
        }

        /// <summary>
        /// The subnet, group and profile cases cast NavigationObject to their model type to read
        /// its Id, so a mismatched object throws InvalidCastException; menu types not listed here
        /// are ignored.
        /// </summary>
        private void OnMenuNavigate(object sender, DeviceNavigationEventArgs e)
        {
            switch (e.MenuType)
            {
                case LeftDeviceMenuItemTypeAndUiState.AllDevices:
                    Navigator.NavigateTo(NavigationFactory.PageType.AllDevices);
                    break;
                case LeftDeviceMenuItemTypeAndUiState.Lan:
                    Navigator.NavigateTo(NavigationFactory.PageType.LanDevices);
                    break;
                case LeftDeviceMenuItemTypeAndUiState.Subnet:
                    Navigator.NavigateTo(NavigationFactory.PageType.Subnets, ((SubnetWrapper)e.NavigationObject).Id, true, e.NavigationObject);
                    break;
                case LeftDeviceMenuItemTypeAndUiState.DevicesGroup:
                    Navigator.NavigateTo(NavigationFactory.PageType.Groups, ((DeviceGroupModel)e.NavigationObject).Id, true, e.NavigationObject);
                    break;
                case LeftDeviceMenuItemTypeAndUiState.Profile:
                    // Unlike the subnet and group cases, the profile case passes false as the
                    // third NavigateTo argument.
                    Navigator.NavigateTo(NavigationFactory.PageType.Profile, ((ProfileWrapper)e.NavigationObject).Id, false, e.NavigationObject);
                    break;
            }
        }

        private void OnDeleteItem(object sender, DeviceNavigationEventArgs e)
        {
            // The menu type is mapped to a page type so that the history entries for that page
            // type and object id can be removed; NavigationObject must implement
            // IDeviceLeftMenuObject or the cast throws.
            var type = e.MenuType.ConvertDeviceMenuIdToPageType();
            var id = ((IDeviceLeftMenuObject)e.NavigationObject).Id;
            Navigator.DeleteFromHistory(type, id);
        }

        public override List<BreadCrumbsMenuItemViewModel> GetBreadCrumbs()
        {
            var list = new List<BreadCrumbsMenuItemViewModel>();

            // Home is a level-up link to the start page, and Devices is the current level pointing
            // at the all-devices page.
            list.Add(Navigator.CreateLevelUpBreadCrumbMenu("Home", NavigationFactory.PageType.StartPage, false));
            list.Add(Navigator.CreateBreadCrumbMenu("Devices", NavigationFactory.PageType.AllDevices, true));

            return list;
        }

        public DevicesWindowViewModel()
        {
            // View models 
            LeftDevicesMenuViewModel = new LeftDevicesMenuViewModel();
            
            // The shared App.DeviceSearchRanges list is passed to the core call and then
            // enumerated, so the subnet entries reflect what that list holds after the call.
            App.Core.DeviceSearchRanges(App.DeviceSearchRanges, false);
            foreach (Tuple<uint, DeviceSearchRange> subnet in App.DeviceSearchRanges)
            {
                var subnetModel = new SubnetWrapper(subnet.Item1, subnet.Item2);
                LeftDevicesMenuViewModel.AddMenuItem(LeftDeviceMenuItemTypeAndUiState.Subnet, subnetModel);
            }

            var groups = new List<Tuple<uint, string>>();
            App.Core.DeviceGroups(groups);
            foreach (Tuple<uint, string> group in groups)
            {
                var groupModel = new DeviceGroupModel(group.Item1, group.Item2);
                LeftDevicesMenuViewModel.AddMenuItem(LeftDeviceMenuItemTypeAndUiState.DevicesGroup, groupModel);
            }

            var profiles = new List<Tuple<uint,uint,string>>();
            App.Core.DeviceProfiles(profiles);
            // The list is cleared before the loop so that building another window does not leave
            // duplicates. Only the second tuple value is kept: a profile (5, 300, "X") adds a menu
            // entry and stores 300.
            App.AvailableProfileModels.Clear();
            foreach (Tuple<uint, uint, string> profile in profiles)
            {
                var profileModel = new ProfileWrapper(profile.Item1, profile.Item2, profile.Item3);
                LeftDevicesMenuViewModel.AddMenuItem(LeftDeviceMenuItemTypeAndUiState.Profile, profileModel);

                App.AvailableProfileModels.Add(profile.Item2);
            }

            LeftDevicesMenuViewModel.OnDeviceMenuNavigate += OnMenuNavigate;
            LeftDevicesMenuViewModel.OnDeleteItemEvent += OnDeleteItem;
            // The sender is cast to Navigator. When no history item is active nothing changes, and
            // a NewProfile page deselects the menu instead of mapping its page type to a menu id.
            Navigator.Navigated += (s, e) =>
                {
                    var navigator = (Navigator)s;

                    if (navigator.ActiveHistoryItem != null)
                    {
                        if (navigator.ActiveHistoryItem.PageType == NavigationFactory.PageType.NewProfile)
                        {
                            LeftDevicesMenuViewModel.Deselect();
                        }
                        else
                            LeftDevicesMenuViewModel.SelectMenuByIdAndType(navigator.ActiveHistoryItem.ObjectOrId, navigator.ActiveHistoryItem.PageType.ConvertPageTypeToDeviceMenuId());
                    }
                };
        }
    }
}
