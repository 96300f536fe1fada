/*
 * Drives a dialog that picks servers for a group, either by typing one name and address or by
 * selecting from a list of detected servers. The list is filled from ProfileWrapper's static
 * server names. If that list is empty at construction, or when the list's refresh button is used,
 * discovery runs on a background task and the items are rebuilt on the captured UI dispatcher.
 * Selection changes feed a private selected-items list that ServerInfoList reads. OK validates the
 * resulting entries and closes the owning window with a true dialog result; Cancel closes it with
 * false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using TeldaLio.Models;
using static TeldaLio.Utilites.Enums;
using TeldaLio.Utilites.Interfaces;
using TeldaLio.ViewModels.Common;
using TeldaLio.ViewModels.Devices.Profile.Rx300;
using TeldaLio.Views.Dialogs;

namespace TeldaLio.ViewModels.Dialogs.Rx300
{
    public class AddServerToGroupDialogViewModel : SimpleBaseViewModel
    {
        private ProfileWrapper _profileWrapper;
        private Dispatcher _uiDispather;
        /// <summary>
        /// Rebuilt from the items' IsSelected states on every selection or collection change, and
        /// read by ServerInfoList.
        /// </summary>
        private List<IGroupsListViewItem> _selectedServersList;
        /// <summary>
        /// One flag backs both radio-style properties, so EnterNewServer is always the inverse of
        /// SelectFromDetected; each setter raises change notification only for its own name.
        /// </summary>
        private bool _selectFromDetected;
        private bool _isEnabledList;
        private Visibility _loadingVisibility;

        public TextBoxWithValidationViewModel AddressValidationViewModel { get; set; }

        public TextBoxWithValidationViewModel NameValidationViewModel { get; set; }

        public bool EnterNewServer
        {
            get
            {
                return !_selectFromDetected;
            }
            set
            {
                _selectFromDetected = !value;
                OnPropertyChanged("EnterNewServer");
            }
        }

        public bool SelectFromDetected
        {
            get
            {
                return _selectFromDetected;
            }
            set
            {
                _selectFromDetected = value;
                OnPropertyChanged("SelectFromDetected");
            }
        }

        public bool IsEnabledList
        {
            get
            {
                return _isEnabledList;
            }
            set
            {
                _isEnabledList = value;
                OnPropertyChanged("IsEnabledList");
            }
        }

        /// <summary>
        /// In enter-new mode the result always has one item built from the two text boxes, even
        /// when they are empty. Otherwise it has one item per selected list entry, each cast to
        /// Rx300ServerGroupItemViewModel with a ServerModel value.
        /// </summary>
        public List<AutomaticConnectionItem> ServerInfoList
        {
            get
            {
                var result = new List<AutomaticConnectionItem>();

                if (EnterNewServer)
                {
                    var item = new AutomaticConnectionItem(NameValidationViewModel.Text, AutomaticConnectionType.Server, AddressValidationViewModel.Text);
                    result.Add(item);
                    return result;
                }

                foreach (var serverItem in _selectedServersList)
                {
                    var server = (ServerModel)(((Rx300ServerGroupItemViewModel)serverItem).Value);
                    var item = new AutomaticConnectionItem(server.ServerName, AutomaticConnectionType.Server, server.IpAdressStr);
                    result.Add(item);
                }
                return result;
            }
        }

        public Visibility LoadingVisibility
        {
            get
            {
                return _loadingVisibility;
            }
            set
            {
                _loadingVisibility = value;
                OnPropertyChanged("LoadingVisibility");
            }
        }

        public GroupsListViewModel ServersListViewModel { get; set; }

        private void RefreshDeviceServersList()
        {
            // Called from the background task, so the names are read off the UI thread and only
            // the item rebuild is marshalled through Invoke, which waits for it to finish before
            // the task completes.
            var serverList = ProfileWrapper.GetServersNamesList();

            _uiDispather.Invoke(new Action(() =>
            {
                ServersListViewModel.ItemsList.Clear();

                foreach (var serverInfo in serverList)
                {
                    var item = new Rx300ServerGroupItemViewModel(serverInfo, null, null);
                    ServersListViewModel.ItemsList.Add(item);
                }
            }));
        }

        /// <summary>
        /// Hides the list and shows the loading indicator until the background refresh finishes. If
        /// the refresh throws, the continuation still shows the list again.
        /// </summary>
        private void RefreshServersList()
        {
            this.IsEnabledList = false;
            this.LoadingVisibility = System.Windows.Visibility.Visible ;

            Task.Factory.StartNew(() =>
                {
                    // Discovery runs first so that GetServersNamesList reads the refreshed
                    // results.
                    _profileWrapper.RefreshDiscoveredServerList();

                    RefreshDeviceServersList();
                }).ContinueWith(t =>
                {
                    this.LoadingVisibility = System.Windows.Visibility.Collapsed;
                    this.IsEnabledList = true;
                });
        }

        /// <summary>
        /// When the sender is an item, all items are deselected and the sender is restored, which
        /// keeps at most one selection: with A selected, selecting B leaves only B. For other
        /// senders, existing selections stay and are simply collected.
        /// </summary>
        private void OnServerSelectionOrCollectionChanged(object sender, EventArgs e)
        {
            _selectedServersList.Clear();
            bool isSelected = false;

            if (sender is IGroupsListViewItem)
            {
                isSelected = ((IGroupsListViewItem)sender).IsSelected;

                foreach (var serverItem in ServersListViewModel.ItemsList)
                {
                    serverItem.IsSelected = false;
                }
            }

            if (isSelected)
            {
                ((IGroupsListViewItem)sender).IsSelected = true;
            }

            foreach (var serverItem in ServersListViewModel.ItemsList)
            {
                if (serverItem.IsSelected)
                {
                    _selectedServersList.Add(serverItem);
                }
            }
        }

        public void OnOkClick(object sender, EventArgs e)
        {
            List<AutomaticConnectionItem> items = ServerInfoList;

            // An empty list only happens in select-from-detected mode with nothing selected, since
            // enter-new mode always yields one item.
            if (items.Count < 1)
            {
                WarningDialogView.ShowWarningDialog("Server is not selected.", "");
                return;
            }

            string address = string.Empty;
            string name = string.Empty;

            // Name and address are checked only for a single item; several selected servers pass
            // without these checks.
            if (items.Count == 1)
            {
                var item = items.First();

                address = item.IpAdressStr.Trim();
                if (string.IsNullOrEmpty(address))
                {
                    WarningDialogView.ShowWarningDialog("Server address is empty.", "");
                    return;
                }

                name = item.Name.Trim();
                if (string.IsNullOrEmpty(name))
                {
                    WarningDialogView.ShowWarningDialog("Server name is empty.", "");
                    return;
                }
            }

            // The sender must be a DependencyObject inside the dialog; setting DialogResult closes
            // a window shown with ShowDialog.
            Window win = Utils.FindParent<Window>((DependencyObject)sender);
            if (win != null)
            {
                win.DialogResult = true;
            }
        }

        public void OnCancelClick(object sender, EventArgs e)
        {
            Window win = Utils.FindParent<Window>((DependencyObject)sender);
            if (win != null)
            {
                win.DialogResult = false;
            }
        }

        public AddServerToGroupDialogViewModel(ProfileWrapper profileWrapper)
        {
            _profileWrapper = profileWrapper;
            _isEnabledList = true;
            // The dispatcher of the constructing thread is captured, so the dialog must be built
            // on the UI thread for later list updates to reach it.
            _uiDispather = Dispatcher.CurrentDispatcher;
            _selectedServersList = new List<IGroupsListViewItem>();

            this.NameValidationViewModel = new TeldaLio.ViewModels.Common.TextBoxWithValidationViewModel(127, string.Empty, string.Empty, null, null);
            this.AddressValidationViewModel = new TeldaLio.ViewModels.Common.TextBoxWithValidationViewModel(127, string.Empty, string.Empty, null, null);

            _loadingVisibility = Visibility.Collapsed;
            ServersListViewModel = new GroupsListViewModel();
            ServersListViewModel.RefreshButtonVisibility = Visibility.Visible;
            ServersListViewModel.AddRemoveButtonVisibility = Visibility.Collapsed;
            ServersListViewModel.OnRefreshList += (s, e) => { this.RefreshServersList(); };

            // If no names are known yet, a background refresh starts and the loop below adds
            // nothing, because the refresh fills the list later. Otherwise the items are added
            // synchronously.
            var serverList = ProfileWrapper.GetServersNamesList();

            if (!serverList.Any())
            {
                RefreshServersList();
            }

            foreach (var serverInfo in serverList)
            {
                var item = new Rx300ServerGroupItemViewModel(serverInfo, null, null);
                ServersListViewModel.ItemsList.Add(item);
            }

            ServersListViewModel.SelectionOrCollectionChanged += OnServerSelectionOrCollectionChanged;
        }
    }
}
