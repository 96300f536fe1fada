/*
 * Defines two header view models for the profile page. Each copies the profile name from the
 * wrapper once, at construction, and raises change notification when the name is set later. The
 * "new" variant adds a "save as" event, which it raises from SaveAsProfile for its owner to
 * handle.
 */
using System;
using System.Windows;
using TeldaLio.Models;
using TeldaLio.Utilites;
using TeldaLio.Utilites.Interfaces;

namespace TeldaLio.ViewModels.Devices.Profile
{
    public class L300SettingsHeaderViewModel : SimpleBaseViewModel, IDeviceSettingsHeader
    {
        private string _profileName;
        public string ProfileName
        {
            get { return _profileName; }
            set
            {
                _profileName = value;
                OnPropertyChanged("ProfileName");
            }
        }

        public L300SettingsHeaderViewModel(ProfileWrapper profileWrapper)
        {
            // Written to the field, not the property, so no change notification is raised during
            // construction.
            _profileName = profileWrapper.ProfileName;
        }
    }

    public class NewL300SettingsHeaderViewModel : SimpleBaseViewModel, IDeviceSettingsHeader
    {
        private string _profileName;
        public string ProfileName
        {
            get { return _profileName; }
            set
            {
                _profileName = value;
                OnPropertyChanged("ProfileName");
            }
        }

        public event EventHandler OnSaveAsProfileClick;

        public void SaveAsProfile()
        {
            // With no subscribers, calling this does nothing.
            if (OnSaveAsProfileClick != null) OnSaveAsProfileClick(this, EventArgs.Empty);
        }

        public NewL300SettingsHeaderViewModel(ProfileWrapper profileWrapper)
        {
            _profileName = profileWrapper.ProfileName;
        }
    }
}
