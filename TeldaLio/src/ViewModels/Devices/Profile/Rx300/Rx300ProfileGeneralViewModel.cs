/*
 * Edits the name, operation mode and setup password of a profile or device, validating them before
 * WriteChanges saves them through the profile wrapper. Switching modes raises
 * ApplicationModeChanged, which the display tab's OnThinModeChanged can follow. A saved name
 * change raises ProfileNamechanged.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows;
using TeldaLio.Models;
using TeldaLio.ViewModels.Common;
using TeldaLio.Views.Dialogs;

namespace TeldaLio.ViewModels.Devices.Profile.Rx300
{
    /// <summary>
    /// General tab of the Rx300 family: name, application or vSpace mode, and the setup password.
    /// An empty password keeps the stored one.
    /// </summary>
    public class Rx300ProfileGeneralViewModel : ProfileOptionTab
    {
        private ProfileWrapper _profileWrapper;
        private string _oldProfileName;
        private bool _isApplicationMode;

        public event EventHandler ProfileNamechanged;
        public event EventHandler ApplicationModeChanged;

        /// <summary>
        /// A wrapper with a device view model edits a device rather than a stored profile, and that
        /// skips the duplicate-name check in IsValid.
        /// </summary>
        public bool IsDevice => _profileWrapper.DeviceViewModel != null;
        public string ProfileCaption { get; set; }
        public TextBoxWithValidationViewModel ProfileNameValidationViewModel { get; set; }
        public string ModelName { get; set; }

        public bool IsApplicationMode
        {
            get { return _isApplicationMode; }
            set
            {
                // Setting the same value returns early, so no change events fire. Both property
                // names are raised because IsVspaceMode is derived from this field.
                if (_isApplicationMode == value) return;
                _isApplicationMode = value;
                OnPropertyChanged("IsApplicationMode");
                OnPropertyChanged("IsVspaceMode");
                ApplicationModeChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public bool IsVspaceMode
        {
            get { return !IsApplicationMode; }
            set { IsApplicationMode = !value; }
        }

        public bool IsRequirePassword { get; set; }

        public string Password { get; set; }

        public string RetypePassword { get; set; }

        protected override void WriteChanges()
        {
            _profileWrapper.SaveGeneralInfo(ProfileNameValidationViewModel.Text.Trim(), IsApplicationMode, IsRequirePassword, Password);

            // The event fires only when the wrapper's name after saving differs from the one last
            // seen. _oldProfileName is then updated, so the next save compares against the new
            // name.
            if (_oldProfileName != _profileWrapper.ProfileName)
            {
                _oldProfileName = _profileWrapper.ProfileName;
                ProfileNamechanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public override bool IsValid()
        {
            if (string.IsNullOrWhiteSpace(ProfileNameValidationViewModel.Text))
            {
                WarningDialogView.ShowWarningDialog("Please, enter profile name.", "");
                return false;
            }

            // A required password may be left empty only when the wrapper already holds one in
            // DevicePassword.
            if (IsRequirePassword && string.IsNullOrEmpty(Password) && string.IsNullOrEmpty(_profileWrapper.DevicePassword))
            {
                WarningDialogView.ShowWarningDialog("Please, enter device password.", "");
                return false;
            }

            // The retype box is compared only when a password is typed. An empty Password with
            // RetypePassword "x" passes, while "ab" against "ac" fails.
            if (!string.IsNullOrEmpty(Password) && Password != RetypePassword)
            {
                WarningDialogView.ShowWarningDialog("Password mismatch. Please, try again.", "");
                return false;
            }

            // As on the L300 information tab, only a profile checks for a duplicate name.
            string newProfileName = ProfileNameValidationViewModel.Text.Trim();
            if (IsDevice || _oldProfileName == newProfileName)
                return true;

            // ProfileNameExists is asked with the trimmed name, so " Office " is checked as
            // "Office".
            if (ProfileWrapper.ProfileNameExists(newProfileName))
            {
                WarningDialogView.ShowWarningDialog("The name already exists. Please, enter different name.", "");
                return false;
            }

            return true;
        }

        public Rx300ProfileGeneralViewModel(ProfileWrapper profileWrapper, Regex regex)
        {
            _profileWrapper = profileWrapper;
            _oldProfileName = profileWrapper.ProfileName;
            TabCaption = "General";

            // The name box allows 20 characters matching the caller's regex, with no help text and
            // no extra validation function.
            ProfileNameValidationViewModel = new TextBoxWithValidationViewModel(20, profileWrapper.ProfileName, string.Empty, regex, null);
            ModelName = profileWrapper.ModelName;
            // The mode is set on the field rather than the property, so no change events fire
            // during construction.
            _isApplicationMode = profileWrapper.GetOperationMode() == "application";
            IsRequirePassword = profileWrapper.IsRequirePassword;
        }
    }
}
