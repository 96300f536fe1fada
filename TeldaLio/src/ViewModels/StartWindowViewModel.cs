/*
 * Drives the start screen. The first instance reads a stored manager address from the registry and
 * starts a connect, with OnConnect as its completion callback; later instances skip connecting and
 * recount at once. OnConnect shows any status warning on the UI thread, clears the progress state,
 * builds the network/group text and registers Refresh with the core, which Dispose clears again.
 * Refresh counts servers and devices on a worker thread and then raises change for every property.
 * The visibility properties query the core's connection and registration status on each read, so
 * that raise is what makes the view re-evaluate them.
 */
using System;
using System.Threading;
using System.Windows;
using MessageBox = System.Windows.MessageBox;
using TeldaLio.Navigation;
using TeldaLio.Navigation.BreadCrumbs.ViewModels;
using TeldaLio.Utilites.Interfaces;
using TeldaLio.Views.Dialogs;
using vSpaceConsoleCore;

namespace TeldaLio.ViewModels
{
    /// <summary>
    /// Start screen model: connects to the manager on first creation, then shows server, device,
    /// network and group counts.
    /// </summary>
    public class StartWindowViewModel : HistorySupportViewModel, IViewSupport
    {
        /// <summary>
        /// The view type is looked up by name at runtime; Type.GetType with a name that is not
        /// assembly-qualified returns null if the type is not found in the calling assembly or the
        /// core library.
        /// </summary>
        public Type ViewType => Type.GetType("TeldaLio.Views.StartWindowView");

        /// <summary>
        /// MCE_OK, MCE_LOCAL, MCE_LIC_UNREG and MCE_UNREG all count as connected; every other
        /// status counts as not connected.
        /// </summary>
        private bool ManagerIsConnected()
        {
            // The core is queried on each call. A status that falls through the switch is queried
            // a second time for the MCE_UNREG check below.
            switch (App.Core.ManagerConStatus())
            {
                case MngConSts.MCE_OK:
                case MngConSts.MCE_LOCAL:
                case MngConSts.MCE_LIC_UNREG:
                return true;
            }
            return App.Core.ManagerConStatus() == MngConSts.MCE_UNREG;
        }

        /// <summary>
        /// Shows a warning for known failure statuses only; any status without a message here shows
        /// nothing.
        /// </summary>
        private void DialogByStatus(MngConSts Status, string ManagerAddress)
        {
            // Stays null for any status not matched below, which means no dialog is shown.
            string MessageStr = null;
            if (Status == MngConSts.MCE_NO_MANAGER)
            {
                MessageStr = "vSpaceConsole server can not be found or is not running on " + ManagerAddress +
                                ". Please try again.";
            }
            else if (Status == MngConSts.MCE_NO_LIC_SERVER)
            {
                MessageStr = "License server can not be found or is not running on " + ManagerAddress +
                                ". Please try again.";
            }
            else if (Status == MngConSts.MCE_LOCAL)
            {
                // MCE_LOCAL counts as connected in ManagerIsConnected, yet it still gets a warning
                // here telling the user the console fell back to local mode.
                MessageStr = "vSpaceConsole server can not be found or is not running on " + ManagerAddress + ". Console started at local mode.";
            }
            else if (Status == MngConSts.MCE_ADDR)
            {
                // The address is wrapped in literal quotes in this message, unlike the other
                // messages.
                MessageStr =
                    "Unable to connect to vSpace Manager on \"" + ManagerAddress +
                    "\". You must complete the connection to vSpace Manager before you may begin using vSpace Server";
            }
            else if (Status == MngConSts.MCE_PRO10CLI)
            {
                MessageStr = "vSpace Server 10 is not permitted to connect vSpace Manager for vSpace 11.";
            }
            else if (Status == MngConSts.MCE_PROCLI)
            {
                MessageStr = "vSpace Server 11 or higher is not permitted to connect older vSpace Manager.";
            }
            else if (Status == MngConSts.MCE_MDP_FIPN_CONSOLE)
            {
                MessageStr = "vSpace Pro LTS Server is not permited to connect vSpace Pro Enterprise Manager.";
            }
            else if (Status == MngConSts.MCE_MDP_SDP_CONSOLE)
            {
                MessageStr = "vSpace Pro Enterprise Server is not permited to connect vSpace Pro LTS Manager.";
            }
            else if (Status == MngConSts.MCE_WSS_VER_MISMCH)
            {
                // MCE_WSS_VER_MISMCH and MCE_WSS_VER_LTS_CONSOLE produce the same text.
                MessageStr = "vSpace Server is incompatible with this vSpace LTS manager.";
            }
            else if (Status == MngConSts.MCE_WSS_VER_LTS_CONSOLE)
            {
                MessageStr = "vSpace Server is incompatible with this vSpace LTS manager.";
            }
            else if (Status == MngConSts.MCE_WSS_VER_CONSOLE)
            {
                MessageStr = "vSpace Server is incompatible with this vSpace Console.";
            }
            else if (Status == MngConSts.MCE_WSS_VER_ENTERPRISE)
            {
                MessageStr = "version of vSpace Server is incompatible with this LTS manager.";
            }

            if (!String.IsNullOrEmpty(MessageStr))
            {
                WarningDialogView.ShowWarningDialog(MessageStr, "");
            }
        }

        #region ConnectionInProgress

        private bool _connectionInProgress = false;

        /// <summary>
        /// Changing this also updates the connect button, whose visibility depends on it.
        /// </summary>
        public bool ConnectionInProgress
        {
            get { return _connectionInProgress; }
            set
            {
                if (_connectionInProgress == value) return;
                _connectionInProgress = value;
                OnPropertyChanged("ConnectionInProgress");
                OnPropertyChanged("ConnectButtonVisibility");
            }
        }

        #endregion

        #region ConnectionInProgressText

        private string _connectionInProgressText = "";

        public string ConnectionInProgressText
        {
            get { return _connectionInProgressText; }
            set
            {
                if (_connectionInProgressText == value) return;
                _connectionInProgressText = value;
                OnPropertyChanged("ConnectionInProgressText");
            }
        }

        #endregion

        /// <summary>
        /// Connect completion callback. The status dialog is marshalled to the UI thread because
        /// the callback may arrive on another thread.
        /// </summary>
        public void OnConnect()
        {
            // Dispatcher.Invoke runs synchronously, so the lines below run only after the dialog
            // code returns. If there is no current Application, the status dialog is skipped and
            // the rest still runs.
            System.Windows.Application.Current?.Dispatcher.Invoke(() =>
            {
                DialogByStatus(App.Core.ManagerConStatus(), App.Core.ManagerAddress());
            });

            // These setters run on the callback's thread, not on the dispatcher.
            ConnectionInProgressText = "";
            ConnectionInProgress = false;

            // The core fills both caller-supplied lists and only their counts are used. For
            // example, 2 ranges and 1 group give "3 networks / 1 group".
            var deviceGroups = new System.Collections.Generic.List<System.Tuple<uint, string>>();
            var deviceRanges = new System.Collections.Generic.List<System.Tuple<uint, vSpaceConsoleCore.DeviceSearchRange>>();
            App.Core.DeviceGroups(deviceGroups);
            App.Core.DeviceSearchRanges(deviceRanges, false);
            // The network count is always one more than the search ranges, so no ranges still
            // reads "1 network".
            NetworkGroup = SimplePlural(deviceRanges.Count+1, "network") + " / " + SimplePlural(deviceGroups.Count, "group");
            // Refresh returns at once; the counts arrive later from its worker thread.
            Refresh();
            // Registers Refresh so that later manager changes recount everything; Dispose clears
            // it again.
            App.Core.ManagerRefreshCallback(Refresh);
        }

        /// <summary>
        /// Adds "s" only above one, so zero reads "0 network".
        /// </summary>
        private string SimplePlural(int count, string word)
        {
            // For example, 1 gives "1 network" and 5 gives "5 networks".
            return count.ToString() + " " + word + ((count>1)?"s":"");
        }

        /// <summary>
        /// Holds only the most recently started thread. Earlier threads keep running, and the field
        /// is not read anywhere else in this class.
        /// </summary>
        Thread _refreshThread;
        /// <summary>
        /// Counts run on a fresh thread on each call, so calls that overlap can finish in any
        /// order; the last to finish wins.
        /// </summary>
        public void Refresh()
        {
            // A new Thread is a foreground thread by default, so a refresh still running keeps the
            // process alive until it ends.
            _refreshThread = new Thread(() =>
            {
                // Reading this property also fetches the registration status and assigns
                // ServerRegistrationStatus from the worker thread. When it is false, the counts
                // keep their previous values, but the change notification below is still raised.
                if (IsConnectedToRegisteredManager)
                {
                    var servers = new System.Collections.Generic.List<ServerInformation>();
                    var serversOnline = 0;
                    var serversOffline = 0;

                    // The core fills the list; each server counts as online or offline by its
                    // on_line_ flag alone.
                    App.Core.ManagerServers(servers);
                    foreach (var server in servers)
                    {
                        if (server.on_line_)
                        {
                            serversOnline++;
                        }
                        else
                        {
                            serversOffline++;
                        }
                    }


                    // Only counts above one are pluralised, so 0 gives "0 server offline" and 2
                    // gives "2 servers offline".
                    if (serversOffline > 1) ServersOfflineCount = $"{serversOffline} servers offline";
                    else ServersOfflineCount = $"{serversOffline} server offline";

                    if (serversOnline > 1) ServersOnline = $"{serversOnline} servers online";
                    else ServersOnline = $"{serversOnline} server online";

                    // With no servers at all, both counts are zero and the text still reads "All
                    // servers OK".
                    if (serversOffline == 0)
                    {
                        AllServersOK = "All servers OK";
                    }
                    else
                    {
                        // With offline servers the text names only the online ones, e.g. 3 online
                        // and 1 offline gives "3 servers OK".
                        AllServersOK = SimplePlural(serversOnline, "server") + " OK";
                    }

                    int devOn = 0;
                    int devOff = 0;
                    // The core writes both counts through the ref parameters; the setters notify
                    // only when a value changes.
                    App.Core.DevicesCounters(ref devOn, ref devOff);
                    DevicesOnlineCount = devOn;
                    DevicesOfflineCount = devOff;
                }
                // A null name raises change for every property, so each computed visibility is
                // read again.
                OnPropertyChanged(null);
            });
            _refreshThread.Start();
        }

        #region ServersOfflineCount

        /// <summary>
        /// The initial text matches what Refresh produces for zero offline servers.
        /// </summary>
        private string _serversOfflineCount = "0 server offline";

        public string ServersOfflineCount
        {
            get { return _serversOfflineCount; }
            set
            {
                if (_serversOfflineCount != value)
                {
                    _serversOfflineCount = value;
                    OnPropertyChanged("ServersOfflineCount");
                }
            }
        }

        #endregion

        #region ServersOnline

        /// <summary>
        /// The initial text matches the zero form Refresh would produce.
        /// </summary>
        private string _serversOnline = "0 server online";

        public string ServersOnline
        {
            get { return _serversOnline; }
            set
            {
                if (_serversOnline != value)
                {
                    _serversOnline = value;
                    OnPropertyChanged("ServersOnline");
                }
            }
        }

        #endregion

        #region AllServersOK

        /// <summary>
        /// Empty until the first refresh that runs while connected to a registered manager.
        /// </summary>
        private string _allServersOK = "";

        public string AllServersOK
        {
            get { return _allServersOK; }
            set
            {
                if (_allServersOK != value)
                {
                    _allServersOK = value;
                    OnPropertyChanged("AllServersOK");
                }
            }
        }

        #endregion

        /// <summary>
        /// Queried from the core on every read; nothing is cached.
        /// </summary>
        public string ManagerName => App.Core.ManagerName();

        /// <summary>
        /// Visible exactly in the case that IsConnectedToRegisteredManager rejects: connected,
        /// MRE_FREE and not village mode. It reads the cached ServerRegistrationStatus, which
        /// changes only when IsConnectedToRegisteredManager is read.
        /// </summary>
        public Visibility UnregisteredMessageVisibility => ManagerIsConnected() && ServerRegistrationStatus == MngRegSts.MRE_FREE && !App.VillageMode
            ? Visibility.Visible
            : Visibility.Collapsed;

        public Visibility ConnectButtonVisibility
        {
            get
            {
                // Hidden while a connect is in progress or once connected. The button shows only
                // when neither holds.
                return ConnectionInProgress || ManagerIsConnected() ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        /// <summary>
        /// Reading this has a side effect: it refreshes ServerRegistrationStatus from the manager.
        /// MRE_FREE counts only in village mode.
        /// </summary>
        public bool IsConnectedToRegisteredManager
        {
            get
            {
                ServerRegistrationStatus = App.Core.ManagerRegStatus();
                var status = ServerRegistrationStatus;
                bool connected = ManagerIsConnected();
                // For example, connected with MRE_TEMP returns true. Connected with MRE_FREE
                // returns true only in village mode. Any status while not connected returns false.
                if ((connected && (status == MngRegSts.MRE_OK || status == MngRegSts.MRE_TEMP || status == MngRegSts.MRE_REDIRECT || status == MngRegSts.MRE_UNLIC)) ||
                    (connected && status == MngRegSts.MRE_FREE && App.VillageMode))
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Unlike VSpaceManagerConnected, this shows for any connection, registered or not.
        /// </summary>
        public Visibility VSpaceManagerConnectedState => ManagerIsConnected() ? Visibility.Visible : Visibility.Collapsed;

        public Visibility VSpaceManagerConnected => IsConnectedToRegisteredManager ? Visibility.Visible : Visibility.Collapsed;

        /// <summary>
        /// The inverse of VSpaceManagerConnected, but each property queries the core separately on
        /// every read.
        /// </summary>
        public Visibility VSpaceManagerNotConnected => IsConnectedToRegisteredManager ? Visibility.Collapsed : Visibility.Visible;

        public bool IsLocalHost => App.Core.ManagerIsLocal();

        #region ServerRegistrationStatus

        /// <summary>
        /// Stays MRE_UNLIC until IsConnectedToRegisteredManager is first read.
        /// </summary>
        private MngRegSts _serverRegistrationStatus = MngRegSts.MRE_UNLIC;

        public MngRegSts ServerRegistrationStatus
        {
            get { return _serverRegistrationStatus; }
            set
            {
                if (_serverRegistrationStatus == value) return;
                _serverRegistrationStatus = value;
                OnPropertyChanged("ServerRegistrationStatus");
            }
        }

        #endregion

        #region DevicesOnlineCount

        private int _devicesOnlineCount = 0;

        public int DevicesOnlineCount
        {
            get { return _devicesOnlineCount; }
            set
            {
                if (_devicesOnlineCount == value) return;
                _devicesOnlineCount = value;
                OnPropertyChanged("DevicesOnlineCount");
                // The string form is derived from the count, so it is renotified together with it.
                OnPropertyChanged("DevicesOnlineCountStr");
            }
        }

        #endregion

        /// <summary>
        /// The word is never singularised; a count of 1 gives "1 devices online".
        /// </summary>
        public string DevicesOnlineCountStr => string.Format("{0} devices online", DevicesOnlineCount);

        #region DevicesOfflineCount

        private int _devicesOfflineCount = 0;

        public int DevicesOfflineCount
        {
            get { return _devicesOfflineCount; }
            set
            {
                if (_devicesOfflineCount == value) return;
                _devicesOfflineCount = value;
                OnPropertyChanged("DevicesOfflineCount");
                // The offline string is built from the count, so it is renotified too.
                OnPropertyChanged("DevicesOfflineCountStr");
            }
        }

        #endregion

        public string DevicesOfflineCountStr => string.Format("{0} devices offline", DevicesOfflineCount);

        #region NetworkGroup

        /// <summary>
        /// Matches the zero form before OnConnect or the constructor computes it. Once computed,
        /// the network part is at least "1 network".
        /// </summary>
        private string _networkGroup = "0 network / 0 group";

        public string NetworkGroup
        {
            get { return _networkGroup; }
            set
            {
                if (_networkGroup != value)
                {
                    _networkGroup = value;
                    OnPropertyChanged("NetworkGroup");
                }
            }
        }

        #endregion

        public void ShowDisconnectDialog()
        {
            // There is nothing to disconnect from unless the manager counts as connected.
            if (!ManagerIsConnected()) return;

            var dialog = new VspaceManagerDisconnectDialogView();

            dialog.ShowDialog();
            // DialogResult is a nullable bool, so a closed or cancelled dialog (false or null)
            // leaves the connection alone.
            if (dialog.DialogResult == true)
            {
                App.Core.ManagerDisconnect();
                // The connection state changed, so every binding is re-read. The refresh callback
                // is left registered.
                OnPropertyChanged(null);
            }
        }

        public void OnServersButtonClick()
        {
            // Navigation goes through the parent navigator, replacing this start page's host
            // content rather than nesting inside it.
            Navigator.ParentNavigator.NavigateTo(NavigationFactory.PageType.ServersList);
        }

        public void OnDevicesButtonClick()
        {
            //navigate to devices window
            IHistoryObject newWindow = Navigator.ParentNavigator.NavigateTo(NavigationFactory.PageType.DevicesWindow);

            //open new page with all devices on new window
            newWindow.Navigator.NavigateTo(NavigationFactory.PageType.AllDevices, null, true);
        }

        public void OnConnectClick()
        {
            // Set before the dialog opens so the connect button hides while the address is being
            // entered.
            ConnectionInProgress = true;
            var dialog = new SpecifyVSpaceManagerIpView(App.Core.ManagerAddress(), this);
            if (dialog.ShowDialog() == true)
            {
                // The status is reported against the address typed in the dialog. This path does
                // not clear ConnectionInProgress itself.
                DialogByStatus(App.Core.ManagerConStatus(), dialog.SpecifyVSpaceManagerIpViewModel.Text);
            }
            else
            {
                // A cancelled or closed dialog restores the connect button.
                ConnectionInProgress = false;
            }
        }

        /// <summary>
        /// Clears the manager callback so the core no longer calls Refresh on this model after
        /// disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Repeated Dispose calls return here, so the callback is cleared and the base disposed
            // only once.
            if (_disposed)
                return;
            // Passing null detaches Refresh from the core.
            App.Core.ManagerRefreshCallback(null);
            base.Dispose(true);
            _disposed = true;
        }

        private bool _disposed = false;

        public void LaunchVSpaceManagerClick()
        {
            Utils.LaunchVSpaceManagerConsole();
        }

        /// <summary>
        /// Shared by all instances: only the first instance reads the stored address and starts
        /// connecting; later ones reuse the existing connection.
        /// </summary>
        static bool _initialized = false;

        public StartWindowViewModel()
        {
            // Later instances do not reconnect; they recount from the connection already held by
            // the core.
            if (_initialized)
            {
                // The network/group text is recomputed synchronously only while registered;
                // otherwise it keeps its initial value.
                if (IsConnectedToRegisteredManager)
                {
                    var deviceGroups = new System.Collections.Generic.List<System.Tuple<uint, string>>();
                    var deviceRanges = new System.Collections.Generic.List<System.Tuple<uint, vSpaceConsoleCore.DeviceSearchRange>>();
                    App.Core.DeviceGroups(deviceGroups);
                    App.Core.DeviceSearchRanges(deviceRanges, false);
                    NetworkGroup = SimplePlural(deviceRanges.Count+1, "network") + " / " + SimplePlural(deviceGroups.Count, "group");
                }
                // Refresh and the callback registration happen whether or not the manager is
                // registered, since Refresh makes its own check.
                Refresh();
                App.Core.ManagerRefreshCallback(Refresh);
            }
            else
            {
                // Set before connecting, so an instance created while this connect is still
                // running takes the reuse branch.
                _initialized = true;
                // An empty or missing stored address skips connecting and only refreshes the
                // bindings.
                var ip = Utils.GetRegistryValue("SYSTEM\\CurrentControlSet\\Control\\Multiuser", "SpaceManagerAddress");
                if (!string.IsNullOrEmpty(ip))
                {
                    ConnectionInProgress = true;
                    ConnectionInProgressText = string.Format("We are trying to connect to server {0}. Please wait.", ip);
                    // The connect completes through OnConnect, which clears the progress state and
                    // starts the first refresh.
                    App.Core.ManagerConnect(ip, OnConnect);
                }
                else
                    OnPropertyChanged(null);
            }
        }
    }
}
