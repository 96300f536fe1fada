/*
 * Firmware update dialog built around a view model created from the URL and login passed to the
 * constructor. It copies the password into that view model and forwards the update click to it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using TeldaLio.ViewModels.Dialogs;

namespace TeldaLio.Views.Dialogs
{
    public partial class UpdateFirmwareDialogView
    {
        public UpdateFirmwareDialogViewModel UpdateFirmwareDialogViewModel { get; set; }

        /// <summary>
        /// PasswordBox.Password is not a dependency property and cannot be bound. Each change is
        /// therefore copied to the view model here, so the view model always holds the latest
        /// password.
        /// </summary>
        private void PasswordChangedHandler(object sender, RoutedEventArgs args)
        {
            UpdateFirmwareDialogViewModel.Password = FtpUserPasswordBox.Password;
        }

        private void UpdateFirmwareButtonClickHandler(object sender, RoutedEventArgs args)
        {
            UpdateFirmwareDialogViewModel.UpdateButtonClick(sender, args);
        }

        public UpdateFirmwareDialogView(string Url, string UserLogin)
        {
            InitializeComponent();
            UpdateFirmwareDialogViewModel = new UpdateFirmwareDialogViewModel(Url, UserLogin);
            DataContext = UpdateFirmwareDialogViewModel;
        }
    }
}
