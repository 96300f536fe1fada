/*
 * Shows and manages the devices of one device group. The constructor points the shared button
 * panel at the group, subscribes to its edit and refresh events, and starts a load. LoadDevices
 * records the group as the app's current selection before asking the core for its devices.
 * RenameGroup changes the name through the group model, then refreshes the panel title and the
 * breadcrumbs, which read that name.
 */
using System.Collections.Generic;
using TeldaLio.Models;
using TeldaLio.Navigation;
using TeldaLio.Navigation.BreadCrumbs.ViewModels;
using TeldaLio.Views.Dialogs;

namespace TeldaLio.ViewModels.Devices
{
    /// <summary>
    /// Device list of one group. The header edit button renames the group; the group buttons add
    /// and remove devices and act on the whole group.
    /// </summary>
    public class GroupDevicesViewModel : BaseDevicesViewModel
    {
        private readonly DeviceGroupModel _group;

        public GroupDevicesViewModel(DeviceGroupModel group)
        {
            _group = group;
            DeviceButtonsPanelViewModel.DeviceGroup = group;
            DeviceButtonsPanelViewModel.TitleText = group.GroupName;
            DeviceButtonsPanelViewModel.EditButtonVisibility = System.Windows.Visibility.Visible;

            DeviceButtonsPanelViewModel.OnEditButtonClick += (s, e) => RenameGroup();
            DeviceButtonsPanelViewModel.OnRefreshAllDevices += (s, e) => RefreshNetworkDevices(null);
            DeviceButtonsPanelViewModel.OnRefreshSelectedDevices += (s, e) => RefreshSelectedDevices();

            LoadDevices();
        }

        protected override void LoadDevices()
        {
            // Clearing SelectedNetwork while setting SelectedDeviceGroup leaves the group as the
            // only current selection. The group id is passed to the core as a uint.
            App.SelectedNetwork = null;
            App.SelectedDeviceGroup = _group;
            App.Core.DevicesGroup((uint)_group.Id);
        }

        /// <summary>
        /// Lists the group anew, after devices were added to or removed from it.
        /// </summary>
        public void ReloadDevices()
        {
            // Devices is emptied first, so the new listing starts from no rows.
            Devices.Clear();
            LoadDevices();
        }

        private void RenameGroup()
        {
            // Names are limited to 20 characters of letters, digits, spaces, underscores, hash
            // signs and hyphens.
            var dialog = new AddEditDialogView(20, "Rename Group", _group.GroupName, "", "Enter Group Name", "Rename", "Cancel",
                new System.Text.RegularExpressions.Regex("^[a-zA-Z0-9 _#-]+$"));

            if (dialog.ShowDialog() == true)
            {
                var newName = dialog.Value.Trim();
                if (newName == _group.GroupName)
                    return;

                // "LAN" and "All Devices" are the titles of the two built-in device pages, and
                // they are refused before the model is asked. A false result from Rename gets the
                // same warning.
                if (newName == "LAN" || newName == "All Devices" || !_group.Rename(newName))
                {
                    WarningDialogView.ShowWarningDialog("Failed to rename the group. The name is reserved or already exists.", "");
                    return;
                }

                DeviceButtonsPanelViewModel.TitleText = _group.GroupName;
                Navigator.FireUpdateBreadCrumbs();
            }
        }

        public override List<BreadCrumbsMenuItemViewModel> GetBreadCrumbs()
        {
            var result = new List<BreadCrumbsMenuItemViewModel>();
            result.Add(Navigator.CreateLevelUpBreadCrumbMenu(_group.GroupName, NavigationFactory.PageType.Groups, _group.Id, true, new object[] { _group }));
            return result;
        }
    }
}
