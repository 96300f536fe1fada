/*
 * The constructor reads each server parameter once. Only reads that return 0 overwrite the
 * defaults. It then snapshots the results into the *Stored fields. Apply compares each edited
 * value with its snapshot, sends only the differences, and moves a snapshot forward only after the
 * server accepts that value.
 */
namespace TeldaLio.ViewModels.Servers.Settings
{
    using System.Windows;
    using TeldaLio.Views.Dialogs;
    using vSpaceConsoleCore;

    /// <summary>
    /// Host computer tab: auto-logon, UXP Turbo and the MultiView passcode. As in
    /// UserSessionsViewModel, edits are compared with the *Stored values the server last accepted.
    /// </summary>
    public class HostComputerViewModel : BaseServerSettingsViewModel
    {
        /// <summary>
        /// Server id passed to every App.Core parameter call.
        /// </summary>
        private readonly string _server_id;

        /// <summary>
        /// The last values read from or accepted by the server. These are never bound to the view.
        /// </summary>
        private bool IsAutoLogonEnabledStored;
        private string AutoLogonPasswordStored = "";
        private bool IsUxpTurboEnabledStored;
        private string MultiViewPasscodeStored = "";

        public bool IsAutoLogonEnabled { get; set; }

        public string AutoLogonPassword { get; set; } = "";

        public bool IsUxpTurboEnabled { get; set; }

        public string MultiViewPasscode { get; set; } = "";

        /// <summary>
        /// Read once from the server and only reported to the view. Apply never writes it.
        /// </summary>
        public bool uxpTurboProtocolIsSupported { get; private set; }

        public HostComputerViewModel(string ServerId)
        {
            _server_id = ServerId;
            // One int buffer and one string buffer are shared by several reads. A failed read
            // leaves its property at the default because the assignment runs only on a 0 return.
            int value = 0;
            string text = "";
            if (App.Core.ServerParameterGet(_server_id, ServerParameterId.AUTO_LOGON_ENABLED, 0, ref value) == 0)
                IsAutoLogonEnabled = value != 0;
            if (App.Core.ServerParameterGet(_server_id, ServerParameterId.AUTO_LOGON_PASSWORD, 0, ref text) == 0)
                AutoLogonPassword = text ?? "";
            if (App.Core.ServerParameterGet(_server_id, ServerParameterId.UXP_TURBO_ENABLED, 0, ref value) == 0)
                IsUxpTurboEnabled = value != 0;
            if (App.Core.ServerParameterGet(_server_id, ServerParameterId.UXP_TURBO_SUPPORTED, 0, ref value) == 0)
                uxpTurboProtocolIsSupported = value != 0;
            // The string buffer is cleared before the passcode read so it does not still hold the
            // auto-logon password.
            text = "";
            if (App.Core.ServerParameterGet(_server_id, ServerParameterId.MULTIVIEW_PASSCODE, 0, ref text) == 0)
                MultiViewPasscode = text ?? "";

            // The baseline is taken after all reads, so values that failed to load count as
            // unchanged defaults.
            IsAutoLogonEnabledStored = IsAutoLogonEnabled;
            AutoLogonPasswordStored = AutoLogonPassword;
            IsUxpTurboEnabledStored = IsUxpTurboEnabled;
            MultiViewPasscodeStored = MultiViewPasscode;
        }

        /// <summary>
        /// Writes the changed values in order and stops at the first nonzero error code.
        /// </summary>
        public void ApplyHostComputerSettings()
        {
            // When no value differs from its snapshot, nothing is sent.
            if (IsAutoLogonEnabled == IsAutoLogonEnabledStored && AutoLogonPassword == AutoLogonPasswordStored
                && IsUxpTurboEnabled == IsUxpTurboEnabledStored && MultiViewPasscode == MultiViewPasscodeStored)
            {
                WarningDialogView.ShowWarningDialog((string)Application.Current.Resources["NothingToApplyText"], "");
                return;
            }

            // error stays 0 through unchanged items, and each later step checks it. If the
            // password write returns 5, the turbo and passcode writes are skipped and the dialog
            // shows code 5. An auto-logon flag written before that keeps its new snapshot, so the
            // next apply resends only the rest.
            int error = 0;
            if (IsAutoLogonEnabled != IsAutoLogonEnabledStored
                && (error = App.Core.ServerParameterSet(_server_id, ServerParameterId.AUTO_LOGON_ENABLED, 0, IsAutoLogonEnabled ? 1 : 0)) == 0)
                IsAutoLogonEnabledStored = IsAutoLogonEnabled;
            if (error == 0 && AutoLogonPassword != AutoLogonPasswordStored
                && (error = App.Core.ServerParameterSet(_server_id, ServerParameterId.AUTO_LOGON_PASSWORD, 0, AutoLogonPassword)) == 0)
                AutoLogonPasswordStored = AutoLogonPassword;
            if (error == 0 && IsUxpTurboEnabled != IsUxpTurboEnabledStored
                && (error = App.Core.ServerParameterSet(_server_id, ServerParameterId.UXP_TURBO_ENABLED, 0, IsUxpTurboEnabled ? 1 : 0)) == 0)
                IsUxpTurboEnabledStored = IsUxpTurboEnabled;
            if (error == 0 && MultiViewPasscode != MultiViewPasscodeStored
                && (error = App.Core.ServerParameterSet(_server_id, ServerParameterId.MULTIVIEW_PASSCODE, 0, MultiViewPasscode)) == 0)
                MultiViewPasscodeStored = MultiViewPasscode;

            if (error == 0)
                WarningDialogView.ShowWarningDialog("Host Computer settings successfully applied.", "vSpace Console");
            else
                WarningDialogView.ShowWarningDialog(string.Format("Failed to apply Host Computer settings.\nError code: {0}", error), "");
        }
    }
}
