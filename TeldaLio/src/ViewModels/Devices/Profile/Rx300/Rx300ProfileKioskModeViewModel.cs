/*
 * Loads the automatic login and kiosk settings into a station settings control, and writes them
 * back through the profile wrapper after checking that automatic login has a user name.
 */
using TeldaLio.Models;
using TeldaLio.Views.Dialogs;

namespace TeldaLio.ViewModels.Devices.Profile.Rx300
{
    /// <summary>
    /// Kiosk mode tab of the Rx300 family: automatic login and the kiosk program, shown with the
    /// same station settings control as the L300 login tab.
    /// </summary>
    public class Rx300ProfileKioskModeViewModel : ProfileOptionTab
    {
        private ProfileWrapper _profileWrapper;

        public ProfileLoginStationSettingsViewModel AutomaticLoginViewModel { get; set; }

        protected override void WriteChanges()
        {
            var login = AutomaticLoginViewModel;
            // All seven values are written together, so the kiosk fields are saved even when
            // automatic login is off.
            _profileWrapper.SetAutomaticLogin(login.IsAutomaticLoginEnabled, login.LoginDomain, login.LoginUser, login.Password, login.IsKioskModeEnabled, login.Program, login.Folder);
        }

        public override bool IsValid()
        {
            // A user name is required only while automatic login is enabled; an empty domain or
            // password is accepted.
            if (AutomaticLoginViewModel.IsAutomaticLoginEnabled && string.IsNullOrEmpty(AutomaticLoginViewModel.LoginUser))
            {
                WarningDialogView.ShowWarningDialog("User name must contain from 1 to 20 valid characters.", "");
                return false;
            }
            return true;
        }

        public Rx300ProfileKioskModeViewModel(ProfileWrapper profileWrapper)
        {
            _profileWrapper = profileWrapper;
            TabCaption = "Kiosk Mode";

            // Each field of the stored login is copied one to one into the control, and the
            // captions are fixed for this tab.
            var login = profileWrapper.GetAutomaticLogin();
            AutomaticLoginViewModel = new ProfileLoginStationSettingsViewModel
            {
                Caption = "AUTOMATIC LOGIN",
                FirstCheckBoxCaption = "Enable automatic login",
                SecondCheckBoxCaption = "Kiosk mode",
                IsAutomaticLoginEnabled = login.auto_logon_,
                LoginDomain = login.domain_name_,
                LoginUser = login.user_name_,
                Password = login.user_password_,
                IsKioskModeEnabled = login.kiosk_mode_enabled_,
                Program = login.kiosk_mode_app_,
                Folder = login.kiosk_mode_folder_
            };
        }
    }
}
