/*
 * Dialog for scheduling a group action, with a flag for reboot. Applying is handed to the view
 * model, while the examples button opens a separate help window.
 */
using System.Windows;
using System.Windows.Controls;
using TeldaLio.ViewModels.Dialogs;

namespace TeldaLio.Views.Dialogs
{
    /// <summary>
    /// Interaction logic for DeviceGroupScheduleDialogView.xaml
    /// </summary>
    public partial class DeviceGroupScheduleDialogView : BaseDialog.BaseDialogView
    {
        public DeviceGroupScheduleDialogView(bool Reboot)
        {
            // Viewmodel can't change View - only by bind ar trigger
            this.InitializeComponent();
            this.DataContext = new DeviceGroupScheduleDialogViewModel(Reboot);
        }

        private void OnApplySchedule(object sender, RoutedEventArgs args)
        {
            ((DeviceGroupScheduleDialogViewModel)this.DataContext).OnApplySchedule(sender, args);
        }

        /// <summary>
        /// Opens the examples window modally, which blocks this dialog until that window closes.
        /// </summary>
        private void SheduleExamples(object sender, RoutedEventArgs args)
        {
            DeviceGroupScheduleExamplesView View = new DeviceGroupScheduleExamplesView();
            View.ShowDialog();
        }
    }
}
