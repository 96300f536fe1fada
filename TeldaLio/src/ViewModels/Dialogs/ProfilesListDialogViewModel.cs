using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using TeldaLio.Models;
using TeldaLio.Utilites.Attributes;
using TeldaLio.Utilites.ExtentionMethods;
using static TeldaLio.Utilites.Enums;

namespace TeldaLio.ViewModels.Dialogs
{
    /// <summary>
    /// One part of a profile that can be applied, with its flag bit.
    /// </summary>
    public class ProfileParameterItemViewModel : SimpleBaseViewModel
    {
        private bool _isChecked = true;

        public string Name { get; set; }
        public byte Value { get; set; }

        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                _isChecked = value;
                OnPropertyChanged("IsChecked");
            }
        }
    }

    /// <summary>
    /// Picks a stored profile for the given device models and the parts of it to apply. The parts
    /// are the ProfileParameterToApply flags, or the Rx300 ones for ids of 500 and above.
    /// </summary>
    public class ProfilesListDialogViewModel : SimpleBaseViewModel
    {
        private ProfileWrapper _selectedProfileItem;

        public List<ProfileWrapper> Profiles { get; }

        public ObservableCollection<ProfileParameterItemViewModel> SettingsList { get; } = new ObservableCollection<ProfileParameterItemViewModel>();

        public ProfileWrapper SelectedProfileItem
        {
            get { return _selectedProfileItem; }
            set
            {
                _selectedProfileItem = value;
                OnPropertyChanged("SelectedProfileItem");

                SettingsList.Clear();
                if (value == null) return;
                Type flags = value.DeviceId >= 500 ? typeof(Rx300ProfileParameterToApply) : typeof(ProfileParameterToApply);
                foreach (Enum flag in Enum.GetValues(flags))
                    SettingsList.Add(new ProfileParameterItemViewModel { Name = flag.GetAttribute<DisplayAttribute>().Name, Value = Convert.ToByte(flag) });
            }
        }

        public byte GetSelectedSettingsState()
        {
            byte state = 0;
            foreach (var item in SettingsList.Where(x => x.IsChecked))
                state |= item.Value;
            return state;
        }

        /// <summary>
        /// Clears every part when all are checked, otherwise checks them all.
        /// </summary>
        public void SelectUnselectAll()
        {
            bool check = !SettingsList.All(x => x.IsChecked);
            foreach (var item in SettingsList)
                item.IsChecked = check;
        }

        public ProfilesListDialogViewModel(List<uint> deviceModelIds)
        {
            var profiles = new List<Tuple<uint, uint, string>>();
            App.Core.DeviceProfiles(profiles);
            Profiles = profiles.Where(x => deviceModelIds.Contains(x.Item2)).Select(x => new ProfileWrapper(x.Item1, x.Item2, x.Item3)).ToList();
            SelectedProfileItem = Profiles.FirstOrDefault();
        }
    }
}
