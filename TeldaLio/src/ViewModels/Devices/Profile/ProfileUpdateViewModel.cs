/*
 * Holds device update options: automatic updates, LAN or FTP transport, and the FTP URL and
 * credentials. The constructor loads them from the wrapper. IsModified always returns true.
 * IsValid fails only when FTP is chosen with an empty URL. WriteChanges passes the automatic flag,
 * LAN flag, URL and credentials to the wrapper.
 */
using TeldaLio.Models;
using System.Windows;
using TeldaLio.Views.Dialogs;

namespace TeldaLio.ViewModels.Devices.Profile
{
    public class ProfileUpdateViewModel : ProfileOptionTab
    {
        private ProfileWrapper _profileWrapper;

        public bool IsAutomaticalyUpdate { get; set; }

        public bool IsUpdateThroughLan { get; set; }

        public bool IsUpdateThroughFtp { get; set; }

        public string Url { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public string RetypePassword { get; set; }

        protected override void WriteChanges()
        {
            _profileWrapper.SaveUpdateOptions(IsAutomaticalyUpdate, IsUpdateThroughLan, Url, UserName, Password);
        }

        public override bool IsModified()
        {
            return true;
        }

        public override bool IsValid()
        {
            // The URL is required only for FTP. A URL of only spaces passes, because only null or
            // empty is rejected.
            if (IsUpdateThroughFtp && string.IsNullOrEmpty(Url))
            {
                WarningDialogView.ShowWarningDialog("Ftp server URL is empty.", "");
                return false;
            }
            return true;
        }

        public ProfileUpdateViewModel(ProfileWrapper profileWrapper)
        {
            _profileWrapper = profileWrapper;
            TabCaption = (string)Application.Current.Resources["ProfileUpdate"];

            IsAutomaticalyUpdate = profileWrapper.IsAutomaticalyUpdate;
            IsUpdateThroughLan = profileWrapper.IsUpdateThroughLan;
            IsUpdateThroughFtp = profileWrapper.IsUpdateThroughFtp;
            Url = profileWrapper.FTPUrl;
            UserName = profileWrapper.FTPUsername;
            Password = profileWrapper.FTPPassword;
        }
    }
}
