/*
 * Code-behind for a dialog that maps a printer name. The caller supplies the installed printer
 * names, the view model holds them, and the apply and cancel handlers delegate to the view model's
 * Apply and Cancel.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using TeldaLio.Utilites.CustomCollections;
using TeldaLio.ViewModels.Dialogs;
using TeldaLio.Models;

namespace TeldaLio.Views.Dialogs
{
    /// <summary>
    /// Interaction logic for MapPrinterDriverDialogView.xaml
    /// </summary>
    public partial class MapPrinterDriverDialogView : BaseDialog.BaseDialogView
    {
        public MapPrinterDriverDialogView(List<string> InstalledPrinters)
        {
            InitializeComponent();
            // Each handler casts DataContext back with 'as', so it has to remain a
            // MapPrinterDriverDialogViewModel.
            DataContext = new MapPrinterDriverDialogViewModel(InstalledPrinters);
        }


        private void ApplyMappedPrinterName(object sender, RoutedEventArgs e)
        {
            (DataContext as MapPrinterDriverDialogViewModel).Apply(sender, e);
        }

        private void DoNotApplyApplyMappedPrinterName(object sender, RoutedEventArgs e)
        {
            (DataContext as MapPrinterDriverDialogViewModel).Cancel(sender, e);
        }
    }
}
