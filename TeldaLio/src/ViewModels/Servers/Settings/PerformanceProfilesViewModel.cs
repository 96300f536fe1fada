/*
 * Load fills Profiles and selects a profile, and the SelectedProfile setter then fills Settings
 * for that profile. Apply sends only the changed settings of the selected profile. It then
 * switches the active profile if the selection differs. _activeProfileId tracks the server's
 * active profile and drives ActiveProfileName.
 */
namespace TeldaLio.ViewModels.Servers.Settings
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using TeldaLio.Models;
    using TeldaLio.ViewModels.Common;
    using TeldaLio.Views.Dialogs;
    using vSpaceConsoleCore;

    /// <summary>
    /// Performance profiles tab: the server's profiles, the settings of the selected one, and the
    /// profile in use. Apply writes the changed settings and makes the selected profile the active
    /// one.
    /// </summary>
    public class PerformanceProfilesViewModel : BaseServerSettingsViewModel
    {
        private readonly ServerInformation _info;
        private CustomPerfomanceProfileItemViewModel _selectedProfile;
        /// <summary>
        /// Id of the profile the server reports as in use. It is updated by Load and after a
        /// successful switch.
        /// </summary>
        private uint _activeProfileId;

        public ObservableCollection<CustomPerfomanceProfileItemViewModel> Profiles { get; } = new ObservableCollection<CustomPerfomanceProfileItemViewModel>();

        public ObservableCollection<PerformanceProfileSettingViewModel> Settings { get; } = new ObservableCollection<PerformanceProfileSettingViewModel>();

        /// <summary>
        /// Null when no listed profile matches the active id.
        /// </summary>
        public string ActiveProfileName => Profiles.FirstOrDefault(p => p.ProfileId == _activeProfileId)?.DisplayValue;

        public CustomPerfomanceProfileItemViewModel SelectedProfile
        {
            get { return _selectedProfile; }
            set
            {
                _selectedProfile = value;
                OnPropertyChanged("SelectedProfile");
                // Changing the selection reloads Settings from the server at once, so unapplied
                // edits of the previous profile are discarded.
                LoadSettings();
            }
        }

        public PerformanceProfilesViewModel(ServerInformation info)
        {
            _info = info;
        }

        /// <summary>
        /// Reads the profile list and the active profile; the active one is selected.
        /// </summary>
        public void Load(uint selectProfileId = uint.MaxValue)
        {
            // The read's return code is ignored; if it fails, active stays 0 and profile 0 is
            // treated as active.
            int active = 0;
            App.Core.ServerParameterGet(_info.id_, ServerParameterId.PERFORMANCE_PROFILE, 0, ref active);
            _activeProfileId = (uint)active;

            List<PerformanceProfileInformation> profiles = new List<PerformanceProfileInformation>();
            App.Core.ServerPerformanceProfiles(_info.id_, profiles);
            // Clearing and refilling creates new item objects, so the old SelectedProfile instance
            // is no longer in the list.
            Profiles.Clear();
            foreach (PerformanceProfileInformation profile in profiles)
                Profiles.Add(new CustomPerfomanceProfileItemViewModel(new KeyValuePair<uint, string>(profile.id_, profile.name_)));

            // uint.MaxValue means the caller chose nothing. Load() selects the active profile,
            // while Load(7) selects profile 7.
            uint selectId = selectProfileId == uint.MaxValue ? _activeProfileId : selectProfileId;
            // Falls back to the first profile when the id is not listed, or to null when the
            // server returned no profiles.
            SelectedProfile = Profiles.FirstOrDefault(p => p.ProfileId == selectId) ?? Profiles.FirstOrDefault();
            OnPropertyChanged("ActiveProfileName");
        }

        private void LoadSettings()
        {
            Settings.Clear();
            // With no selection, the settings list stays empty.
            if (_selectedProfile == null)
                return;
            List<PerformanceProfileSetting> settings = new List<PerformanceProfileSetting>();
            App.Core.ServerPerformanceProfileSettings(_info.id_, _selectedProfile.ProfileId, settings);
            foreach (PerformanceProfileSetting setting in settings)
                Settings.Add(new PerformanceProfileSettingViewModel(setting));
        }

        /// <summary>
        /// The new profile starts as a copy of the predefined profile picked in the dialog.
        /// </summary>
        public void AddCustomProfile()
        {
            AddServerCustomProfileDialogView dialog = new AddServerCustomProfileDialogView(new ServerModel(_info.computer_name_, _info.ip_address_));
            // Nothing is sent unless the dialog closes with true.
            if (dialog.ShowDialog() != true)
                return;

            // uint.MaxValue from the core marks a failed add. Otherwise the list is reloaded with
            // the new profile selected.
            uint profileId = App.Core.ServerPerformanceProfileAdd(_info.id_, dialog.NewCustomProfileName, dialog.PredefinedProfileId);
            if (profileId == uint.MaxValue)
                WarningDialogView.ShowWarningDialog("Failed to add the custom profile.", "");
            else
                Load(profileId);
        }

        /// <summary>
        /// Stops at the first nonzero error code.
        /// </summary>
        public void ApplyPerformanceProfilesSettings()
        {
            // Without a selection there is no profile to write to, and no message is shown.
            if (_selectedProfile == null)
                return;

            int error = 0;
            // Where is lazy and filters on IsChanged. MarkApplied runs after the check for its
            // item, and Settings itself is not modified during the loop.
            foreach (PerformanceProfileSettingViewModel setting in Settings.Where(s => s.IsChanged))
            {
                // On the first error the loop stops, so that setting and the ones after it stay
                // marked as changed.
                if ((error = App.Core.ServerPerformanceProfileSettingSet(_info.id_, _selectedProfile.ProfileId, setting.Id, setting.Value)) != 0)
                    break;
                setting.MarkApplied();
            }
            // The profile switch is attempted only after all setting writes succeeded, and only
            // when the selection is not already active.
            if (error == 0 && _selectedProfile.ProfileId != _activeProfileId
                && (error = App.Core.ServerParameterSet(_info.id_, ServerParameterId.PERFORMANCE_PROFILE, 0, (int)_selectedProfile.ProfileId)) == 0)
            {
                _activeProfileId = _selectedProfile.ProfileId;
                OnPropertyChanged("ActiveProfileName");
            }

            if (error == 0)
                WarningDialogView.ShowWarningDialog("Performance Profiles settings successfully applied.", "vSpace Console");
            else
                WarningDialogView.ShowWarningDialog(string.Format("Failed to apply Performance Profiles settings.\nError code: {0}", error), "");
        }
    }
}
