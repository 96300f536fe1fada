using System.Windows;
using TeldaLio.Views.Dialogs;

namespace TeldaLio.ViewModels.Dialogs
{
    /// <summary>
    /// FTP server holding the firmware for an update of the selected devices; the caller reads
    /// the values after the dialog closes with true.
    /// </summary>
    public class UpdateFirmwareDialogViewModel : OkCancelDialogViewModel
    {
        public string Url { get; set; }
        public string UserLogin { get; set; }
        public string Password { get; set; }

        public UpdateFirmwareDialogViewModel(string url, string userLogin)
        {
            Url = url;
            UserLogin = userLogin;
        }

        public void UpdateButtonClick(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(Url))
            {
                WarningDialogView.ShowWarningDialog("Please, enter FTP server URL.", "");
                return;
            }

            OnOkClick(sender, e);
        }
    }
}
