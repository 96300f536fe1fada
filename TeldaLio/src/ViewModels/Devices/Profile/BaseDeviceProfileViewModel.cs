/*
 * Base view model for a device profile page, holding a profile wrapper and a dictionary of
 * settings tabs keyed by tab index. ApplySettings validates every tab, saves them and then saves
 * the wrapper, and reports success through a virtual hook that subclasses override. The active tab
 * index feeds the tab name and index getters, which the breadcrumb code uses. Renaming the wrapper
 * refreshes the breadcrumbs through the navigator.
 */
using System.Collections.Generic;
using System.Windows;
using TeldaLio.Models;
using TeldaLio.Navigation;
using TeldaLio.Navigation.BreadCrumbs.ViewModels;
using TeldaLio.Utilites;
using TeldaLio.Utilites.Interfaces;

namespace TeldaLio.ViewModels.Devices.Profile
{
    using System;

    public abstract class BaseDeviceProfileViewModel : HistorySupportViewModel, IViewSupport
    {
        protected ProfileWrapper _profileWrapper;
        protected int _activeTabIndex;

        private int _selectedIndexChanger;

        /// <summary>
        /// Resolved from a type name string, so this is null if Type.GetType cannot find that type.
        /// </summary>
        public Type ViewType => Type.GetType("TeldaLio.Views.Devices.Profile.DeviceProfileView");

        public IDeviceSettingsHeader ProfileHeaderViewModel { get; set; }

        /// <summary>
        /// Setting this always raises change notification, even when the value is unchanged.
        /// </summary>
        public int SelectedIndexChanger
        {
            get { return _selectedIndexChanger; }
            set
            {
                _selectedIndexChanger = value;
                OnPropertyChanged("SelectedIndexChanger");
            }
        }

        /// <summary>
        /// Unlike SelectedIndexChanger, this setter raises no change notification.
        /// </summary>
        public int ActiveTabIndex
        {
            get { return _activeTabIndex; }
            set
            {
                if (_activeTabIndex == value) return;
                _activeTabIndex = value;
            }
        }

        public Dictionary<int, IDeviceSettingTabItem> TabsDictionary { get; set; }

        protected virtual void ShowSaveResultMesage(string Message)
        {
        }

        /// <summary>
        /// Returns an empty string when the active index is not a key in TabsDictionary.
        /// </summary>
        public string GetActiveTabName()
        {
            string TabName = string.Empty;

            if (TabsDictionary.ContainsKey(_activeTabIndex))
                TabName = TabsDictionary[_activeTabIndex].TabCaption;

            return TabName;
        }

        /// <summary>
        /// Falls back to 0 when the active index is not a key, so a stale index reads as the first
        /// tab.
        /// </summary>
        public int GetActiveTabIndex()
        {
            int TabIndex = 0;

            if (TabsDictionary.ContainsKey(_activeTabIndex))
                TabIndex = _activeTabIndex;

            return TabIndex;
        }

        public int SetSelectedIndex(int selectedTab)
        {
            ActiveTabIndex = selectedTab;
            return ActiveTabIndex;
        }

        /// <summary>
        /// Assumes the tab keys run 0 to Count-1; any gap makes the indexer throw. Validation stops
        /// at the first invalid tab, and then nothing is saved.
        /// </summary>
        public void ApplySettings()
        {
            bool isValid = true;

            for (int i = 0; i < TabsDictionary.Count && isValid; i++)
                isValid = TabsDictionary[i].IsValid();

            if (isValid)
            {
                // The tab at key 2 is saved before the others and is saved again in the loop
                // below.
                if (TabsDictionary.Count > 2)
                    TabsDictionary[2].Save();

                for (int i = 0; i < TabsDictionary.Count; i++)
                    TabsDictionary[i].Save();

                // The success hook runs only when the wrapper save reports true; the message
                // passed is empty.
                if (_profileWrapper.Save())
                    ShowSaveResultMesage("");
            }
        }

        public override List<BreadCrumbsMenuItemViewModel> GetBreadCrumbs()
        {
            var result = new List<BreadCrumbsMenuItemViewModel>();

            result.Add(Navigator.CreateLevelUpBreadCrumbMenu(_profileWrapper.ProfileName, NavigationFactory.PageType.Profile, _profileWrapper.Id, false, new object[] { _profileWrapper }));

            return result;
        }

        public void AddBreadCrumbInformation()
        {
            var tabName = GetActiveTabName();


            Navigator.AddInformationItem(tabName);
        }

        protected BaseDeviceProfileViewModel(ProfileWrapper profileWrapper)
        {
            _profileWrapper = profileWrapper;
            TabsDictionary = new Dictionary<int, IDeviceSettingTabItem>();
            // Subclasses may replace this header after the base constructor runs.
            ProfileHeaderViewModel = new L300SettingsHeaderViewModel(profileWrapper);
            _profileWrapper.OnRenameEvent += ProfileWrapperOnRenameEvent;
        }

        private void ProfileWrapperOnRenameEvent(object sender, EventArgs e)
        {
            Navigator.FireUpdateBreadCrumbs();
        }
    }
}
