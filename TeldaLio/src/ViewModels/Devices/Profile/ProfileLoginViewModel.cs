/*
 * Login tab that loads auto-login settings from the shared ProfileWrapper into station view
 * models, checks them and writes them back. The constructor fills the resolution list and the
 * sleep timeout choice, builds all four ProfileLoginStationSettingsViewModel instances and then
 * calls SetLoginProperties to copy the stored options into them. IsDeviceModelM picks the same
 * branch in loading, validating and writing, so model M works with the three station view models
 * and other models with AutomaticLoginViewModel. WriteChanges stores the station data first, then
 * the resolution, sleep and USB audio settings in one SaveLoginSettings call.
 */
using TeldaLio.Models;
using TeldaLio.Utilites.Interfaces;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using TeldaLio.Views.Dialogs;

namespace TeldaLio.ViewModels.Devices.Profile
{
    /// <summary>
    /// Login tab: model M edits three stations, given as indexes 0 to 2; any other model edits a
    /// single set stored through SetLoginOption.
    /// </summary>
    public class ProfileLoginViewModel : ProfileOptionTab
    {
        /// <summary>
        /// The same wrapper is both the source read in the constructor and the target written in
        /// WriteChanges.
        /// </summary>
        private ProfileWrapper _profileWrapper;

        /// <summary>
        /// Filled once in the constructor; WriteChanges saves the position of SelectedResolution in
        /// this list, not the string itself.
        /// </summary>
        public ObservableCollection<string> ScreenResolutionsCollection { get; set; }

        /// <summary>
        /// Stays null when the saved resolution index does not point into the list.
        /// </summary>
        public string SelectedResolution { get; set; }

        /// <summary>
        /// Keys are the values that get saved; values are the texts offered for selection.
        /// </summary>
        public Dictionary<int, string> SleepIfIdleForDictionary { get; set; }

        /// <summary>
        /// Only the Key is saved. If the timeout dictionary is empty, this is the default pair,
        /// whose Key is 0.
        /// </summary>
        public KeyValuePair<int, string> SelectedSleepIfIdle { get; set; }

        /// <summary>
        /// Exactly one of these two layouts is visible, chosen by IsDeviceModelM.
        /// </summary>
        public Visibility IsDeviceModelLVisible => (!_profileWrapper.IsDeviceModelM) ? Visibility.Visible : Visibility.Collapsed;

        public Visibility IsDeviceModelMVisible => (_profileWrapper.IsDeviceModelM) ? Visibility.Visible : Visibility.Collapsed;

        /// <summary>
        /// Read from the wrapper in the constructor and saved with the resolution and sleep
        /// settings.
        /// </summary>
        public bool IsUsbAudioRedirection { get; set; }

        /// <summary>
        /// Only read and written for models other than M; it is still created for every model.
        /// </summary>
        public ProfileLoginStationSettingsViewModel AutomaticLoginViewModel { get; set; }

        /// <summary>
        /// Station 1 to 3 map to login option indexes 0 to 2 and are only read and written for
        /// model M.
        /// </summary>
        public ProfileLoginStationSettingsViewModel ProfileLoginStation1SettingsViewModel { get; set; }
        public ProfileLoginStationSettingsViewModel ProfileLoginStation2SettingsViewModel { get; set; }
        public ProfileLoginStationSettingsViewModel ProfileLoginStation3SettingsViewModel { get; set; }
        /// <summary>
        /// Must run after the four station view models are created, because it writes into them.
        /// </summary>
        private void SetLoginProperties()
        {
            if (_profileWrapper.IsDeviceModelM)
            {
                // Each option copies seven values in a fixed order: auto logon, domain, user,
                // password, kiosk flag, program and folder. WriteChanges passes the same values
                // back in the same order.
                var lgOption0 = _profileWrapper.GetLoginOptionByIndex(0);
                ProfileLoginStation1SettingsViewModel.IsAutomaticLoginEnabled = lgOption0.auto_logon_;
                ProfileLoginStation1SettingsViewModel.LoginDomain = lgOption0.domain_name_;
                ProfileLoginStation1SettingsViewModel.LoginUser = lgOption0.user_name_;
                ProfileLoginStation1SettingsViewModel.Password = lgOption0.user_password_;
                ProfileLoginStation1SettingsViewModel.IsKioskModeEnabled = lgOption0.kiosk_mode_enabled_;
                ProfileLoginStation1SettingsViewModel.Program = lgOption0.kiosk_mode_app_;
                ProfileLoginStation1SettingsViewModel.Folder = lgOption0.kiosk_mode_folder_;

                var lgOption1 = _profileWrapper.GetLoginOptionByIndex(1);
                ProfileLoginStation2SettingsViewModel.IsAutomaticLoginEnabled = lgOption1.auto_logon_;
                ProfileLoginStation2SettingsViewModel.LoginDomain = lgOption1.domain_name_;
                ProfileLoginStation2SettingsViewModel.LoginUser = lgOption1.user_name_;
                ProfileLoginStation2SettingsViewModel.Password = lgOption1.user_password_;
                ProfileLoginStation2SettingsViewModel.IsKioskModeEnabled = lgOption1.kiosk_mode_enabled_;
                ProfileLoginStation2SettingsViewModel.Program = lgOption1.kiosk_mode_app_;
                ProfileLoginStation2SettingsViewModel.Folder = lgOption1.kiosk_mode_folder_;

                var lgOption2 = _profileWrapper.GetLoginOptionByIndex(2);
                ProfileLoginStation3SettingsViewModel.IsAutomaticLoginEnabled = lgOption2.auto_logon_;
                ProfileLoginStation3SettingsViewModel.LoginDomain = lgOption2.domain_name_;
                ProfileLoginStation3SettingsViewModel.LoginUser = lgOption2.user_name_;
                ProfileLoginStation3SettingsViewModel.Password = lgOption2.user_password_;
                ProfileLoginStation3SettingsViewModel.IsKioskModeEnabled = lgOption2.kiosk_mode_enabled_;
                ProfileLoginStation3SettingsViewModel.Program = lgOption2.kiosk_mode_app_;
                ProfileLoginStation3SettingsViewModel.Folder = lgOption2.kiosk_mode_folder_;
            }
            else
            {
                // Loads option index 0, while WriteChanges stores this set through SetLoginOption,
                // which takes no index.
                var lgOption = _profileWrapper.GetLoginOptionByIndex(0);
                AutomaticLoginViewModel.IsAutomaticLoginEnabled = lgOption.auto_logon_;
                AutomaticLoginViewModel.LoginDomain = lgOption.domain_name_;
                AutomaticLoginViewModel.LoginUser = lgOption.user_name_;
                AutomaticLoginViewModel.Password = lgOption.user_password_;
                AutomaticLoginViewModel.IsKioskModeEnabled = lgOption.kiosk_mode_enabled_;
                AutomaticLoginViewModel.Program = lgOption.kiosk_mode_app_;
                AutomaticLoginViewModel.Folder = lgOption.kiosk_mode_folder_;
            }
        }

        /// <summary>
        /// The branch must match SetLoginProperties: model M writes station indexes 0 to 2, other
        /// models write one option.
        /// </summary>
        protected override void WriteChanges()
        {
            if (_profileWrapper.IsDeviceModelM)
            {
                // Station n is written to index n - 1, matching the indexes read in
                // SetLoginProperties.
                _profileWrapper.SetLoginOptionByIndex(0, ProfileLoginStation1SettingsViewModel.IsAutomaticLoginEnabled, ProfileLoginStation1SettingsViewModel.LoginDomain, 
                    ProfileLoginStation1SettingsViewModel.LoginUser , ProfileLoginStation1SettingsViewModel.Password , ProfileLoginStation1SettingsViewModel.IsKioskModeEnabled, 
                    ProfileLoginStation1SettingsViewModel.Program , ProfileLoginStation1SettingsViewModel.Folder);

                _profileWrapper.SetLoginOptionByIndex(1, ProfileLoginStation2SettingsViewModel.IsAutomaticLoginEnabled, ProfileLoginStation2SettingsViewModel.LoginDomain ,
                    ProfileLoginStation2SettingsViewModel.LoginUser , ProfileLoginStation2SettingsViewModel.Password , ProfileLoginStation2SettingsViewModel.IsKioskModeEnabled , 
                    ProfileLoginStation2SettingsViewModel.Program , ProfileLoginStation2SettingsViewModel.Folder);

                _profileWrapper.SetLoginOptionByIndex(2, ProfileLoginStation3SettingsViewModel.IsAutomaticLoginEnabled, ProfileLoginStation3SettingsViewModel.LoginDomain , 
                    ProfileLoginStation3SettingsViewModel.LoginUser , ProfileLoginStation3SettingsViewModel.Password , ProfileLoginStation3SettingsViewModel.IsKioskModeEnabled, 
                    ProfileLoginStation3SettingsViewModel.Program, ProfileLoginStation3SettingsViewModel.Folder);
            }
            else
            {
            // Passes the seven values in the same order as the per-station calls above.
            _profileWrapper.SetLoginOption(AutomaticLoginViewModel.IsAutomaticLoginEnabled, AutomaticLoginViewModel.LoginDomain, AutomaticLoginViewModel.LoginUser, 
                AutomaticLoginViewModel.Password, AutomaticLoginViewModel.IsKioskModeEnabled, AutomaticLoginViewModel.Program, AutomaticLoginViewModel.Folder);
            }

            // FindIndex returns -1 when SelectedResolution is null or not in the list, and that -1
            // is passed on to SaveLoginSettings.
            int resolutionIndex = 0;
            // When the collection is null, index 0 is saved.
            if (ScreenResolutionsCollection != null)
                resolutionIndex = ScreenResolutionsCollection.ToList().FindIndex(x => x == SelectedResolution);
            // The station data is written before this call, so both parts are stored on every
            // save.
            _profileWrapper.SaveLoginSettings(resolutionIndex, SelectedSleepIfIdle.Key, IsUsbAudioRedirection);
        }

        /// <summary>
        /// Always true, so this tab is always written on save.
        /// </summary>
        public override bool IsModified()
        {
            return true;
        }

        public override bool IsValid()
        {
            // Only the visible layout is validated. The hidden station view models are never
            // checked.
            if (_profileWrapper.IsDeviceModelM == false)
            {
                // Only an empty user name is rejected; the 1 to 20 character range in the message
                // is not checked here.
                if (AutomaticLoginViewModel.IsAutomaticLoginEnabled && string.IsNullOrEmpty(AutomaticLoginViewModel.LoginUser))
                {
                    WarningDialogView.ShowWarningDialog("User name must contain from 1 to 20 valid characters.", "");
                    return false;
                }
            }
            else
            {
                // Checks stop at the first failing station, so one call shows at most one warning.
                // For example, if stations 1 and 3 both have auto login on and an empty user, only
                // the Station 1 message appears.
                if (ProfileLoginStation1SettingsViewModel.IsAutomaticLoginEnabled && string.IsNullOrEmpty(ProfileLoginStation1SettingsViewModel.LoginUser))
                {
                    WarningDialogView.ShowWarningDialog("Station 1: User name must contain from 1 to 20 valid characters.", "");
                    return false;
                }
                if (ProfileLoginStation2SettingsViewModel.IsAutomaticLoginEnabled && string.IsNullOrEmpty(ProfileLoginStation2SettingsViewModel.LoginUser))
                {
                    WarningDialogView.ShowWarningDialog("Station 2: User name must contain from 1 to 20 valid characters.", "");
                    return false;
                }
                if (ProfileLoginStation3SettingsViewModel.IsAutomaticLoginEnabled && string.IsNullOrEmpty(ProfileLoginStation3SettingsViewModel.LoginUser))
                {
                    WarningDialogView.ShowWarningDialog("Station 3: User name must contain from 1 to 20 valid characters.", "");
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The order matters: the lists and selections are set first, then the station view models,
        /// and SetLoginProperties comes last.
        /// </summary>
        public ProfileLoginViewModel(ProfileWrapper profileWrapper)
        {
            _profileWrapper = profileWrapper;
            TabCaption = (string)Application.Current.Resources["ProfileLogin"];
            ScreenResolutionsCollection = new ObservableCollection<string>();
            // Copies the wrapper's resolutions into an ObservableCollection that the view binds
            // to.
            foreach (var item in profileWrapper.GetResolutionCollection())
                ScreenResolutionsCollection.Add(item);

            // An out-of-range saved index leaves no resolution selected, for example index 5 with
            // only 3 entries.
            SelectedResolution = profileWrapper.SelectedResolutionIndex >= 0 && ScreenResolutionsCollection.Count > profileWrapper.SelectedResolutionIndex ? ScreenResolutionsCollection[profileWrapper.SelectedResolutionIndex] : null;

            IsUsbAudioRedirection = profileWrapper.IsUsbAudioRedirection;

            // The same timeouts are used for the list and for looking up the saved index below.
            SleepIfIdleForDictionary = ProfileWrapper.SleepIfIdleTimeouts;
            // An unknown saved sleep index falls back to the first timeout entry, or to the
            // default pair if the dictionary is empty.
            SelectedSleepIfIdle = ProfileWrapper.SleepIfIdleTimeouts.ContainsKey(profileWrapper.SleepIdleIndex) ? ProfileWrapper.SleepIfIdleTimeouts.First(x => x.Key == profileWrapper.SleepIdleIndex) : ProfileWrapper.SleepIfIdleTimeouts.FirstOrDefault();

            // All four view models are built whatever the model is, so both layouts always have
            // data to bind to.
            AutomaticLoginViewModel = new ProfileLoginStationSettingsViewModel() { Caption = "AUTOMATIC LOGIN", FirstCheckBoxCaption = "Enable automatic login", SecondCheckBoxCaption = "Kiosk mode" };
            ProfileLoginStation1SettingsViewModel = new ProfileLoginStationSettingsViewModel() { Caption = "AUTOMATIC LOGIN FOR STATION 1", FirstCheckBoxCaption = "Enable automatic login for Station 1", SecondCheckBoxCaption = "Enable kiosk mode for Station 1" };
            ProfileLoginStation2SettingsViewModel = new ProfileLoginStationSettingsViewModel() { Caption = "AUTOMATIC LOGIN FOR STATION 2", FirstCheckBoxCaption = "Enable automatic login for Station 2", SecondCheckBoxCaption = "Enable kiosk mode for Station 2" };
            ProfileLoginStation3SettingsViewModel = new ProfileLoginStationSettingsViewModel() { Caption = "AUTOMATIC LOGIN FOR STATION 3", FirstCheckBoxCaption = "Enable automatic login for Station 3", SecondCheckBoxCaption = "Enable kiosk mode for Station 3" };
            // Must stay after the four assignments above, because it writes into those objects.
            SetLoginProperties();
        }
    }
}
