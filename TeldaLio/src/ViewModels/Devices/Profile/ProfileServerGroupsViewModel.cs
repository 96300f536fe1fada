/*
 * Edits the server groups of a profile or device in two lists. The server list has one node for
 * the servers the wrapper reports and one for servers found only in groups. The group list has one
 * row per group, holding its servers as sub-items. Selected servers are added to the one selected
 * group, removed, or reordered within it, and groups are added or removed through dialogs. Edits
 * that change which groups hold servers raise OnServerGroupsCollectionChanged, and WriteChanges
 * saves the group models through the wrapper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using TeldaLio.Models;
using TeldaLio.Utilites.CustomEventArgs;
using TeldaLio.Utilites.Interfaces;
using TeldaLio.ViewModels.Common;
using TeldaLio.Views.Dialogs;
using static TeldaLio.Utilites.Enums;

namespace TeldaLio.ViewModels.Devices.Profile
{
    /// <summary>
    /// Server groups tab of the L300 family: the servers the device (or the manager) sees on one
    /// side, the profile's groups with their servers on the other.
    /// </summary>
    public class ProfileServerGroupsViewModel : ProfileOptionTab
    {
        private ProfileWrapper _profileWrapper;
        private ServerTypeViewModel _visibleServers;
        private ServerTypeViewModel _addedServers;

        public event EventHandler<ServerGroupCollectionChangedEventArgs> OnServerGroupsCollectionChanged;

        public GroupsListViewModel ServersListViewModel { get; set; }

        public GroupsListViewModel GroupsListViewModel { get; set; }

        /// <summary>
        /// The selection handler deselects the other groups when one becomes selected, so callers
        /// take FirstOrDefault.
        /// </summary>
        private IEnumerable<ServerGroupViewModel> SelectedGroups => GroupsListViewModel.ItemsList.Cast<ServerGroupViewModel>().Where(x => x.IsSelected);

        /// <summary>
        /// Collects selected servers across all groups, not just the selected group, as a list so
        /// callers can check its Count.
        /// </summary>
        private List<ServerGroupItemViewModel> SelectedGroupServers => GroupsListViewModel.ItemsList.SelectMany(x => x.SubItems).Cast<ServerGroupItemViewModel>().Where(x => x.IsSelected).ToList();

        /// <summary>
        /// Rebuilds the server list: the visible servers, then group servers not among them.
        /// </summary>
        private void FillServersList()
        {
            // Both nodes are emptied first, so each refresh rebuilds the list instead of appending
            // to it.
            _visibleServers.SubItems.Clear();
            _addedServers.SubItems.Clear();

            var visible = _profileWrapper.GetServerNameList().Select(x => new ServerModel(x.ServerName, "")).ToList();
            foreach (var server in visible)
                _visibleServers.SubItems.Add(new ServerListViewItemViewModel(server, GroupsListViewItemType.ServerVisibleByManager));

            // Distinct removes repeats among group servers, and any server already in the visible
            // list is skipped. Only the rest go under the added-manually node.
            foreach (var server in GroupsListViewModel.ItemsList.Cast<ServerGroupViewModel>().SelectMany(x => x.ServerGroupModel.Servers).Distinct())
                if (!visible.Contains(server))
                    _addedServers.SubItems.Add(new ServerListViewItemViewModel(server, GroupsListViewItemType.ServerAddedManually));
        }

        private void RefreshServersList()
        {
            _profileWrapper.RefreshDiscoveredServerList();
            FillServersList();
        }

        private void AddNewServerGroup()
        {
            // Group names allow up to 64 letters, digits, underscores, hash signs and hyphens,
            // with no spaces. The duplicate check below compares the entered text exactly, so a
            // difference in case makes a different name. A new group has no servers, so no change
            // event is raised.
            var dialog = new AddEditDialogView(64, "Add New Server Group", "", "", "Enter Group Name", "Add", "Cancel", new Regex(@"^[a-zA-Z0-9_#-]+$"));
            if (dialog.ShowDialog() != true)
                return;

            if (GroupsListViewModel.ItemsList.Cast<ServerGroupViewModel>().Any(x => x.ServerGroupModel.GroupName == dialog.Value))
            {
                WarningDialogView.ShowWarningDialog("Server group name already exists.", "");
                return;
            }

            GroupsListViewModel.ItemsList.Add(new ServerGroupViewModel(new ServerGroupModel(dialog.Value)));
        }

        private void RemoveServerGroup()
        {
            var selectedGroup = SelectedGroups.FirstOrDefault();
            if (selectedGroup == null)
                return;

            // Only the first selected group is removed, after a confirmation. The change event
            // follows because the removed group may have held servers.
            var warningDlg = new WarningDialogView("vSpace Console", String.Format("Are you sure you want to remove {0}?", selectedGroup.Value), "Remove", "Cancel");
            if (warningDlg.ShowDialog() == true)
            {
                GroupsListViewModel.ItemsList.Remove(selectedGroup);
                FireChangeEvent();
            }
        }

        /// <summary>
        /// A click on a group leaves it the only selected group; servers inside groups are
        /// selected freely.
        /// </summary>
        private void OnGroupsSelectionOrCollectionChanged(object sender, EventArgs e)
        {
            // A group that has just become selected clears the selection of every other group.
            // Other senders, such as server rows or collection changes, only update the delete
            // button.
            if (sender is ServerGroupViewModel && ((ServerGroupViewModel)sender).IsSelected)
            {
                foreach (var group in GroupsListViewModel.ItemsList)
                    if (group != sender) group.IsSelected = false;
            }

            // Only a selected group enables the delete button; selected servers inside groups do
            // not.
            GroupsListViewModel.IsDeleteButtonEnabled = SelectedGroups.Any();
        }

        /// <summary>
        /// Tells the connection tab which groups hold at least one server.
        /// </summary>
        private void FireChangeEvent()
        {
            var eventArgs = new ServerGroupCollectionChangedEventArgs();
            // Only groups with at least one sub-item are reported: group A with two servers and
            // group B with none give the list [A].
            eventArgs.NewGroupsCollection = GroupsListViewModel.ItemsList.Cast<ServerGroupViewModel>()
                .Where(x => x.SubItems.Count > 0).Select(x => x.ServerGroupModel.GroupName).ToList();

            OnServerGroupsCollectionChanged?.Invoke(this, eventArgs);
        }

        /// <summary>
        /// Adds the selected servers of the list to the selected group.
        /// </summary>
        public void MoveServersToGroup()
        {
            var selectedGroup = SelectedGroups.FirstOrDefault();
            if (selectedGroup == null)
            {
                WarningDialogView.ShowWarningDialog("Please, select server group.", "");
                return;
            }

            // The selected rows of both nodes are copied to a list before the loop, and each row
            // is deselected once it is added to the group.
            foreach (var server in _visibleServers.SubItems.Concat(_addedServers.SubItems).Where(x => x.IsSelected).Cast<ServerListViewItemViewModel>().ToList())
            {
                selectedGroup.AddServer(server);
                server.IsSelected = false;
            }

            FireChangeEvent();
        }

        public void RemoveServersFromGroup()
        {
            foreach (var server in SelectedGroupServers)
            {
                // The server is removed from the group model, which is what WriteChanges saves,
                // and the row is told to leave its group. FireChangeEvent then counts the
                // sub-items that remain.
                server.ServerGroupModel.Servers.Remove((ServerModel)server.Value);
                server.RemoveFromGroup();
            }

            FireChangeEvent();
        }

        public void MoveServerUpInGroup()
        {
            var selected = SelectedGroupServers;
            // Reordering works only when exactly one server across all groups is selected and it
            // is not already first; otherwise nothing happens.
            if (selected.Count == 1 && !selected[0].IsFirst)
                selected[0].MoveUp();
        }

        public void MoveServerDownInGroup()
        {
            var selected = SelectedGroupServers;
            // Same rule as moving up, with the last position as the limit.
            if (selected.Count == 1 && !selected[0].IsLast)
                selected[0].MoveDown();
        }

        protected override void WriteChanges()
        {
            _profileWrapper.SaveServerGroups(GroupsListViewModel.ItemsList.Cast<ServerGroupViewModel>().Select(x => x.ServerGroupModel).ToList());
        }

        public ProfileServerGroupsViewModel(ProfileWrapper profileWrapper)
        {
            _profileWrapper = profileWrapper;
            TabCaption = (string)Application.Current.Resources["ProfileServerGroup"];

            GroupsListViewModel = new GroupsListViewModel();
            // Each stored group becomes a row. Each of its servers becomes a sub-item that keeps
            // references to the row's SubItems and to the group model.
            foreach (var serverGroup in profileWrapper.ReadServerGroups())
            {
                var groupViewModel = new ServerGroupViewModel(serverGroup);
                GroupsListViewModel.ItemsList.Add(groupViewModel);
                foreach (var server in serverGroup.Servers)
                    groupViewModel.SubItems.Add(new ServerGroupItemViewModel(server, groupViewModel.SubItems, serverGroup));
            }
            GroupsListViewModel.SelectionOrCollectionChanged += OnGroupsSelectionOrCollectionChanged;
            GroupsListViewModel.OnAddItemEvent += (s, e) => AddNewServerGroup();
            GroupsListViewModel.OnRemoveItemEvent += (s, e) => RemoveServerGroup();

            _visibleServers = new ServerTypeViewModel(GroupsListViewItemType.ServerTypeVisibleByManager);
            _addedServers = new ServerTypeViewModel(GroupsListViewItemType.ServerTypeAddedManually);
            ServersListViewModel = new GroupsListViewModel { AddRemoveButtonVisibility = Visibility.Collapsed, RefreshButtonVisibility = Visibility.Visible };
            ServersListViewModel.ItemsList.Add(_visibleServers);
            ServersListViewModel.ItemsList.Add(_addedServers);
            ServersListViewModel.OnRefreshList += (s, e) => RefreshServersList();
            // FillServersList runs last because it reads the group rows to find servers missing
            // from the visible list, and it needs both nodes to exist.
            FillServersList();
        }
    }
}
