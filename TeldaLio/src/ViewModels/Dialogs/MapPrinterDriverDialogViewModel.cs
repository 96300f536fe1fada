/*
 * Collects a typed printer name and a driver chosen from the given list; both values stay on this
 * view model's properties for the code that opened the dialog.
 */
using System.Collections.Generic;
using System.Windows;
using TeldaLio.Views.Dialogs;

namespace TeldaLio.ViewModels.Dialogs
{
    /// <summary>
    /// Maps a device printer name (typed) to one of the printer drivers installed on the server.
    /// </summary>
    public class MapPrinterDriverDialogViewModel : OkCancelDialogViewModel
    {
        public List<string> InstalledPrinters { get; }

        public string SelectedPrinter { get; set; }

        public string PrinterName { get; set; }

        public MapPrinterDriverDialogViewModel(List<string> installedPrinters)
        {
            InstalledPrinters = installedPrinters;
        }

        public void Apply(object sender, RoutedEventArgs e)
        {
            // Both values are required: a blank name or no chosen driver shows a warning and keeps
            // the dialog open instead of closing it with true.
            if (string.IsNullOrWhiteSpace(PrinterName) || SelectedPrinter == null)
            {
                WarningDialogView.ShowWarningDialog("Enter the printer name and select a printer driver.", "");
                return;
            }

            OnOkClick(sender, e);
        }

        public void Cancel(object sender, RoutedEventArgs e)
        {
            OnCancelClick(sender, e);
        }
    }
}
