/*
 * Dialog that acts on a group of devices now, schedules the action, or cancels a schedule. The
 * constructor passes the device collection and the action code to
 * DeviceGroupActionDialogViewModel. Each button handler forwards its click unchanged to the
 * matching view model method, so the behaviour lives in the view model.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using TeldaLio.ViewModels.Dialogs;

namespace TeldaLio.Views.Dialogs
{
    /// <summary>
    /// Interaction logic for DeviceGroupActionDialogView.xaml
    /// </summary>
    public partial class DeviceGroupActionDialogView : BaseDialog.BaseDialogView
    {
        /// <summary>
        /// Action is an integer code passed through as is; this view does not interpret it.
        /// </summary>
        public DeviceGroupActionDialogView(IEnumerable GroupDevices, int Action)
        {
            // Viewmodel can't change View - only by bind ar trigger
            this.InitializeComponent();

            this.DataContext = new DeviceGroupActionDialogViewModel(GroupDevices, Action);
        }

        private void OnActionNow(object sender, RoutedEventArgs e)
        {
            ((DeviceGroupActionDialogViewModel)this.DataContext).OnActionNow(sender, e);
        }

        private void OnActionSchedule(object sender, RoutedEventArgs e)
        {
            ((DeviceGroupActionDialogViewModel)this.DataContext).OnActionSchedule(sender, e);
        }

        private void OnCancelSchedule(object sender, RoutedEventArgs e)
        {
            ((DeviceGroupActionDialogViewModel)this.DataContext).OnCancelSchedule(sender, e);
        }
    }
}
