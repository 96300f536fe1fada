namespace TeldaLio.ViewModels.Servers.Settings
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using TeldaLio.ViewModels.Dialogs;
    using TeldaLio.Views.Dialogs;
    using vSpaceConsoleCore;

    /// <summary>
    /// One printer mapping: the printer name a device reports and the server driver used for it.
    /// </summary>
    public class PrinterDriverMappingViewModel : SimpleBaseViewModel
    {
        private string _driverName;

        public string PrinterName { get; set; }

        public string DriverName
        {
            get { return _driverName; }
            set { _driverName = value; OnPropertyChanged("DriverName"); }
        }

        public PrinterDriverMappingState State { get; set; }
    }

    /// <summary>
    /// Peripheral devices tab: the printer driver mappings of the server. Adds and deletes are
    /// kept locally, marked by their PrinterDriverMappingState, and sent on apply.
    /// </summary>
    public class PeripheralDevicesViewModel : BaseServerSettingsViewModel
    {
        private readonly string _server_id;
        private readonly List<PrinterDriverMappingViewModel> _deletedMappings = new List<PrinterDriverMappingViewModel>();

        public ObservableCollection<PrinterDriverMappingViewModel> MappedDrivers { get; } = new ObservableCollection<PrinterDriverMappingViewModel>();

        public PrinterDriverMappingViewModel SelectedMappedDriver { get; set; }

        public PeripheralDevicesViewModel(string ServerId)
        {
            _server_id = ServerId;
        }

        public void Load()
        {
            MappedDrivers.Clear();
            _deletedMappings.Clear();
            List<Tuple<string, string>> mappings = new List<Tuple<string, string>>();
            App.Core.ServerPrinterMappings(_server_id, mappings);
            foreach (Tuple<string, string> mapping in mappings)
                MappedDrivers.Add(new PrinterDriverMappingViewModel { PrinterName = mapping.Item1, DriverName = mapping.Item2, State = PrinterDriverMappingState.Initial });
        }

        /// <summary>
        /// Mapping a printer name that is already listed changes its driver instead of adding a
        /// second entry.
        /// </summary>
        public void AddMappedDriver()
        {
            List<string> installedPrinters = new List<string>();
            App.Core.ServerPrinterDrivers(_server_id, installedPrinters);

            MapPrinterDriverDialogView dialog = new MapPrinterDriverDialogView(installedPrinters);
            if (dialog.ShowDialog() != true)
                return;

            MapPrinterDriverDialogViewModel result = (MapPrinterDriverDialogViewModel)dialog.DataContext;
            PrinterDriverMappingViewModel existing = MappedDrivers.FirstOrDefault(m => m.PrinterName == result.PrinterName);
            if (existing != null)
            {
                existing.DriverName = result.SelectedPrinter;
                if (existing.State == PrinterDriverMappingState.Initial)
                    existing.State = PrinterDriverMappingState.Renamed;
            }
            else
                MappedDrivers.Add(new PrinterDriverMappingViewModel { PrinterName = result.PrinterName, DriverName = result.SelectedPrinter, State = PrinterDriverMappingState.Added });
        }

        public void DeleteMappedDriver()
        {
            PrinterDriverMappingViewModel mapping = SelectedMappedDriver;
            if (mapping == null)
                return;

            // A mapping added since the last apply was never on the server, so it is just dropped.
            if (mapping.State != PrinterDriverMappingState.Added)
            {
                mapping.State = PrinterDriverMappingState.Deleted;
                _deletedMappings.Add(mapping);
            }
            MappedDrivers.Remove(mapping);
        }

        /// <summary>
        /// Sends deletes first, then adds and changes; stops at the first nonzero error code and
        /// reloads the list from the server.
        /// </summary>
        public void ApplyPeripheralSettings()
        {
            List<PrinterDriverMappingViewModel> changed = MappedDrivers.Where(m => m.State != PrinterDriverMappingState.Initial).ToList();
            if (_deletedMappings.Count == 0 && changed.Count == 0)
            {
                WarningDialogView.ShowWarningDialog((string)Application.Current.Resources["NothingToApplyText"], "");
                return;
            }

            int error = 0;
            foreach (PrinterDriverMappingViewModel mapping in _deletedMappings)
                if ((error = App.Core.ServerPrinterMappingDelete(_server_id, mapping.PrinterName)) != 0)
                    break;
            if (error == 0)
                foreach (PrinterDriverMappingViewModel mapping in changed)
                    if ((error = App.Core.ServerPrinterMappingSet(_server_id, mapping.PrinterName, mapping.DriverName)) != 0)
                        break;

            Load();
            if (error == 0)
                WarningDialogView.ShowWarningDialog("Peripheral Devices settings successfully applied.", "vSpace Console");
            else
                WarningDialogView.ShowWarningDialog(string.Format("Failed to apply Peripheral Devices settings.\nError code: {0}", error), "");
        }
    }
}
