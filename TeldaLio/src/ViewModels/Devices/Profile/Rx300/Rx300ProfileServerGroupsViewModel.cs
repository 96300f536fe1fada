/*
 * Drives the tab for editing a profile's server groups, with a groups list and a servers list that
 * shows the subitems of the single selected group. Selection and collection changes in the groups
 * list go through one handler. It rebuilds the selection lists, refills the servers list and sets
 * which add, delete and move buttons are enabled. Edits change the view-model collections and the
 * ServerGroupModel lists directly, and removals and server additions raise
 * OnServerGroupsCollectionChanged. A snapshot taken at load and after each save lets IsModified
 * compare groups and servers by position. WriteChanges writes them back to the profile in
 * displayed order.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Text.RegularExpressions;

using TeldaLio.Models;
using TeldaLio.ViewModels.Common;
using TeldaLio.Views.Dialogs;
using static TeldaLio.Utilites.Enums;
using System.Net.NetworkInformation;
using TeldaLio.Utilites.CustomEventArgs;
using TeldaLio.Utilites.Interfaces;
using TeldaLio.Views.Dialogs.Rx300;

namespace TeldaLio.ViewModels.Devices.Profile.Rx300
{
    public class Rx300ProfileServerGroupsViewModel : ProfileOptionTab
    {
        #region Events

        /// <summary>
        /// Raised after a group is removed or servers are added or removed. The args list only the
        /// groups that hold at least one server.
        /// </summary>
        public event EventHandler<ServerGroupWithServersEventArgs> OnServerGroupsCollectionChanged;

        #endregion

        #region Props

        private ProfileWrapper _profileWrapper;

        public GroupsListViewModel GroupsListViewModel { get; set; }

        public GroupsListViewModel ServersListViewModel { get; set; }
        

        /// <summary>
        /// Groups currently selected. The buttons and the servers list act only when it holds
        /// exactly one.
        /// </summary>
        private List<Utilites.Interfaces.IGroupsListViewItem> _selectedServerGroupsList;
        /// <summary>
        /// Servers selected in the displayed group. Only SetSelectedServersList fills it.
        /// </summary>
        private List<Utilites.Interfaces.IGroupsListViewItem> _selectedServersList;

        /// <summary>
        /// Snapshot of group names and server lists as last loaded or saved. IsModified compares
        /// against it by position.
        /// </summary>
        private List<ServerGroupModel> _initialServerGroupsState;

        private bool _isServersListEnabled = false;
        public bool IsServersListEnabled
        {
            get
            {
                return _isServersListEnabled;
            }
            set
            {
                _isServersListEnabled = value;
                OnPropertyChanged("IsServersListEnabled");
            }
        }

        #endregion

        #region Methods

        #region Gorups Methods

        #region Event Handling Methods

        /// <summary>
        /// selectedIndex is 1-based. With three groups, the first gives 1 (up off, down on) and the
        /// last gives 3 (up on, down off). Zero or several selected groups disable delete and both
        /// moves.
        /// </summary>
        private void UpdateGroupsButtons()
        {
            if (_selectedServerGroupsList.Count == 1)
            {
                GroupsListViewModel.IsDeleteButtonEnabled = true;
                int selectedIndex = GroupsListViewModel.ItemsList.IndexOf(_selectedServerGroupsList.First()) + 1;
                int endIndex = GroupsListViewModel.ItemsList.Count;
                GroupsListViewModel.IsMoveUpButtonEnabled = selectedIndex > 1;
                GroupsListViewModel.IsMoveDownButtonEnabled = selectedIndex < endIndex;
            }
            else
            {
                GroupsListViewModel.IsDeleteButtonEnabled = false;
                GroupsListViewModel.IsMoveDownButtonEnabled = false;
                GroupsListViewModel.IsMoveUpButtonEnabled = false;
            }
        }

        /// <summary>
        /// Uses the item's IsFirst and IsLast flags instead of indexes. Any selection other than
        /// exactly one server disables both moves.
        /// </summary>
        private void UpdateMoveUpDownButtons()
        {
            bool isMoveUpEnabled = false;
            bool isMoveDownEnabled = false;

            if (_selectedServersList.Count == 1)
            {
                ServerGroupItemViewModel selectedItem = (ServerGroupItemViewModel)_selectedServersList[0];
                isMoveUpEnabled = !selectedItem.IsFirst;
                isMoveDownEnabled = !selectedItem.IsLast;
            }

            ServersListViewModel.IsMoveUpButtonEnabled = isMoveUpEnabled;
            ServersListViewModel.IsMoveDownButtonEnabled = isMoveDownEnabled;
        }

        #endregion

        #region Gorups Methods

        /// <summary>
        /// Handles two cases. A click on a group item sends the group view model as sender; any
        /// other change to the groups list re-reads selection from each item's IsSelected flag. The
        /// steps after that must run in order: the servers list is refilled before the move and
        /// delete buttons read _selectedServersList.
        /// </summary>
        private void OnServeGroupSelectionOrCollectionChanged(object sender, EventArgs e)
        {
            if (sender is Rx300ServerGroupViewModel)
            {
                // CLICK ON LIST VIEW ITEM
                _selectedServerGroupsList.Clear();
                Utilites.Interfaces.IGroupsListViewItem selectedItem = (Utilites.Interfaces.IGroupsListViewItem)sender;
                // Read before the loop below, because the loop clears IsSelected on every group,
                // including this one.
                bool isThisItemSelected = selectedItem.IsSelected;

                // Clears groups and their servers in every group. A click therefore leaves at most
                // one group selected, and the refilled servers list starts with no server
                // selected.
                foreach (Utilites.Interfaces.IGroupsListViewItem groupItem in GroupsListViewModel.ItemsList)
                {
                    foreach (Utilites.Interfaces.IGroupsListViewItem serverItem in groupItem.SubItems)
                    {
                        serverItem.IsSelected = false;
                    }
                    groupItem.IsSelected = false;
                }

                if (isThisItemSelected)
                {
                    selectedItem.IsSelected = true;
                    _selectedServerGroupsList.Add(selectedItem);
                }
            }
            else
            {
                // CHANGE COLLECTION
                _selectedServerGroupsList.Clear();

                foreach (Utilites.Interfaces.IGroupsListViewItem item in GroupsListViewModel.ItemsList)
                {
                    if (item.IsSelected)
                    {
                        _selectedServerGroupsList.Add(item);
                    }
                }
            }

            // The servers list can be used only while a group is selected.
            IsServersListEnabled = _selectedServerGroupsList.Count > 0;

            UpdateGroupsButtons();

            SetSelectedServersList();

            UpdateMoveUpDownButtons();

            ServersListViewModel.IsDeleteButtonEnabled = _selectedServersList.Count > 0;
        }

        private void AddNewServerGroup()
        {
            // The regex accepts only names made of one or more letters, digits, underscores,
            // hashes or hyphens.
            AddEditDialogView addEditDialogView = new AddEditDialogView(
                64,
                "Add New Server Group",
                "",
                "",
                "Enter Group Name",
                "Add",
                "Cancel",
                new Regex(@"^[a-zA-Z0-9_#-]+$"));

            if (addEditDialogView.ShowDialog() == true)
            {
                // The duplicate check compares each group's Value text exactly, so names that
                // differ only in case are both allowed. A new group is only added to the list; it
                // reaches the profile on WriteChanges.
                string newServerGroupName = addEditDialogView.Value;

                if (String.IsNullOrEmpty(newServerGroupName))
                {
                    WarningDialogView.ShowWarningDialog("Server group name is empty.", "");
                }
                else if (GroupsListViewModel.ItemsList.Any(x => ((Rx300ServerGroupViewModel)x).Value.ToString() == newServerGroupName))
                {
                    WarningDialogView.ShowWarningDialog("Server group name already exists.", "");
                }
                else
                {
                    ServerGroupModel serverGroupModel = new ServerGroupModel(newServerGroupName);
                    GroupsListViewModel.ItemsList.Add(new Rx300ServerGroupViewModel(serverGroupModel));
                }
            }
        }

        private void RemoveServerGroup()
        {
            // First() throws on an empty selection. UpdateGroupsButtons enables delete only when
            // exactly one group is selected.
            ServerGroupViewModel selectedGroup = (ServerGroupViewModel)_selectedServerGroupsList.First();


            WarningDialogView warningDlg = new WarningDialogView("vSpace Console", String.Format("Are you sure you want to remove {0}?", selectedGroup.Value), "Remove", "Cancel");

            if (warningDlg.ShowDialog() == true)
            {
                GroupsListViewModel.ItemsList.Remove(selectedGroup);

                FireChangeEvent();
            }
        }

        /// <summary>
        /// Builds the list in display order. Example: groups A (2 servers), B (0) and C (1) give
        /// items A and C, each of type Group with an empty third argument.
        /// </summary>
        private void FireChangeEvent()
        {
            ServerGroupWithServersEventArgs eventArgs = new ServerGroupWithServersEventArgs();
            eventArgs.NewGroupsCollection = new List<AutomaticConnectionItem>();
            foreach (IGroupsListViewItem groupItem in GroupsListViewModel.ItemsList)
                if (groupItem.SubItems.Count > 0)
                     eventArgs.NewGroupsCollection.Add(new AutomaticConnectionItem(((ServerGroupViewModel)groupItem).ServerGroupModel.GroupName, AutomaticConnectionType.Group,""));

            OnServerGroupsCollectionChanged?.Invoke(this, eventArgs);
        }

        #endregion

        #region Groups Check Methods

        /// <summary>
        /// The copy gets its own Servers list. Later adds, removals and reorders in the live group
        /// leave the snapshot unchanged.
        /// </summary>
        private void AddToItitialState(ServerGroupModel serverGroupModel)
        {
            ServerGroupModel copyGroupModel = new ServerGroupModel(serverGroupModel.GroupName);
            foreach (ServerModel server in serverGroupModel.Servers)
            {
                copyGroupModel.Servers.Add(server);
            }

            _initialServerGroupsState.Add(copyGroupModel);
        }

        /// <summary>
        /// Rebuilds the snapshot from the profile wrapper's groups. After WriteChanges, IsModified
        /// sees no difference until the next edit.
        /// </summary>
        private void UpdateInitialState()
        {
            _initialServerGroupsState = new List<ServerGroupModel>();

            foreach (ServerGroupModel serverGroup in _profileWrapper.GetServerGroups())
            {
                AddToItitialState(serverGroup);
            }
        }

        #endregion

        #region Groups Init Methods

        /// <summary>
        /// The handler is attached before the groups are added, so selection and collection changes
        /// during loading already go through it. Each group's servers become subitems that keep a
        /// reference to their group's model, and server edits use it to update the model.
        /// </summary>
        private void InitServerGroupsList()
        {
            _selectedServerGroupsList = new List<IGroupsListViewItem>();

            GroupsListViewModel.SelectionOrCollectionChanged += OnServeGroupSelectionOrCollectionChanged;

            foreach (ServerGroupModel serverGroup in _profileWrapper.Rx300.GetProfileServersGroups())
            {
                ServerGroupViewModel groupViewModel = new Rx300ServerGroupViewModel(serverGroup);
                GroupsListViewModel.ItemsList.Add(groupViewModel);

                AddToItitialState(serverGroup);

                foreach (ServerModel server in serverGroup.Servers)
                {
                    groupViewModel.SubItems.Add(new Rx300ServerGroupItemViewModel(server, groupViewModel.SubItems, serverGroup));
                }
            }

            // Runs with the selection still empty, so delete and both move buttons start disabled.
            UpdateGroupsButtons();

            GroupsListViewModel.OnAddItemEvent += delegate (object s, EventArgs e)
                        {
                            AddNewServerGroup();
                        };

            GroupsListViewModel.OnRemoveItemEvent += delegate (object s, EventArgs e)
                        {
                            RemoveServerGroup();
                        };
        }
        #endregion

        #endregion

        #region Servers Methods

        #region Event Handling Methods

        /// <summary>
        /// Refills the servers list from scratch with the subitems of the one selected group, and
        /// keeps the selected ones in _selectedServersList. With no group or several groups
        /// selected, the list stays empty.
        /// </summary>
        private void SetSelectedServersList()
        {
            //SELECT SERVERS
            _selectedServersList.Clear();

            if (ServersListViewModel.ItemsList.Count > 0)
            {
                ServersListViewModel.ItemsList.Clear();
            }
            if (_selectedServerGroupsList.Count == 1)
            {
                Rx300ServerGroupViewModel selectedServerGroup = (Rx300ServerGroupViewModel)_selectedServerGroupsList.First();

                foreach (Rx300ServerGroupItemViewModel serverItem in selectedServerGroup.SubItems)
                {
                    ServersListViewModel.ItemsList.Add(serverItem);

                    if (serverItem.IsSelected)
                    {
                        _selectedServersList.Add(serverItem);
                    }
                }
            }
        }

        #endregion

        #region Servers Add

        /// <summary>
        /// Needs at least one entry from the dialog. With exactly one entry, its trimmed address
        /// and name must both be non-empty. If the name matches a server in the selected group, the
        /// new server is added only when the user confirms the replace. The old server is then
        /// removed from both the model and the view, and the new one goes to the end of the list,
        /// not to the old position. Model and view lists are updated together, since IsModified and
        /// WriteChanges read the model.
        /// </summary>
        private void AddServerToGroup()
        {
            AddServerToGroupDialogView dialog = new AddServerToGroupDialogView(_profileWrapper);
            if (dialog.ShowDialog() == true)
            {
                // ADD
                // GET DATA
                string newServerName;
                var infoList = dialog.AddServerToGroupDialogViewModel.ServerInfoList;
                if (infoList.Count < 1)
                {
                    WarningDialogView.ShowWarningDialog("Server not selected.", "");
                }
                else
                {
                    newServerName = String.Empty;
                    string newServerAddressStr = String.Empty;
                    if (infoList.Count == 1)
                    {
                        AutomaticConnectionItem info = infoList.First();

                        newServerAddressStr =  info.IpAdressStr.Trim();
                        if (String.IsNullOrEmpty(newServerAddressStr))                        
                        {
                            WarningDialogView.ShowWarningDialog("Server address is empty.", "");
                            return;
                        }

                        newServerName = info.Name.Trim();
                        if (String.IsNullOrEmpty(newServerName))
                        {
                            WarningDialogView.ShowWarningDialog("Server name is empty.", "");
                            return;
                        }
                    }

                    if (_selectedServerGroupsList.Count == 1)
                    {
                        Rx300ServerGroupViewModel selectedServerGroup = (Rx300ServerGroupViewModel)_selectedServerGroupsList.First();
                        ObservableCollection<Utilites.Interfaces.IGroupsListViewItem> serverList = selectedServerGroup.SubItems;

                        Rx300ServerGroupItemViewModel serverExisted = (Rx300ServerGroupItemViewModel)serverList.FirstOrDefault(x => ((ServerModel)((Rx300ServerGroupItemViewModel)x).Value).ServerName == newServerName);
                        if (serverExisted != null)
                        {
                            string msg = "Server name already exists." + Environment.NewLine + "Do you want to replace it?";
                            WarningDialogView warningDialog = new WarningDialogView("vSpace Console", msg, "Yes", "No");
                            if (warningDialog.ShowDialog() == true)
                            {
                                serverExisted.ServerGroupModel.Servers.Remove((ServerModel)serverExisted.Value);
                                serverExisted.RemoveFromGroup();

                                ServerModel newServerModel = new ServerModel(newServerName, newServerAddressStr);
                                selectedServerGroup.SubItems.Add(new Rx300ServerGroupItemViewModel(newServerModel,
                                    selectedServerGroup.SubItems, selectedServerGroup.ServerGroupModel));
                                selectedServerGroup.ServerGroupModel.Servers.Add(newServerModel);
                            }
                        }
                        else
                        {
                            ServerModel newServerModel = new ServerModel(newServerName, newServerAddressStr);
                            selectedServerGroup.SubItems.Add(new Rx300ServerGroupItemViewModel(newServerModel,
                                selectedServerGroup.SubItems, selectedServerGroup.ServerGroupModel));
                            selectedServerGroup.ServerGroupModel.Servers.Add(newServerModel);
                        }

                        // Raised whether or not a replace was confirmed, as long as one group is
                        // selected.
                        FireChangeEvent();
                    }
                }
            }
        }

        #endregion

        #region Groups Up Down


        /// <summary>
        /// Example: the group at index 2 is removed and reinserted at 1. The first group does not
        /// move.
        /// </summary>
        private void MoveGroupUp()
        {
            if (_selectedServerGroupsList.Count == 1)
            {
                Rx300ServerGroupViewModel selectedGroup = (Rx300ServerGroupViewModel)_selectedServerGroupsList.First();
                var itemOldIndex = GroupsListViewModel.ItemsList.IndexOf(selectedGroup);
                if (itemOldIndex > 0)
                {
                    GroupsListViewModel.ItemsList.RemoveAt(itemOldIndex);
                    GroupsListViewModel.ItemsList.Insert(itemOldIndex - 1, selectedGroup);
                }
            }
        }

        /// <summary>
        /// Example: with three groups, the one at index 1 is removed and reinserted at 2, which
        /// after the removal is the end of the list. The last group does not move.
        /// </summary>
        private void MoveGroupDown()
        {
            if (_selectedServerGroupsList.Count == 1)
            {
                Rx300ServerGroupViewModel selectedGroup = (Rx300ServerGroupViewModel)_selectedServerGroupsList.First();
                var itemOldIndex = GroupsListViewModel.ItemsList.IndexOf(selectedGroup);
                int listEnd = GroupsListViewModel.ItemsList.Count;
                if (itemOldIndex + 1 < listEnd)
                {
                    GroupsListViewModel.ItemsList.RemoveAt(itemOldIndex);
                    GroupsListViewModel.ItemsList.Insert(itemOldIndex + 1, selectedGroup);
                }
            }
        }

        #endregion

        #endregion

        #region TabBaseOverride
        /// <summary>
        /// Writes groups in their displayed order, so a move alone changes the saved profile.
        /// </summary>
        protected override void WriteChanges()
        {
            var groupsModelsList = GroupsListViewModel.ItemsList.Cast<ServerGroupViewModel>().Select(x => x.ServerGroupModel).ToList();
            _profileWrapper.Rx300.RewriteGroups(groupsModelsList);

            UpdateInitialState();
        }

        /// <summary>
        /// Compares by position, so reordering groups or servers counts as a change. Example: saved
        /// [A, B] shown as [B, A] fails the name check at index 0 and returns true. Servers are
        /// compared with Equals.
        /// </summary>
        public override bool IsModified()
        {
            if (_initialServerGroupsState.Count != GroupsListViewModel.ItemsList.Count)
            {
                return true;
            }

            for (int i = 0; i < GroupsListViewModel.ItemsList.Count; i++)
            {
                ServerGroupModel serverGroup = ((ServerGroupViewModel)GroupsListViewModel.ItemsList[i]).ServerGroupModel;

                if (serverGroup.GroupName != _initialServerGroupsState[i].GroupName)
                {
                    return true;
                }
                    
                if (serverGroup.Servers.Count != _initialServerGroupsState[i].Servers.Count)
                {
                    return true;
                }
                    
                for (int j = 0; j < serverGroup.Servers.Count; j++)
                {
                    if (!serverGroup.Servers[j].Equals(_initialServerGroupsState[i].Servers[j]))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// This tab reports itself valid in every state.
        /// </summary>
        public override bool IsValid()
        {
            return true;
        }
        #endregion

        /// <summary>
        /// Acts only when exactly one server is selected. The item itself does the move.
        /// </summary>
        public void MoveServerUpInGroup()
        {
            if (_selectedServersList.Count == 1)
            {
                ServerGroupItemViewModel selectedServer = (ServerGroupItemViewModel)_selectedServersList[0];
                selectedServer.MoveUp();
            }
        }

        public void MoveServerDownInGroup()
        {
            if (_selectedServersList.Count == 1)
            {
                ServerGroupItemViewModel selectedServer = (ServerGroupItemViewModel)_selectedServersList[0];
                selectedServer.MoveDown();
            }
        }

        /// <summary>
        /// Loops over a separate list, so changes to _selectedServersList while items are removed
        /// do not disturb the loop. Each server is removed from its group model and from the view.
        /// </summary>
        public void RemoveServersFromGroup()
        {
            List<ServerGroupItemViewModel> selectedServers = _selectedServersList.Cast<ServerGroupItemViewModel>().ToList();

            foreach (ServerGroupItemViewModel selectedServer in selectedServers)
            {
                selectedServer.ServerGroupModel.Servers.Remove((ServerModel)selectedServer.Value);
                selectedServer.RemoveFromGroup();
            }

            FireChangeEvent();
        }

        #endregion

        #region Ctors

        /// <summary>
        /// The collections and move handlers are set up before InitServerGroupsList. Its loading
        /// can already raise the selection handler, which uses the servers list and
        /// _selectedServersList.
        /// </summary>
        public Rx300ProfileServerGroupsViewModel(ProfileWrapper profileWrapper)
            : base()
        {
            // The caption comes from the application's resources under the key ProfileServerGroup.
            TabCaption = (string)Application.Current.Resources["ProfileServerGroup"];

            _profileWrapper = profileWrapper;
          
            _initialServerGroupsState = new List<ServerGroupModel>();

            GroupsListViewModel = new GroupsListViewModel();
            GroupsListViewModel.UpDownButtonVisibility = Visibility.Visible;

            ServersListViewModel = new GroupsListViewModel();
            ServersListViewModel.UpDownButtonVisibility = Visibility.Visible;
            _selectedServersList = new List<Utilites.Interfaces.IGroupsListViewItem>();

            GroupsListViewModel.OnMoveUp += delegate (object s, EventArgs e)
            {
                MoveGroupUp();
            };
            
            GroupsListViewModel.OnMoveDown += delegate (object s, EventArgs e)
            {
                MoveGroupDown();
            };

            InitServerGroupsList();

            ServersListViewModel.OnMoveUp += delegate (object s, EventArgs e)
            {
                MoveServerUpInGroup();
            };

            ServersListViewModel.OnMoveDown += delegate (object s, EventArgs e)
            {
                MoveServerDownInGroup();
            };

            ServersListViewModel.OnRemoveItemEvent += delegate (object s, EventArgs e)
            {
                RemoveServersFromGroup();
            };

            ServersListViewModel.OnAddItemEvent += delegate (object s, EventArgs e)
            {
                AddServerToGroup();
            };
        }

        #endregion
    }
}
