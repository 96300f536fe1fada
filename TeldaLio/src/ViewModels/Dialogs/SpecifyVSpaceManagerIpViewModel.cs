/*
 * Backs the manager-address dialog, where the Enter key and the Connect button take the same path.
 * IsConnectEnabled is computed from _text, so the Text setter raises notifications for both
 * properties. The constructor writes the field directly, so the prefilled address raises no
 * notification.
 */
using System.Windows;
using System.Windows.Input;

namespace TeldaLio.ViewModels.Dialogs
{
    /// <summary>
    /// Address entry of the connect dialog: starts the manager connection with the start page's
    /// completion callback and closes the dialog with a true result.
    /// </summary>
    public class SpecifyVSpaceManagerIpViewModel : OkCancelDialogViewModel
    {
        private readonly StartWindowViewModel _startWindow;
        private string _text;

        public string Text
        {
            get { return _text; }
            set
            {
                _text = value;
                OnPropertyChanged("Text");
                // The Connect button's enabled state is derived from _text, so it has to be
                // re-announced each time Text changes.
                OnPropertyChanged("IsConnectEnabled");
            }
        }

        public bool IsConnectEnabled => !string.IsNullOrWhiteSpace(_text);

        public SpecifyVSpaceManagerIpViewModel(string managerAddress, StartWindowViewModel startWindow)
        {
            _text = managerAddress;
            _startWindow = startWindow;
        }

        public void OnConnectClick(object sender, RoutedEventArgs e)
        {
            // Enter reaches this method even while the button is disabled, so blank or
            // whitespace-only text is rejected here as well.
            if (!IsConnectEnabled) return;

            // Setting through Text re-raises both notifications, so "  host  " shows as "host" in
            // the box and in the waiting message.
            Text = _text.Trim();
            _startWindow.ConnectionInProgressText = string.Format("We are trying to connect to server {0}. Please wait.", Text);
            App.Core.ManagerConnect(Text, _startWindow.OnConnect);

            // The dialog closes with a true result once the connect call has been issued; the
            // connection outcome is not checked here.
            OnOkClick(sender, e);
        }

        public void OnKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
                OnConnectClick(sender, e);
        }
    }
}
