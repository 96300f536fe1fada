/*
 * Dialog about the current manager connection. It can close, launch the manager's console, or
 * disconnect. Disconnecting first asks for confirmation in a nested WarningDialogView, and only a
 * confirmed choice closes this dialog with a true result.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using TeldaLio.ViewModels.Dialogs;

namespace TeldaLio.Views.Dialogs
{
    public partial class VspaceManagerDisconnectDialogView
    {
        private void CloseDialog(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Disconnect(object sender, RoutedEventArgs e)
        {
            var warningDialog = new WarningDialogView("vSpace Console" + App.Core.ManagerAddress(), "Are you sure you want to disconnect " + App.Core.ManagerName() + "[" + App.Core.ManagerAddress() + "]?", "Disconnect", "Cancel");
            // ShowDialog returns a nullable bool, so a dismissed confirmation (null) counts the
            // same as Cancel and leaves this dialog open.
            if (warningDialog.ShowDialog() == true)
            {
                // DialogResult can be set only when this dialog was opened with ShowDialog.
                // Otherwise WPF throws InvalidOperationException.
                DialogResult = true;
                Close();
            }
        }

        private void OpenVSpaceManager(object sender, RoutedEventArgs e)
        {
            Utils.LaunchVSpaceManagerConsole();
        }

        public VspaceManagerDisconnectDialogView()
        {
            InitializeComponent();
            Title = App.Core.ManagerName();
            DataContext = new VspaceManagerDisconnectDialogViewModel();
        }
    }
}
