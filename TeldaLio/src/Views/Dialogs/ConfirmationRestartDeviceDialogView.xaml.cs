/*
 * Code-behind for a restart confirmation dialog whose title, top text and left button caption come
 * from the caller. The view model receives all three strings, and both button handlers delegate to
 * its OnOkClick and OnCancelClick, leaving any result or closing to it.
 */
using System.Windows;
using System.Windows.Controls;
using TeldaLio.Utilites.CustomCollections;
using TeldaLio.ViewModels.Dialogs;

namespace TeldaLio.Views.Dialogs
{
    /// <summary>
    /// Interaction logic for ConfirmationRestartDeviceDialogView.xaml
    /// </summary>
    public partial class ConfirmationRestartDeviceDialogView : BaseDialog.BaseDialogView
    {

        public ConfirmationRestartDeviceDialogView(string title, string topText, string leftButtonText)
        {
            InitializeComponent();
            DataContext = new ConfirmationRestartDeviceDialogViewModel(title, topText, leftButtonText);
        }

        /// <summary>
        /// Wired from XAML; sender and event arguments reach the view model unchanged.
        /// </summary>
        private void RestartDevice(object sender, RoutedEventArgs e)
        {
            (DataContext as ConfirmationRestartDeviceDialogViewModel).OnOkClick(sender, e);
        }

        private void DoNotRestartDevice(object sender, RoutedEventArgs e)
        {
            (DataContext as ConfirmationRestartDeviceDialogViewModel).OnCancelClick(sender, e);
        }
    }
}
