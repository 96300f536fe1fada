/*
 * Runs the button bar above a device list page. It reads the owner page's selection and rows and
 * calls App.Core for each device action. Edit and refresh are only raised as events for the page
 * to handle. Setting DeviceGroup puts the bar into group mode: the membership buttons become
 * visible, and reboot, shutdown and firmware actions go through a group dialog over every listed
 * row. Before those dialogs open, the group is written to App.SelectedDeviceGroup.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using TeldaLio.Models;
using TeldaLio.Navigation;
using TeldaLio.Utilites.CustomCollections;
using TeldaLio.ViewModels.Dialogs;
using TeldaLio.ViewModels.Servers;
using TeldaLio.Views.Dialogs;
using vSpaceConsoleCore;

namespace TeldaLio.ViewModels.Devices
{
    /// <summary>
    /// Title and buttons above a device list. Edit and refresh are raised for the page to handle;
    /// the device actions work on the selected rows, or on the whole group on a group page.
    /// </summary>
    public class DeviceButtonsPanelViewModel : SimpleBaseViewModel
    {
        /// <summary>
        /// Source of the selection and the rows. Its SelectedDevices maps a selected monitor row to
        /// its head device and drops duplicates.
        /// </summary>
        private readonly BaseDevicesViewModel _owner;

        public event EventHandler OnEditButtonClick;
        public event EventHandler OnRefreshAllDevices;
        public event EventHandler OnRefreshSelectedDevices;

        public DeviceButtonsPanelViewModel(BaseDevicesViewModel owner)
        {
            _owner = owner;
        }

        private string _titleText;
        public string TitleText
        {
            get { return _titleText; }
            set
            {
                _titleText = value;
                OnPropertyChanged("TitleText");
            }
        }

        private Visibility _editButtonVisibility = Visibility.Collapsed;
        public Visibility EditButtonVisibility
        {
            get { return _editButtonVisibility; }
            set
            {
                _editButtonVisibility = value;
                OnPropertyChanged("EditButtonVisibility");
            }
        }

        private DeviceGroupModel _deviceGroup;
        /// <summary>
        /// The group shown by the page; null on the other device pages.
        /// </summary>
        public DeviceGroupModel DeviceGroup
        {
            get { return _deviceGroup; }
            set
            {
                _deviceGroup = value;
                // The change is raised only for GroupButtonsVisibility, which is computed from
                // this field; no change notification names DeviceGroup itself.
                OnPropertyChanged("GroupButtonsVisibility");
            }
        }

        public Visibility GroupButtonsVisibility => DeviceGroup != null ? Visibility.Visible : Visibility.Collapsed;

        #region header and refresh

        /// <summary>
        /// The bar does no editing itself; without a subscriber the click does nothing.
        /// </summary>
        public void EditButtonClick()
        {
            OnEditButtonClick?.Invoke(this, EventArgs.Empty);
        }

        public void RefreshAllDevices()
        {
            OnRefreshAllDevices?.Invoke(this, EventArgs.Empty);
        }

        public void RefreshDevice()
        {
            OnRefreshSelectedDevices?.Invoke(this, EventArgs.Empty);
        }

        #endregion

        /// <summary>
        /// On an empty selection it shows the warning and still returns the empty list, so each
        /// caller must check Count before acting.
        /// </summary>
        private List<DeviceViewModel> GetSelectedDevices()
        {
            var selected = _owner.SelectedDevices;
            if (selected.Count == 0)
                WarningDialogView.ShowWarningDialog("Please, select device(s).", "");
            return selected;
        }

        #region group membership

        /// <summary>
        /// Offers every device not yet in the group; the dialog adds the checked ones.
        /// </summary>
        public void AddToGroup()
        {
            var candidates = new DeviceHierarchyCollection();
            // GetAllDevices briefly points the core callback at a collecting list and then
            // restores the page's callback. Devices already listed on this page are excluded by
            // serial number.
            foreach (var info in _owner.GetAllDevices())
            {
                if (!_owner.Devices.Any(x => x.SerialNo == info.serial_number_))
                    candidates.Add(info);
            }

            // The cast below requires the owner to be a GroupDevicesViewModel, so this is only
            // usable in group mode. A confirmed dialog reloads the group's rows.
            App.SelectedDeviceGroup = DeviceGroup;
            if (new CheckBoxListDialogView(candidates).ShowDialog() == true)
                ((GroupDevicesViewModel)_owner).ReloadDevices();
        }

        public void RemoveFromGroup()
        {
            var selected = GetSelectedDevices();
            // Count is tested first, so no confirmation appears for an empty selection. The
            // message reads DeviceGroup, so group mode is required here too.
            if (selected.Count == 0 || !WarningDialogView.ShowConfirmationDialog($"Remove {selected.Count} device(s) from group {DeviceGroup.GroupName}?"))
                return;

            foreach (var device in selected)
            {
                // Each device is removed from the core group and then dropped from the page's rows
                // at once, without waiting for a device report.
                App.Core.DeviceGroupDeviceRemove((uint)DeviceGroup.Id, device.SerialNo);
                _owner.Devices.Remove(device);
            }
        }

        #endregion

        #region device actions

        public void GetDeviceSettings()
        {
            // Only the first selected device is opened; any further selection is ignored.
            var device = GetSelectedDevices().FirstOrDefault();
            if (device != null)
                _owner.OpenDeviceSettings(device);
        }

        /// <summary>
        /// Opens the server sessions page with the session of the selected row preselected.
        /// </summary>
        public void FindSelectedItemSession()
        {
            // Reads the raw selection rather than SelectedDevices, so a selected monitor row is
            // matched by its own Session value rather than its head's.
            var row = _owner.SelectedItemsList.OfType<DeviceViewModel>().FirstOrDefault();
            if (row == null)
            {
                WarningDialogView.ShowWarningDialog("Please, select device(s).", "");
                return;
            }

            var servers = new List<ServerInformation>();
            App.Core.ManagerServers(servers);
            // A row with no session skips the server lookup. A server matches on IP address or on
            // computer name, and the first match wins.
            var server = string.IsNullOrEmpty(row.Session) ? null
                : servers.FirstOrDefault(x => x.ip_address_ == row.ServerIPAddress || x.computer_name_ == row.ComputerName);

            SessionViewModel session = null;
            if (server != null)
            {
                var sessions = new List<SessionData>();
                App.Core.ServerSessions(server.id_, sessions);
                // A session matches only when both its device serial number and its name equal the
                // row's.
                session = sessions.Select(x => new SessionViewModel(x))
                    .FirstOrDefault(x => x.Session.serial_number_ == row.SerialNo && x.SessionName == row.Session);
            }

            if (session == null)
            {
                WarningDialogView.ShowWarningDialog("Cannot find session associated with selected device.", "");
                return;
            }

            // The first ParentNavigator holds this device page and the second is one level higher,
            // where the Server page opens. NavigateTo returns null when its condition rejects the
            // key, hence the ?. before opening ServerSessions with the session id as the second
            // parameter.
            var serverPage = _owner.Navigator.ParentNavigator.ParentNavigator.NavigateTo(NavigationFactory.PageType.Server, server, false, new object[] { server });
            serverPage?.Navigator.NavigateTo(NavigationFactory.PageType.ServerSessions, null, false, new object[] { server, session.SessionId });
        }

        public void RebootDevices()
        {
            DeviceAction(DeviceGroupActionDialogViewModel.ActionRebootDevice);
        }

        public void ShutdownDevices()
        {
            DeviceAction(DeviceGroupActionDialogViewModel.ActionShutdownDevice);
        }

        /// <summary>
        /// A group gets the action dialog (now, schedule or cancel schedule); selected devices are
        /// confirmed and acted on at once.
        /// </summary>
        private void DeviceAction(int action)
        {
            if (DeviceGroup != null)
            {
                App.SelectedDeviceGroup = DeviceGroup;
                // In group mode the dialog gets every listed row of the group page, whatever is
                // selected.
                new DeviceGroupActionDialogView(_owner.Devices, action).ShowDialog();
                return;
            }

            var selected = GetSelectedDevices();
            if (selected.Count > 0)
                new DeviceGroupActionDialogViewModel(selected, action).OnActionNow(null, null);
        }

        public void ApplyProfile()
        {
            var selected = _owner.SelectedDevices;
            // With nothing selected, the profile goes to every listed row and no selection warning
            // is shown.
            ProgressDialogViewModel.ApplyProfile(selected.Count > 0 ? selected : _owner.Devices.ToList());
        }

        /// <summary>
        /// Selected devices are updated from the FTP server given in the dialog.
        /// </summary>
        public void UpdateFirmware()
        {
            if (DeviceGroup != null)
            {
                DeviceAction(DeviceGroupActionDialogViewModel.ActionUpdateFirmware);
                return;
            }

            var selected = GetSelectedDevices();
            if (selected.Count == 0)
                return;

            var dialog = new UpdateFirmwareDialogView(string.Empty, string.Empty);
            if (dialog.ShowDialog() != true)
                return;

            var vm = dialog.UpdateFirmwareDialogViewModel;
            int count = 0;
            // Offline rows are skipped, and count includes only calls that return
            // OperationResult.NONE. For example, with 3 selected and 1 offline, the message says 2
            // at most.
            foreach (var device in selected.Where(x => x.IsOnline))
            {
                if (App.Core.DeviceFirmwareUpdate(device.SerialNo, vm.Url, vm.UserLogin, vm.Password) == OperationResult.NONE)
                    count++;
            }
            WarningDialogView.ShowWarningDialog(string.Format("Firmware update request pushed to {0} device(s).", count), "vSpace Console");
        }

        /// <summary>
        /// Deletes the selected devices from the console's device list.
        /// </summary>
        public void RemoveDevices()
        {
            var selected = GetSelectedDevices();
            if (selected.Count == 0 || !WarningDialogView.ShowConfirmationDialog($"Delete {selected.Count} device(s) from the list?"))
                return;

            foreach (var device in selected)
            {
                App.Core.DeviceDelete(device.SerialNo);
                _owner.Devices.Remove(device);
            }
        }

        /// <summary>
        /// Writes the listed rows to a CSV file, with the grid's visible columns in their order.
        /// </summary>
        public void ExportList()
        {
            // The page title becomes the suggested file name.
            var dialog = new Microsoft.Win32.SaveFileDialog { FileName = TitleText, DefaultExt = ".csv", Filter = "CSV files (*.csv)|*.csv" };
            if (dialog.ShowDialog() != true)
                return;

            // Columns without a BindingName have no property to read and are left out; Position
            // sets the order of the remaining columns.
            var columns = _owner.ColumnHeaders.Values.Where(x => x.IsVisible && x.BindingName != null).OrderBy(x => x.Position).ToList();
            var lines = new List<string> { string.Join(",", columns.Select(x => CsvField(x.Name))) };
            foreach (var device in _owner.Devices)
                lines.Add(string.Join(",", columns.Select(x => CsvField(Convert.ToString(typeof(DeviceViewModel).GetProperty(x.BindingName)?.GetValue(device))))));

            // Only the write is guarded; an I/O or access failure is shown in a dialog instead of
            // propagating.
            try
            {
                File.WriteAllLines(dialog.FileName, lines);
            }
            catch (Exception exception)
            {
                WarningDialogView.ShowWarningDialog("Failed to export device list.\n" + exception.Message, "");
            }
        }

        private static string CsvField(string value)
        {
            // Every field is quoted and inner quotes are doubled, so He said "hi" becomes "He said
            // ""hi""", and null becomes "".
            return "\"" + (value ?? string.Empty).Replace("\"", "\"\"") + "\"";
        }

        #endregion
    }
}
