/*
 * Holds whether the device needs a password and what that password is. The constructor loads both
 * from the wrapper and seeds the retype field with the same password, so an untouched password
 * validates. IsModified always returns true. IsValid checks the password only when one is
 * required. WriteChanges saves the flag and the password.
 */
using TeldaLio.Models;
using System.Windows;
using TeldaLio.Views.Dialogs;

namespace TeldaLio.ViewModels.Devices.Profile
{
    public class ProfilePasswordViewModel : ProfileOptionTab
    {
        private ProfileWrapper _profileWrapper;

        private bool _isPasswordRequire;

        public bool IsPasswordRequire
        {
            get { return _isPasswordRequire; }
            set { _isPasswordRequire = value; }
        }

        /// <summary>
        /// Inverse of the same backing field as IsPasswordRequire.
        /// </summary>
        public bool IsPasswordNotRequire
        {
            get { return !_isPasswordRequire; }
            set { _isPasswordRequire = !value; }
        }

        public string Password { get; set; }

        public string RetypePassword { get; set; }

        protected override void WriteChanges()
        {
            _profileWrapper.SavePasswordOptions(IsPasswordRequire, Password);
        }

        public override bool IsModified()
        {
            return true;
        }

        public override bool IsValid()
        {
            // When no password is required, neither field is checked and Password is saved as it
            // stands.
            if (IsPasswordRequire && string.IsNullOrEmpty(Password))
            {
                WarningDialogView.ShowWarningDialog("Please, enter device password.", "");
                return false;
            }

            // Password is non-empty here because of the check above. The comparison is exact and
            // case-sensitive, and a null RetypePassword counts as a mismatch.
            if (IsPasswordRequire && !Password.Equals(RetypePassword))
            {
                WarningDialogView.ShowWarningDialog("Password mismatch. Please, try again.", "");
                return false;
            }
            
            return true;
        }

        public ProfilePasswordViewModel(ProfileWrapper profileWrapper)
        {
            _profileWrapper = profileWrapper;
            _isPasswordRequire = profileWrapper.IsRequirePassword;
            TabCaption = (string)Application.Current.Resources["ProfilePassword"];
            Password = profileWrapper.DevicePassword;
            // Seeded so the loaded password passes the match check without retyping.
            RetypePassword = Password;
        }
    }
}
