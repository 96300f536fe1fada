/*
 * Lets the user choose between auto-connecting to a server group and one or more manual connection
 * modes. The constructor loads current values from the ProfileWrapper and copies them into the
 * _old fields. IsModified compares the live values against those copies. IsValid shows a warning
 * dialog and returns false on bad input. WriteChanges saves through the wrapper, then takes new
 * copies from the wrapper. RefreshGroupsCollection is called when server groups change. It
 * replaces the list and repairs the selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using TeldaLio.Models;
using TeldaLio.Utilites.CustomEventArgs;
using TeldaLio.Views.Devices.Profile;
using TeldaLio.Views.Dialogs;

namespace TeldaLio.ViewModels.Devices.Profile
{
    public class ProfileConnectionOptionsViewModel : ProfileOptionTab
    {
        private ProfileWrapper _profileWrapper;

        public event EventHandler RequestConnectionTabEvent;

        #region Properties

        /// <summary>
        /// Values as last loaded or saved; IsModified compares against these.
        /// </summary>
        private bool _oldIsConnectAutomatically;

        private string _oldSelectedGroupName;
        private bool _oldIsAutoDiscoveredConnection;
        private bool _oldIsIpAddressOrHostname;
        private bool _oldIsServerGroupList;

        private bool _isConnectAutomatically;

        public bool IsConnectAutomatically
        {
            get  { return _isConnectAutomatically; }
            set
            {
                _isConnectAutomatically = value;
                OnPropertyChanged("IsConnectAutomatically");
            }
        }
       
        /// <summary>
        /// Inverse of the same backing field as IsConnectAutomatically. Each setter raises a change
        /// notice only under its own name.
        /// </summary>
        public bool IsConnectManually
        {
            get { return !_isConnectAutomatically; }
            set
            {
                _isConnectAutomatically = !value;
                OnPropertyChanged("IsConnectManually");
            }
        }

        public List<string> GroupsCollection { get; set; }

        private string _selectedGroup;
        public string SelectedGroup
        {
            get { return _selectedGroup; }
            set
            {
                _selectedGroup = value;
                OnPropertyChanged("SelectedGroup");
            }
        }

        public bool IsAutoDiscoveredConnection { get; set; }

        public bool IsIpAddressOrHostname { get; set; }

        public bool IsServerGroupList { get; set; }

        #endregion

        #region Overriden Methods

        /// <summary>
        /// In auto mode, only a mode switch or a new group counts as a change, and the manual
        /// checkboxes are ignored. In manual mode with no mode switch, the three checkboxes are
        /// compared. A switch from auto to manual falls through to true. Example: loaded as auto
        /// with group "A", then the user picks manual. The first branch is skipped, the second
        /// fails, and the method returns true.
        /// </summary>
        public override bool IsModified()
        {
            if (_isConnectAutomatically)
            {
                return _oldIsConnectAutomatically != _isConnectAutomatically || SelectedGroup != _oldSelectedGroupName; 
            }
            else if (_oldIsConnectAutomatically == _isConnectAutomatically) {
                return (_oldIsAutoDiscoveredConnection != IsAutoDiscoveredConnection || _oldIsIpAddressOrHostname != IsIpAddressOrHostname) || _oldIsServerGroupList != IsServerGroupList; 
            }
            return true;
        }

        public override bool IsValid()
        {
            // An empty string counts as no group. RefreshGroupsCollection and WriteChanges both
            // use "" for that.
            if (IsConnectAutomatically && string.IsNullOrEmpty(SelectedGroup))
            {
                WarningDialogView.ShowWarningDialog("Please, select group or server to connect automatically.", "");
                return false;
            }

            // Manual mode needs at least one of the three options checked.
            if(!IsConnectAutomatically && !IsAutoDiscoveredConnection && !IsIpAddressOrHostname && !IsServerGroupList)
            {
                WarningDialogView.ShowWarningDialog("Select at least one manual connection option.", "");
                return false;
            }

            return true;
        }

        protected override void WriteChanges()
        {
            _profileWrapper.SaveConnectionOptions(IsConnectAutomatically, SelectedGroup, IsAutoDiscoveredConnection, IsIpAddressOrHostname, IsServerGroupList);

            // The new copies come from the wrapper rather than from this view model, so later
            // comparisons are against what was actually stored.
            _oldIsConnectAutomatically = _profileWrapper.IsAutoconnectToGroup;

            // The selection is kept only when groups exist and the wrapper reports auto-connect
            // on. Otherwise it is cleared to "".
            if (GroupsCollection != null && GroupsCollection.Count > 0 && _profileWrapper.IsAutoconnectToGroup)
                SelectedGroup = _profileWrapper.AutoConnectGroupName;
            else
                SelectedGroup = "";

            _oldSelectedGroupName = SelectedGroup;
            _oldIsAutoDiscoveredConnection = _profileWrapper.IsAutoDiscoveredConnection;
            _oldIsIpAddressOrHostname = _profileWrapper.IsIpAddressOrHostname;
            _oldIsServerGroupList = _profileWrapper.IsServerGroupList;
        }

        public void RequestConnectionTab()
        {
            // The parent view model handles this by switching to the servers tab.
            RequestConnectionTabEvent?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Keeps the current group if it is still in the new list, otherwise takes the first group.
        /// Example: with ["A","B"] and "C" selected, the result is "A". An empty list gives null,
        /// which becomes "" and forces manual mode, since auto mode would then fail IsValid.
        /// </summary>
        public void RefreshGroupsCollection(List<string> newGroupsCollection)
        {
            GroupsCollection = newGroupsCollection;
            OnPropertyChanged("GroupsCollection");

            SelectedGroup = GroupsCollection.Contains(SelectedGroup) ? GroupsCollection.FirstOrDefault(x => x == SelectedGroup) : GroupsCollection.FirstOrDefault();
            if (SelectedGroup == null) SelectedGroup = "";
            if (SelectedGroup == "" && !IsConnectManually) IsConnectManually = true;
        }
        #endregion

        #region Constructor

        public ProfileConnectionOptionsViewModel(ProfileWrapper profileWrapper) : base()
        {
            _profileWrapper = profileWrapper;
            // The chained assignment sets both the live value and its saved copy.
            _oldIsConnectAutomatically = _isConnectAutomatically = profileWrapper.IsAutoconnectToGroup;

            TabCaption = (string)Application.Current.Resources["ProfileConnections"];

            // Only server groups that are not empty are offered for auto-connect.
            GroupsCollection = profileWrapper.GetNotEmptyServerGrops();

            SelectedGroup = profileWrapper.AutoConnectGroupName;
            _oldSelectedGroupName = SelectedGroup;

            _oldIsAutoDiscoveredConnection = IsAutoDiscoveredConnection = profileWrapper.IsAutoDiscoveredConnection;

            _oldIsIpAddressOrHostname = IsIpAddressOrHostname = profileWrapper.IsIpAddressOrHostname;

            _oldIsServerGroupList = IsServerGroupList = profileWrapper.IsServerGroupList;
        }
        #endregion
    }
}
