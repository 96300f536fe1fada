/*
 * Connection options tab that chooses between letting the user pick a server and connecting
 * automatically to one chosen group or server. The constructor seeds both modes and the manual and
 * auto-detect flags from the profile wrapper, fills the target list, restores the saved target and
 * takes a snapshot. The server groups tab calls RefreshGroupsCollection when groups change.
 * IsValid blocks automatic mode with no target, and IsModified compares against the snapshot and
 * against the wrapper's stored connection item. WriteChanges sends the settings to
 * Rx300.SaveConnectionSettings and then takes a new snapshot.
 */
using TeldaLio.Models;
using static TeldaLio.Utilites.Enums;
using TeldaLio.Views.Dialogs;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace TeldaLio.ViewModels.Devices.Profile.Rx300
{
    public class Rx300ProfileConnectionOptionsViewModel : ProfileOptionTab
    {
       #region Fields

        private ProfileWrapper _profileWrapper;

        #region Initial values

        /// <summary>
        /// The baseline values are set by SetInitialProperties at construction and after each save.
        /// </summary>
        private bool _oldIsUserSelect;
        private bool _oldIsConnectAutomatically;
        private bool _oldShowAutoDetectedServers;
        private bool _oldAllowManualServerConnections;        

        #endregion

        #endregion

        #region Properties

        /// <summary>
        /// IsUserSelect and IsConnectAutomatically are separate fields. The constructor sets them
        /// as opposites, and nothing in this class keeps them opposite afterwards.
        /// </summary>
        private bool _isUserSelect;
        public bool IsUserSelect
        {
            get
            {
                return _isUserSelect;
            }
            set
            {
                _isUserSelect = value;
                OnPropertyChanged("IsUserSelect");
            }
        }

        private bool _isConnectAutomatically;
        public bool IsConnectAutomatically
        {
            get
            {
                return _isConnectAutomatically;
            }
            set
            {
                _isConnectAutomatically = value;
                OnPropertyChanged("IsConnectAutomatically");
            }
        }        
        
        /// <summary>
        /// These two properties raise no change notification.
        /// </summary>
        public bool ShowAutoDetectedServers { get; set; }
        public bool AllowManualServerConnections { get; set; }        

        /// <summary>
        /// Group entries come first and server entries follow, both here and after each refresh.
        /// </summary>
        public ObservableCollection<AutomaticConnectionItem> GroupsAndServersCollection { get; set; }

        private AutomaticConnectionItem _selectedGroupOrServer;
        public AutomaticConnectionItem SelectedGroupOrServer
        {
            get
            {
                return _selectedGroupOrServer;
            }
            set
            {
                _selectedGroupOrServer = value;
                OnPropertyChanged("SelectedGroupOrServer");
            }
        }

        #endregion        

        private void SetInitialProperties()
        {
            _oldIsUserSelect = IsUserSelect;
            _oldIsConnectAutomatically = IsConnectAutomatically;
            _oldShowAutoDetectedServers = ShowAutoDetectedServers;
            _oldAllowManualServerConnections = AllowManualServerConnections;
        }
        
        #region Methods

        protected override void WriteChanges()
        {
            // With no target selected, the save gets an empty name, the type "group" and an empty
            // address.
            string connectedItemName = string.Empty;
            bool isServer = false;
            string ipAdress = string.Empty;

            if (SelectedGroupOrServer != null)
            {
                connectedItemName = SelectedGroupOrServer.Name;
                isServer = SelectedGroupOrServer.Type == AutomaticConnectionType.Server;
                ipAdress = SelectedGroupOrServer.IpAdressStr;
            }               

            // The target type is sent as the text "server" or "group". IsUserSelect itself is not
            // passed, only IsConnectAutomatically.
            _profileWrapper.Rx300.SaveConnectionSettings(IsConnectAutomatically, ShowAutoDetectedServers, AllowManualServerConnections, connectedItemName, isServer ? "server" : "group", ipAdress);
            SetInitialProperties();
        }

        public override bool IsModified()
        {
            // A change of mode alone is enough to report a modification.
            bool isModified = _oldIsUserSelect != IsUserSelect;

            if (!isModified)
            {
                // In user-select mode only the two server list flags are compared, and the target
                // is ignored.
                if (IsUserSelect)
                {
                    isModified = _oldShowAutoDetectedServers != ShowAutoDetectedServers ||
                                 _oldAllowManualServerConnections != AllowManualServerConnections;
                }
                else if (IsConnectAutomatically)
                {
                    // The target is compared with the wrapper's stored item rather than a
                    // snapshot. With neither mode set, the method returns false.
                    var oldSelectedItem = _profileWrapper.Rx300.SelectedConnectionItem;

                    if (oldSelectedItem == null && SelectedGroupOrServer == null)
                    {
                        return false;
                    }

                    // Exactly one side being null counts as a change, for example a target chosen
                    // where none was saved.
                    if ((oldSelectedItem != null && SelectedGroupOrServer == null) ||
                        (oldSelectedItem == null && SelectedGroupOrServer != null))
                    {
                        return true;
                    }

                    if (oldSelectedItem == null && SelectedGroupOrServer == null)
                    {
                        return false;
                    }

                    // Both items are non-null here, and a difference in type, name or address
                    // counts as modified.
                    isModified = oldSelectedItem.Type != SelectedGroupOrServer.Type || oldSelectedItem.Name != SelectedGroupOrServer.Name ||
                                 oldSelectedItem.IpAdressStr != SelectedGroupOrServer.IpAdressStr;
                }
            }         

            return isModified;
        }

        public override bool IsValid()
        {
            // As a side effect this shows a warning dialog before returning false.
            if (IsConnectAutomatically && SelectedGroupOrServer == null)
            {
                WarningDialogView.ShowWarningDialog("Please, select group or server to connect automatically.", "");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Rebuilds the list with the passed groups first and then the wrapper's non-empty servers,
        /// and keeps the selection if an equal item is still present.
        /// </summary>
        public void RefreshGroupsCollection(List<AutomaticConnectionItem> newGroupsAndServersCollection)
        {
            // The selection is captured before Clear so it can be matched again against the new
            // items.
            var oldSelectedItem = SelectedGroupOrServer;

            GroupsAndServersCollection.Clear();

            foreach (var item in newGroupsAndServersCollection)
            {
                GroupsAndServersCollection.Add( item );
            }

            foreach (var item in _profileWrapper.Rx300.GetNotEmptyServers())
            {
                GroupsAndServersCollection.Add(item);
            }

            if (oldSelectedItem != null)
            {
                // If no equal item exists in the new list, FirstOrDefault sets the selection to
                // null, which clears the target.
                SelectedGroupOrServer = GroupsAndServersCollection.FirstOrDefault(x => x.Equals(oldSelectedItem));
            }
        }

        #endregion

        #region .ctor

        public Rx300ProfileConnectionOptionsViewModel(ProfileWrapper profileWrapper)
        {
            TabCaption = (string)Application.Current.Resources["ProfileConnections"]; ;

            _profileWrapper = profileWrapper;                        

            // Both values come from the same wrapper flag, so exactly one mode is on at
            // construction.
            IsUserSelect = !_profileWrapper.IsAutoconnectToGroup;
            IsConnectAutomatically = _profileWrapper.IsAutoconnectToGroup;
            ShowAutoDetectedServers = _profileWrapper.IsAutoDiscoveredConnection;
            AllowManualServerConnections = _profileWrapper.IsServerGroupList;

            GroupsAndServersCollection = new ObservableCollection<AutomaticConnectionItem>();

            foreach (var item in profileWrapper.Rx300.GetNotEmptyGroupsAndServers())
            {
                GroupsAndServersCollection.Add(item);
            }           

            SelectedGroupOrServer = profileWrapper.Rx300.SelectedConnectionItem;

            if (SelectedGroupOrServer != null)
            {
                // A target of Unknown type, or a group whose name is empty or whitespace, is
                // discarded, which leaves no target selected.
                if (SelectedGroupOrServer.Type == AutomaticConnectionType.Unknown || 
                    (SelectedGroupOrServer.Type == AutomaticConnectionType.Group && (string.IsNullOrEmpty(SelectedGroupOrServer.Name) || string.IsNullOrWhiteSpace(SelectedGroupOrServer.Name))))
                {
                    SelectedGroupOrServer = null;
                }
                else if (!GroupsAndServersCollection.Contains(SelectedGroupOrServer))
                {
                    if (SelectedGroupOrServer.Type == AutomaticConnectionType.Group)
                    {
                        GroupsAndServersCollection.Insert(0, SelectedGroupOrServer);
                    }
                    else
                    {
                        GroupsAndServersCollection.Add(SelectedGroupOrServer);
                    }
                }
            }                                                            

            // The snapshot is taken only after the selection has been cleaned up, so the
            // adjustments above do not count as user changes.
            SetInitialProperties();
        }
        #endregion
    }
}
