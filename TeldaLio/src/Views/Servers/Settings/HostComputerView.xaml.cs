/*
 * Code-behind for a settings view that keeps two password boxes in step with the selected server's
 * host computer view model and shows help and warning dialogs. The constructor loads the stored
 * auto-logon password and MultiView passcode into the boxes. The change handlers write each box's
 * text back to the view model reached through App.SelectedServerSettings. The UXP Turbo check box
 * handler instead reads DataContext, which must be a HostComputerViewModel for its cast to
 * succeed.
 */
using System.Windows;
using System.Windows.Controls;
using TeldaLio.ViewModels.Servers.Settings;
using TeldaLio.Views.Dialogs;

namespace TeldaLio.Views.Servers.Settings
{
    /// <summary>
    /// Interaction logic for HostComputerView.xaml
    /// </summary>
    public partial class HostComputerView : UserControl
    {
        private void AutoLogonPasswordChangedHandler(object sender, RoutedEventArgs args)
        {
            // PasswordBox.Password is not a dependency property and cannot be data-bound, so the
            // text is copied to the view model on every change.
            App.SelectedServerSettings.HostComputerViewModel.AutoLogonPassword = AutoLogonPasswordBox.Password;
        }

        private void MultiViewPasswordChangedHandler(object sender, RoutedEventArgs args)
        {
            App.SelectedServerSettings.HostComputerViewModel.MultiViewPasscode = MultiViewPasswordBox.Password;
        }

        private void MultiViewPasscodeHelpButton_Click(object sender, RoutedEventArgs args)
        {
            WarningDialogView.ShowWarningDialog("Setup MultiView passcode (up to 10 characters) to allow non-admin user to access the vSpace Session MultiView Dashboard.", "vSpace Console");
        }

        private void UxpTurboProtocolCheckBox_Click(object sender, RoutedEventArgs args)
        {
            if (!((HostComputerViewModel)DataContext).uxpTurboProtocolIsSupported)
            {
                // By the time Click fires, WPF has already toggled the box, so this flips it back
                // (true to false, false to true, null stays null) and the unsupported feature
                // keeps its earlier state.
                CheckBoxUxpTurboProtocol.IsChecked = CheckBoxUxpTurboProtocol.IsChecked == true ?
                    (bool?)false : CheckBoxUxpTurboProtocol.IsChecked == false ?
                    (bool?)true : null;
                
                WarningDialogView.ShowWarningDialog("UXP Turbo protocol is not supported on this version of Windows OS. The feature is supported on Windows 10, Windows 11 and Windows Server 2022.", "vSpace Console");
            }
        }

        private void UxpTurboProtocolHelpButton_Click(object sender, RoutedEventArgs args)
        {
            WarningDialogView.ShowWarningDialog("The 'UXP Turbo' protocol is a new vSpace connection protocol supported on vSpace Pro Enterprise host machines running Windows 10, Windows 11 and Windows Server 2022.\n\nBy enabling the 'UXP Turbo' protocol feature, the connected vSpace sessions will experience enhanced desktop delivery for multi-media intensive use cases on supported endpoints including RX300, RX420(RDP), RX-RDP+ and LEAFOS devices.", "vSpace Console");
        }

        public HostComputerView()
        {
            // Must run first, because it creates the named password boxes used below.
            InitializeComponent();

            AutoLogonPasswordBox.Password = App.SelectedServerSettings.HostComputerViewModel.AutoLogonPassword;

            MultiViewPasswordBox.Password = App.SelectedServerSettings.HostComputerViewModel.MultiViewPasscode;
        }
    }
}
