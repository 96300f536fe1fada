/*
 * Shows the devices of one subnet and lets the user edit the subnet through a dialog that changes
 * the wrapper directly. After editing, the view model either navigates to the subnet page again,
 * when the address range changed, or just updates the title and breadcrumbs. The wrapper's
 * IsNeedRefresh flag connects an edit to the constructor, which scans the network when the flag is
 * set and loads the stored devices otherwise. LoadDevices records the subnet in App's shared
 * selection before asking the core for its devices.
 */
using System.Collections.Generic;
using TeldaLio.Models;
using TeldaLio.Navigation;
using TeldaLio.Navigation.BreadCrumbs.ViewModels;
using TeldaLio.Utilites;
using TeldaLio.Views.Dialogs;

namespace TeldaLio.ViewModels.Devices
{
    public class SubnetDevicesViewModel : BaseDevicesViewModel
    {
        private SubnetWrapper _subnetWrapper;

        #region Header Button Event Handlers

        /// <summary>
        /// The dialog edits the wrapper in place, so the old values are kept here to restore them
        /// on cancel and to compare against after OK.
        /// </summary>
        private void EditSubnet()
        {
            string previosSubnetName = _subnetWrapper.SubnetName;
            uint previosFirstIpAddress = _subnetWrapper.FirstIpAddress;
            uint previosLastIpAddress = _subnetWrapper.LastIpAddress;
            uint previosNetmask = _subnetWrapper.Netmask;

            AddSubnetDialogView dialog = new AddSubnetDialogView(_subnetWrapper);

            if (dialog.ShowDialog() == true)
            {
                uint currentFirstIpAddress = IpAddressHelper.UintToCompareState(_subnetWrapper.FirstIpAddress);
                uint currentLastIpAddress = IpAddressHelper.UintToCompareState(_subnetWrapper.LastIpAddress);
                // A refresh is needed only when the range widens. For example, going from 10..20
                // to 5..20 in compare-state values sets the flag, but narrowing to 12..18 clears
                // it.
                _subnetWrapper.IsNeedRefresh = currentFirstIpAddress < IpAddressHelper.UintToCompareState(previosFirstIpAddress) || currentLastIpAddress > IpAddressHelper.UintToCompareState(previosLastIpAddress);

                // A change to the netmask or the name alone takes the else branch.
                if (previosFirstIpAddress != _subnetWrapper.FirstIpAddress || previosLastIpAddress != _subnetWrapper.LastIpAddress)
                {
                    // The previous name is passed so the existing stored range can be found; the
                    // returned Id replaces the wrapper's Id.
                    _subnetWrapper.Id = _subnetWrapper.SaveDeviceSearchRange(previosSubnetName);
                    // Forces a fresh navigation, so the IsNeedRefresh value computed above is what
                    // decides between scanning and loading.
                    Navigator.ParentNavigator.ForceNavigateTo(NavigationFactory.PageType.Subnets, _subnetWrapper.Id, true, new object[] { _subnetWrapper });
                }
                else
                {
                    _subnetWrapper.Id = _subnetWrapper.SaveDeviceSearchRange(previosSubnetName);
                    this.DeviceButtonsPanelViewModel.TitleText = _subnetWrapper.SubnetName;
                    Navigator.FireUpdateBreadCrumbs();
                }
            }
            else
            {
                _subnetWrapper.SubnetName = previosSubnetName;
                _subnetWrapper.FirstIpAddress = previosFirstIpAddress;
                _subnetWrapper.LastIpAddress = previosLastIpAddress;
                _subnetWrapper.Netmask = previosNetmask;
            }
        }

        #endregion

        public override List<BreadCrumbsMenuItemViewModel> GetBreadCrumbs()
        {
            var result = new List<BreadCrumbsMenuItemViewModel>();

            result.Add(Navigator.CreateLevelUpBreadCrumbMenu(_subnetWrapper.SubnetName, NavigationFactory.PageType.Subnets, _subnetWrapper.Id, true, new object[] { _subnetWrapper }));

            return result;
        }



        public SubnetDevicesViewModel(SubnetWrapper subnetWrapper)
        {
            _subnetWrapper = subnetWrapper;
            this.DeviceButtonsPanelViewModel.TitleText = subnetWrapper.SubnetName;

            this.DeviceButtonsPanelViewModel.EditButtonVisibility = System.Windows.Visibility.Visible;

            this.DeviceButtonsPanelViewModel.OnEditButtonClick += (s, e) => EditSubnet();

            this.DeviceButtonsPanelViewModel.OnRefreshAllDevices += (s, e) => RefreshNetworkDevices(_subnetWrapper);
            this.DeviceButtonsPanelViewModel.OnRefreshSelectedDevices += (s, e) => RefreshSelectedDevices();

            // The flag is cleared after one scan, so navigating here again loads the stored
            // devices instead.
            if (subnetWrapper.IsNeedRefresh)
            {
                RefreshNetworkDevices(_subnetWrapper);
                subnetWrapper.IsNeedRefresh = false;
            }
            else
            {
                LoadDevices();
            }
        }

        protected override void LoadDevices()
        {
            // Clears any selected device group so that only this subnet is the current selection.
            App.SelectedDeviceGroup = null;
            App.SelectedNetwork = _subnetWrapper;
            // The Id is cast to uint, so a negative Id wraps around to a large value.
            App.Core.DevicesNetwork((uint)_subnetWrapper.Id);
        }
    }
}
