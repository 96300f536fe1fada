/*
 * A bindable settings holder for a login station. It holds three caption strings, automatic-login
 * and kiosk-mode flags, a domain, a user, a password, a program and a folder. Every property
 * except Password stores its value and then raises OnPropertyChanged with its own name, so bound
 * views refresh. None of the setters validate or compare the incoming value, so null, empty or
 * unchanged values are stored and announced as given.
 */
namespace TeldaLio.ViewModels.Devices.Profile
{
    public class ProfileLoginStationSettingsViewModel : SimpleBaseViewModel
    {
        private string _caption;
        public string Caption
        {
            get
            {
                return _caption;
            }
            set
            {
                _caption = value;
                // The string passed must match the property name exactly, or bindings to Caption
                // will not refresh.
                OnPropertyChanged("Caption");
            }
        }

        private string _firstCheckBoxCaption;
        public string FirstCheckBoxCaption
        {
            get
            {
                return _firstCheckBoxCaption;
            }
            set
            {
                _firstCheckBoxCaption = value;
                OnPropertyChanged("FirstCheckBoxCaption");
            }
        }

        private string _secondCheckBoxCaption;
        public string SecondCheckBoxCaption
        {
            get
            {
                return _secondCheckBoxCaption;
            }
            set
            {
                _secondCheckBoxCaption = value;
                OnPropertyChanged("SecondCheckBoxCaption");
            }
        }

        private bool _isAutomaticLoginEnabled;
        public bool IsAutomaticLoginEnabled
        {
            get
            {
                return _isAutomaticLoginEnabled;
            }
            set
            {
                // The notification is raised even when the new value equals the old one.
                _isAutomaticLoginEnabled = value;
                OnPropertyChanged("IsAutomaticLoginEnabled");
            }
        }

        private bool _isKioskModeEnabled;
        public bool IsKioskModeEnabled
        {
            get
            {
                return _isKioskModeEnabled;
            }
            set
            {
                _isKioskModeEnabled = value;
                OnPropertyChanged("IsKioskModeEnabled");
            }
        }

        private string _loginDomain;
        public string LoginDomain
        {
            get { return _loginDomain; }
            set
            {
                _loginDomain = value;
                OnPropertyChanged("LoginDomain");
            }
        }

        private string _loginUser;
        public string LoginUser
        {
            get { return _loginUser; }
            set
            {
                _loginUser = value;
                OnPropertyChanged("LoginUser");
            }
        }

        /// <summary>
        /// Password is an auto-property, so no change notification is raised when it is set, and a
        /// bound view will not see values assigned from code.
        /// </summary>
        public string Password { get; set; }

        private string _program;
        public string Program
        {
            get { return _program; }
            set
            {
                _program = value;
                OnPropertyChanged("Program");
            }
        }

        private string _folder;
        public string Folder
        {
            get { return _folder; }
            set
            {
                _folder = value;
                OnPropertyChanged("Folder");
            }
        }
    }
}
