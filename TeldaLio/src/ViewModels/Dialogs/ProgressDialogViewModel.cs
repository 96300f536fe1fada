/*
 * Applies a stored profile to a set of devices while a progress dialog is open. ApplyProfile picks
 * the profile and its parts, fills the properties of the view's own view model and shows the view.
 * StartWork then handles the devices on a worker task and updates StatusText, Progress and Report
 * as it goes, while Cancel asks the loop to stop. ApplyToDevice chooses the Rx or the standard
 * path by model id, and Copy or CopyRx moves only the ticked parts into the device's own settings
 * before they are written back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using TeldaLio.Models;
using TeldaLio.ViewModels.Devices;
using TeldaLio.ViewModels.Devices.Profile.Rx300;
using TeldaLio.Views.Dialogs;
using vSpaceConsoleCore;
using static TeldaLio.Utilites.Enums;

namespace TeldaLio.ViewModels.Dialogs
{
    /// <summary>
    /// Applies the chosen parts of a profile to devices one by one: each device's live settings
    /// are read, the parts copied in, and the result pushed back. One report line per device.
    /// </summary>
    public class ProgressDialogViewModel : SimpleBaseViewModel
    {
        /// <summary>
        /// Cancel sets this on the UI thread and the worker loop reads it, hence volatile.
        /// </summary>
        private volatile bool _cancelRequested;
        private bool _isRunning;
        private int _progress;
        private string _statusText;

        public ProfileWrapper Profile { get; set; }
        public byte SettingsState { get; set; }
        public List<DeviceViewModel> Devices { get; set; } = new List<DeviceViewModel>();

        public List<string> Report { get; } = new List<string>();

        public int Progress
        {
            get { return _progress; }
            set { _progress = value; OnPropertyChanged("Progress"); }
        }

        public string StatusText
        {
            get { return _statusText; }
            set { _statusText = value; OnPropertyChanged("StatusText"); }
        }

        public bool IsRunning
        {
            get { return _isRunning; }
            set
            {
                _isRunning = value;
                OnPropertyChanged("IsRunning");
                OnPropertyChanged("IsFinished");
                OnPropertyChanged("CancelButtonText");
            }
        }

        /// <summary>
        /// IsRunning's setter raises changes for this and for CancelButtonText too, since both
        /// derive from it.
        /// </summary>
        public bool IsFinished => !_isRunning;

        public string CancelButtonText => _isRunning ? "Cancel" : "Close";

        /// <summary>
        /// Shows the profile list for the devices' models, then applies the chosen profile to the
        /// head rows of that model with progress.
        /// </summary>
        public static void ApplyProfile(List<DeviceViewModel> devices)
        {
            // Only head rows are used; if there are none, a warning is shown and no dialog opens.
            var heads = devices.Where(x => x.IsHead).ToList();
            if (heads.Count == 0)
            {
                WarningDialogView.ShowWarningDialog("No devices to apply profile to.", "");
                return;
            }

            // The list offers profiles for every distinct model among the head rows.
            var profilesDialog = new ProfilesListDialogView(heads.Select(x => x.DeviceId).Distinct().ToList());
            if (profilesDialog.ShowDialog() != true || profilesDialog.SelectedProfile == null)
                return;

            // A state of 0 means no part was ticked, so there is nothing to apply.
            if (profilesDialog.SelectedSettingsState == 0)
            {
                WarningDialogView.ShowWarningDialog((string)Application.Current.Resources["NothingToApplyText"], "");
                return;
            }

            var progressDialog = new ProgressDialogView();
            var viewModel = (ProgressDialogViewModel)progressDialog.DataContext;
            viewModel.Profile = profilesDialog.SelectedProfile;
            viewModel.SettingsState = profilesDialog.SelectedSettingsState;
            // Only heads of the chosen profile's model are applied: with heads of models 10 and 20
            // and a model 10 profile, the model 20 devices are left out and not reported.
            viewModel.Devices = heads.Where(x => x.DeviceId == profilesDialog.SelectedProfile.DeviceId).ToList();
            progressDialog.ShowDialog();
        }

        public void StartWork()
        {
            IsRunning = true;
            Task.Factory.StartNew(() =>
            {
                // The cancel flag is checked before each device, so a device that has already
                // started always finishes.
                for (int i = 0; i < Devices.Count && !_cancelRequested; i++)
                {
                    StatusText = "Applying profile to " + Devices[i].DeviceName + " (" + (i + 1) + " of " + Devices.Count + ")";
                    Report.Add(Devices[i].DeviceName + " [" + Devices[i].IPAddress + "]: " + ApplyToDevice(Devices[i]));
                    // This is the integer percent of devices done; with 3 devices the bar goes 33,
                    // 66, 100.
                    Progress = (i + 1) * 100 / Devices.Count;
                }

                // The status and IsRunning are set from the worker task; setting IsRunning to
                // false switches the button text to Close.
                StatusText = _cancelRequested ? "Cancelled." : "Done.";
                IsRunning = false;
            });
        }

        /// <summary>
        /// While the work runs this only asks it to stop after the current device, and the dialog
        /// stays open; once finished it lets the dialog close.
        /// </summary>
        public bool Cancel()
        {
            if (!_isRunning) return true;
            _cancelRequested = true;
            return false;
        }

        private string ApplyToDevice(DeviceViewModel device)
        {
            // An offline device is reported without anything being read or written.
            if (!device.IsOnline)
                return "device is offline.";

            // The devices are of the profile's model (ApplyProfile), so the target is too.
            OperationResult result;
            ProfileWrapper target = BaseDevicesViewModel.ReadDeviceProfile(device, out result);
            // When the read returns no profile, the read's own result is what gets reported.
            if (target != null && Profile.DeviceId >= 500)
            {
                // SettingsState holds the flags ticked in the profile list, so the same byte is
                // read as Rx300 or as standard flags, depending on the profile's model.
                CopyRx((Rx300ProfileParameterToApply)SettingsState, Profile, target);
                result = App.Core.DeviceConfigurationSet(device.SerialNo, target.CfgRx);
            }
            else if (target != null)
            {
                Copy((ProfileParameterToApply)SettingsState, Profile, target);
                result = App.Core.DeviceConfigurationSet(device.SerialNo, target.Cfg);
            }

            // Only a real change is followed by a probe of the device's address; NO_UPDATE_NEEDED
            // is still reported as applied.
            if (result == OperationResult.SUCCESS)
                App.Core.DeviceProbe(device.IpAddress);

            return result == OperationResult.SUCCESS || result == OperationResult.NO_UPDATE_NEEDED
                ? "profile applied."
                : "failed. " + Utils.OperationResultCodeToString(result);
        }

        private static void Copy(ProfileParameterToApply parts, ProfileWrapper from, ProfileWrapper to)
        {
            if (parts.HasFlag(ProfileParameterToApply.ConnectionSettings))
                to.SaveConnectionOptions(from.IsAutoconnectToGroup, from.AutoConnectGroupName, from.IsAutoDiscoveredConnection, from.IsIpAddressOrHostname, from.IsServerGroupList);
            if (parts.HasFlag(ProfileParameterToApply.ServerGroups))
                to.SaveServerGroups(from.ReadServerGroups());
            // One call covers both parts: a part that is not ticked passes the device's own value,
            // so ticking only SleepInIdle keeps the device's resolution, and USB audio redirection
            // is always kept from the device.
            if (parts.HasFlag(ProfileParameterToApply.VideoSettings) || parts.HasFlag(ProfileParameterToApply.SleepInIdle))
                to.SaveLoginSettings(
                    parts.HasFlag(ProfileParameterToApply.VideoSettings) ? from.SelectedResolutionIndex : to.SelectedResolutionIndex,
                    parts.HasFlag(ProfileParameterToApply.SleepInIdle) ? from.SleepIdleIndex : to.SleepIdleIndex,
                    to.IsUsbAudioRedirection);
            if (parts.HasFlag(ProfileParameterToApply.AutologinSettings))
            {
                // Every auto-login entry of the source is copied by index into the same index on
                // the device.
                for (int i = 0; i < from.Cfg.auto_login_.Count; i++)
                {
                    var login = from.GetLoginOptionByIndex(i);
                    to.SetLoginOptionByIndex(i, login.auto_logon_, login.domain_name_, login.user_name_, login.user_password_, login.kiosk_mode_enabled_, login.kiosk_mode_app_, login.kiosk_mode_folder_);
                }
            }
            if (parts.HasFlag(ProfileParameterToApply.PasswordSettings))
                to.SavePasswordOptions(from.IsRequirePassword, from.DevicePassword);
            if (parts.HasFlag(ProfileParameterToApply.UpdateSettings))
                to.SaveUpdateOptions(from.IsAutomaticalyUpdate, from.IsUpdateThroughLan, from.FTPUrl, from.FTPUsername, from.FTPPassword);
        }

        private static void CopyRx(Rx300ProfileParameterToApply parts, ProfileWrapper from, ProfileWrapper to)
        {
            // The device keeps its own name.
            if (parts.HasFlag(Rx300ProfileParameterToApply.GeneralSettings))
                to.SaveGeneralInfo(to.ProfileName, from.GetOperationMode() == "application", from.IsRequirePassword, from.DevicePassword);
            // The name passed is the group when the auto type is "group"; otherwise it is the
            // server name.
            if (parts.HasFlag(Rx300ProfileParameterToApply.ConnectionSettings))
                to.SaveConnectionSettings(from.IsAutoconnectToGroup, from.IsAutoDiscoveredConnection, from.IsServerGroupList,
                    from.GetAutoType() == "group" ? from.GetAutoGroup() : from.GetAutoServerName(), from.GetAutoType(), from.GetAutoServerIP());
            if (parts.HasFlag(Rx300ProfileParameterToApply.ServerGroups))
                to.SetServerGroups(from.GetServerGroups());
            // This part copies the whole automatic login record, including the user name and
            // password, not only the kiosk fields.
            if (parts.HasFlag(Rx300ProfileParameterToApply.KioskMode))
            {
                var login = from.GetAutomaticLogin();
                to.SetAutomaticLogin(login.auto_logon_, login.domain_name_, login.user_name_, login.user_password_, login.kiosk_mode_enabled_, login.kiosk_mode_app_, login.kiosk_mode_folder_);
            }
            if (parts.HasFlag(Rx300ProfileParameterToApply.DisplaySetting))
                Rx300ProfileDisplayViewModel.SaveDisplaySettings(to, from.GetSecondaryDisplayPosition(), from.GetMirrorDisplay() == "mirror",
                    from.GetPrimaryDisplayResolution(), from.GetSecondaryDisplayResolution(), from.GetPrimaryDisplayResolution(), (int)from.GetScreenSaverTimeout());
            // The priority lists are passed as new lists built from the source's values.
            if (parts.HasFlag(Rx300ProfileParameterToApply.AudioSettings))
                to.SaveAudioSettings(new List<string>(from.GetAudioOutputPriority()), new List<string>(from.GetAudioInputPriority()), from.GetShowAudioSourceButton());
        }
    }
}
