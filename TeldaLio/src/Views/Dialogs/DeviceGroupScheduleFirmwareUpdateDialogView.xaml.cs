/*
 * Dialog for scheduling a firmware update on a device group. All data lives in the view model
 * except the FTP password. A PasswordBox cannot be bound, so this view copies the password in at
 * start and back on every change. Applying is forwarded to the view model.
 */
using System.Windows;
using System.Windows.Controls;
using TeldaLio.ViewModels.Dialogs;

namespace TeldaLio.Views.Dialogs
{
    /// <summary>
    /// Логика взаимодействия для DeviceGroupScheduleFirmwareDialog.xaml
    /// </summary>
    public partial class DeviceGroupScheduleFirmwareUpdateDialogView : BaseDialog.BaseDialogView
    {
        public DeviceGroupScheduleFirmwareUpdateDialogView()
        {
            // Viewmodel can't change View - only by bind ar trigger
            this.InitializeComponent();
            var vm = new DeviceGroupScheduleFirmwareUpdateDialogViewModel();
            this.DataContext = vm;
            // PasswordBox.Password is not a bindable property, so the stored password is copied in
            // by hand here. PasswordChangedHandler copies it back.
            this.FtpUserPasswordBox.Password = vm.FtpUserPassword;
            // Apply starts disabled, set after the view model is built and the password is filled
            // in.
            vm.IsApplyButtonEnabled = false;
        }

        private void PasswordChangedHandler(object sender, RoutedEventArgs args)
        {
            ((DeviceGroupScheduleFirmwareUpdateDialogViewModel)this.DataContext).FtpUserPassword = FtpUserPasswordBox.Password;
        }

        private void ApplySheduleHandler(object sender, RoutedEventArgs args)
        {
            ((DeviceGroupScheduleFirmwareUpdateDialogViewModel)this.DataContext).OnApplySchedule(sender, args);
        }
    }
}
