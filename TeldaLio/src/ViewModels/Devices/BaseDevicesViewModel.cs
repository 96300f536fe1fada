using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using TeldaLio.Models;
using TeldaLio.Navigation;
using TeldaLio.Navigation.BreadCrumbs.ViewModels;
using TeldaLio.Utilites;
using TeldaLio.Utilites.CustomCollections;
using TeldaLio.Utilites.Interfaces;
using TeldaLio.ViewModels.Common;
using TeldaLio.Views.Dialogs;
using vSpaceConsoleCore;

namespace TeldaLio.ViewModels.Devices
{
    /// <summary>
    /// Base of the device list pages (all, LAN, subnet, group), shown by CommonDevicesView. The
    /// core reports devices one by one through the callback registered here; a report for a
    /// listed device replaces its row.
    /// </summary>
    public class BaseDevicesViewModel : HistorySupportViewModel, IViewSupport, IColumnsDefinitions
    {
        private static readonly Columns DeviceColumns = new Columns(GridType.DEVICES_GRID);

        private readonly Dispatcher _uiDispatcher;

        public Type ViewType { get { return Type.GetType("TeldaLio.Views.Devices.CommonDevicesView"); } }

        public DeviceButtonsPanelViewModel DeviceButtonsPanelViewModel { get; }

        public DeviceHierarchyCollection Devices { get; } = new DeviceHierarchyCollection();

        private IList _selectedItemsList = new List<object>();
        public IList SelectedItemsList
        {
            get { return _selectedItemsList; }
            set
            {
                _selectedItemsList = value;
                OnPropertyChanged("SelectedItemsList");
            }
        }

        private DeviceViewModel _itemToScrollAfterLoad;
        /// <summary>
        /// Row selected and scrolled to once the grid is loaded.
        /// </summary>
        public DeviceViewModel ItemToScrollAfterLoad
        {
            get { return _itemToScrollAfterLoad; }
            set
            {
                _itemToScrollAfterLoad = value;
                OnPropertyChanged("ItemToScrollAfterLoad");
            }
        }

        /// <summary>
        /// Selected head rows; a selected monitor row stands for its head device.
        /// </summary>
        public List<DeviceViewModel> SelectedDevices
        {
            get
            {
                return SelectedItemsList.OfType<DeviceViewModel>()
                    .Select(x => x.IsHead ? x : (DeviceViewModel)x.Parent)
                    .Distinct().ToList();
            }
        }

        protected BaseDevicesViewModel()
        {
            _uiDispatcher = Dispatcher.CurrentDispatcher;
            DeviceButtonsPanelViewModel = new DeviceButtonsPanelViewModel(this);
            App.Core.DevicesCallback(OnDeviceReport);
        }

        private void OnDeviceReport(DeviceInformation info)
        {
            _uiDispatcher.Invoke(() =>
            {
                var listed = Devices.FirstOrDefault(x => x.IsHead && x.SerialNo == info.serial_number_);
                if (listed != null)
                    Devices.Remove(listed);
                var added = Devices.Add(info);
                OnDeviceAdded(added);
            });
        }

        /// <summary>
        /// Called for every row the core reports, after it is listed.
        /// </summary>
        protected virtual void OnDeviceAdded(DeviceViewModel device)
        {
        }

        /// <summary>
        /// Asks the core to report this page's devices.
        /// </summary>
        protected virtual void LoadDevices()
        {
        }

        /// <summary>
        /// Rescans the given subnet, or every range and the LAN for null, then lists this page's
        /// devices again.
        /// </summary>
        public void RefreshNetworkDevices(SubnetWrapper subnet)
        {
            InfoToolTipViewModel.SetFirstLineText("Searching for devices");
            InfoToolTipViewModel.SetSecondLineText(subnet != null ? subnet.SubnetName : "LAN and all subnets");
            InfoToolTipViewModel.SetPercent(0);
            Devices.Clear();
            if (subnet != null)
            {
                App.Core.DevicesSearchNetwork((uint)subnet.Id);
                App.SelectedDeviceGroup = null;
                App.SelectedNetwork = subnet;
                App.Core.DevicesNetwork((uint)subnet.Id);
            }
            else
            {
                App.Core.DevicesSearch();
                LoadDevices();
            }
            InfoToolTipViewModel.SetPercent(100);
        }

        /// <summary>
        /// Every device the core knows, for choosing from; the page's own list is untouched.
        /// </summary>
        public List<DeviceInformation> GetAllDevices()
        {
            var all = new List<DeviceInformation>();
            App.Core.DevicesCallback(all.Add);
            App.Core.DevicesAll();
            App.Core.DevicesCallback(OnDeviceReport);
            return all;
        }

        /// <summary>
        /// Probes the selected devices; the core reports each one again.
        /// </summary>
        public void RefreshSelectedDevices()
        {
            foreach (var device in SelectedDevices)
                App.Core.DeviceProbe(device.IpAddress);
        }

        public void DeviceDoubleClick()
        {
            var device = SelectedDevices.FirstOrDefault();
            if (device != null)
                OpenDeviceSettings(device);
        }

        /// <summary>
        /// Reads the device's live configuration and opens it on the NewProfile page.
        /// </summary>
        public void OpenDeviceSettings(DeviceViewModel device)
        {
            OperationResult result;
            ProfileWrapper deviceProfile = ReadDeviceProfile(device, out result);
            if (deviceProfile == null)
            {
                WarningDialogView.ShowWarningDialog("Failed to get device settings.\nReason: " + Utils.OperationResultCodeToString(result), "");
                return;
            }

            Navigator.ParentNavigator.NavigateTo(NavigationFactory.PageType.NewProfile, deviceProfile, false, deviceProfile);
        }

        /// <summary>
        /// The device's live configuration as a profile, or null when it cannot be read.
        /// </summary>
        public static ProfileWrapper ReadDeviceProfile(DeviceViewModel device, out OperationResult result)
        {
            if (device.DeviceId >= 500)
            {
                var cfg = new DeviceConfigurationRx();
                result = App.Core.DeviceConfigurationGet(device.SerialNo, cfg);
                return result == OperationResult.SUCCESS ? new ProfileWrapper(device, cfg) : null;
            }
            else
            {
                var cfg = new DeviceConfiguration();
                result = App.Core.DeviceConfigurationGet(device.SerialNo, cfg);
                return result == OperationResult.SUCCESS ? new ProfileWrapper(device, cfg) : null;
            }
        }

        #region columns

        public Dictionary<string, TableHeaderDescription> ColumnHeaders => DeviceColumns.GetHeaders();

        public void ResetHeaderPositions() { }

        public void OnResizeColumns(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
                Columns.RecalculateWidth(sender, ColumnHeaders);
        }

        public void OnReorderColumns(object sender, DataGridColumnEventArgs e)
        {
            Columns.RecalculatePosition(e, ColumnHeaders);
        }

        #endregion

        public override void Deactivate()
        {
            if (!Deactivated)
            {
                App.Core.DevicesCallback(null);
                base.Deactivate();
            }
        }

        /// <summary>
        /// Registers again and asks for the page's devices, since reports were missed while the
        /// page was hidden; listed rows are replaced as they are reported.
        /// </summary>
        public override void Activate()
        {
            if (Deactivated)
            {
                App.Core.DevicesCallback(OnDeviceReport);
                base.Activate();
                LoadDevices();
            }
        }

        /// <summary>
        /// A hidden page has already unregistered; it must not unregister the shown page.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!Deactivated)
                App.Core.DevicesCallback(null);
            base.Dispose(disposing);
        }
    }
}
