/*
 * Presents one server's ServerInformation as values for the dashboard view. Most properties read
 * straight from _info, so they show whatever snapshot _info currently holds. Refresh re-reads the
 * manager's server list, replaces _info with the entry that has the same id_, and raises
 * PropertyChanged with a null name so every binding updates. The constructor runs Refresh once and
 * hands it to App.Core.ManagerRefreshCallback; Dispose passes null to the same call.
 * IsEnableRemoteAccess goes to App.Core on every get and set instead of caching. The
 * premium-feature list is built on first read. The width and mode methods take sizes measured by
 * the view and decide text widths and which of two block layouts is visible.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using vSpaceConsoleCore;
using TeldaLio.Utilites;
using System.Windows.Threading;
using TeldaLio.Navigation;
using TeldaLio.Navigation.BreadCrumbs.ViewModels;
using TeldaLio.Utilites.Interfaces;
using static TeldaLio.Utilites.Enums;
using TeldaLio.ViewModels.Servers.Extentions;
using TeldaLio.ViewModels.Dialogs;
using System.Windows;

namespace TeldaLio.ViewModels.Servers
{
    public class ServerDashboardViewModel : HistorySupportViewModel, IViewSupport
    {
	private ServerInformation _info;
        private bool _disposed = false;
        private bool _reloadPremiumFeatures = true;
        private double _firstBlockModel1TextWidth;
        private int _extensionsCount;
        private double _firstBlockModel2TextWidth;
        private double _blockModelWidth;
        private System.Windows.Visibility _mode1visibility;
        private System.Windows.Visibility _mode2visibility;

        public Type ViewType { get { return Type.GetType("TeldaLio.Views.Servers.ServerDashboardView"); } }

        public bool IsEnableRemoteAccess
        {
            get
            {
                int remotingEnabled = 0;
                App.Core.ServerParameterGet(_info.id_, ServerParameterId.ServerRemotingEnabled, 0, ref remotingEnabled);
                // Any nonzero parameter value counts as enabled.
                return remotingEnabled == 0 ? false : true;
            }
            set
            {
                // Writes 1 for true and 0 for false.
                App.Core.ServerParameterSet(_info.id_, ServerParameterId.ServerRemotingEnabled, 0, value ? 1 : 0);
            }
        }

        public bool IsLocalMachine { get { return _info.this_computer_; } }

        public string Name { get { return _info.computer_name_; } }

        public string VSpaceServerVersion { get { return _info.server_version_; } }

        public string Os { get { return _info.os_name_; } }

        public string OsEdition { get { return _info.os_edition_; } }

        public string Cpu { get { return _info.cpu_model_; } }

        public string InstalledMemory { get { return string.Format("{0} MB", _info.memory_total_); } }

        /// <summary>
        /// The four addresses are always joined with single spaces, whichever of them are filled.
        /// </summary>
        public string IpAddresses { get { return _info.nic1_ip_address_ + " " + _info.nic2_ip_address_ + " " + _info.nic3_ip_address_ + " " + _info.nic4_ip_address_; } }

        public string LoggedInUsers { get { return _info.users_.ToString(); } }

        public string ConnectedSessions { get { return _info.connected_sessions_.ToString(); } }

        public string L300Count { get { return _info.l300_sessions_.ToString(); } }

        public string L350Count { get { return _info.l350_sessions_.ToString(); } }

        public string L400Count { get { return _info.l400_sessions_.ToString(); } }

        public string M300Count { get { return _info.m300_sessions_.ToString(); } }


        public string MX100Count { get { return _info.mx100_sessions_.ToString(); } }

        /// <summary>
        /// Shown as one count: the sum of the rx300, rx420 and leafos session counters.
        /// </summary>
        public string RX300Count { get { return
                    (
                        _info.rx300_sessions_ + 
                        _info.rx420_sessions_ +
                        _info.leafos_sessions_
                    )
                    .ToString(); } }

        public string VSpaceClient { get { return _info.vClient_sessions_.ToString(); } }

        public string DisconnectedSessions { get { return _info.disconnected_sessions_.ToString(); } }

        public int CpuLoad { get { return (int)_info.cpu_load_; } }

        /// <summary>
        /// Divides the same memory_total_ that InstalledMemory labels as MB by 1024 and formats the
        /// result with N2 (two decimals, group separators).
        /// </summary>
        public string TotalRamStr { get { return string.Format("{0:N2}", _info.memory_total_ / 1024); } }

        public string MemoryUsedStr { get { return string.Format("{0:N2}", _info.memory_used_ / 1024); } }

        /// <summary>
        /// A total of zero returns 0 and avoids a division by zero; the division is done in double
        /// and then truncated, e.g. 3072 used of 8192 gives 37.5, shown as 37.
        /// </summary>
        public int MemoryUsedPercent { get { return (_info.memory_total_ == 0) ? 0 : (int)(((double)_info.memory_used_ / _info.memory_total_) * 100); } }

        public string ServerUptime { get { return Utils.UptimeToString((int)_info.system_up_time_); } }

        /// <summary>
        /// The setter ignores its value; the count changes only when
        /// DashboardActivePremiumFeaturesCollection rebuilds the list.
        /// </summary>
        public int ExtensionsCount
        {
            get
            {
                return _extensionsCount;
            }
            set
            {
            }
        }
        
        /// <summary>
        /// True until the premium-feature collection has been read once, because _extensionsCount
        /// starts at 0.
        /// </summary>
        public bool ExtensionsListIsEmpty { get { return ExtensionsCount == 0; } }

        private List<Tuple<string, string, bool>> _extensionsCollection = new List<Tuple<string, string, bool>>();
        public List<Tuple<string, string, bool>> DashboardActivePremiumFeaturesCollection
        {
            get
            {
                // _reloadPremiumFeatures starts true and is only ever set to false here, so the
                // list is built on the first read and the cached list is returned after that.
                if (_reloadPremiumFeatures)
                {
                    List<Tuple<string, string, bool>> collection = new List<Tuple<string, string, bool>>();
                    
                   _reloadPremiumFeatures = false;

                    _extensionsCount = 0;
                    List<PremiumFeatureInformation> prem_features = new List<PremiumFeatureInformation>();
                    App.Core.ManagerPremiumFeatures(prem_features, false);
                    foreach (PremiumFeatureInformation premFeature in prem_features)
                    {
                        // Only features whose id_ is in
                        // ServerExtensionViewModel.AvailablePremiumFeaturesTypes are listed.
                        if (ServerExtensionViewModel.AvailablePremiumFeaturesTypes.Contains(premFeature.id_))
                        {
                            string image = "";
                            // The image is looked up under the feature id plus "_IMAGE".
                            ExtensionItemViewModel.FeatureDescriptionData.TryGetValue(premFeature.id_ + "_IMAGE", out image);
                            collection.Add(new Tuple<string, string, bool>(image, premFeature.name_, false));
                            // A VCAST feature adds two more rows that share its image, so one
                            // VCAST entry contributes 3 rows to the count.
                            if (premFeature.id_ == "VCAST")
                            {
                                collection.Add(new Tuple<string, string, bool>(image, "vCAST Media Streaming for vSpace Pro 11", false));
                                collection.Add(new Tuple<string, string, bool>(image, "vCAST MOJO Streaming for vSpace Pro 11", false));
                            }
                        }
                    }
                    // The count comes from the finished list, including the extra VCAST rows, and
                    // is announced only after the new list is stored.
                    _extensionsCount = collection.Count;
                    _extensionsCollection = collection;
                    OnPropertyChanged("ExtensionsCount");
                }
                    
                return _extensionsCollection;
            }
        }

        public double FirstBlockModel1TextWidth
        {
            get
            {
                return _firstBlockModel1TextWidth;
            }
            set
            {
                _firstBlockModel1TextWidth = value;
                OnPropertyChanged("FirstBlockModel1TextWidth");
            }
        }

        public double FirstBlockModel2TextWidth
        {
            get
            {
                return _firstBlockModel2TextWidth;
            }
            set
            {
                _firstBlockModel2TextWidth = value;
                OnPropertyChanged("FirstBlockModel2TextWidth");
            }
        }

        public double BlockModelWidth
        {
            get
            {
                return _blockModelWidth;
            }
            set
            {
                _blockModelWidth = value;
                OnPropertyChanged("BlockModelWidth");
            }
        }

        public System.Windows.Visibility Mode1Visibility
        {
            get
            {
                return _mode1visibility;
            }
            set
            {
                _mode1visibility = value;
                OnPropertyChanged("Mode1Visibility");
            }
        }

        public System.Windows.Visibility Mode2Visibility
        {
            get
            {
                return _mode2visibility;
            }
            set
            {
                _mode2visibility = value;
                OnPropertyChanged("Mode2Visibility");
            }
        }

        public ServerDashboardViewModel(ServerInformation Information)
        {
            _info = Information;

            Refresh();
            App.Core.ManagerRefreshCallback(this.Refresh);
        }

        public void CalculateFirstBlockModel1TextWidth(double columnWidth)
        {
            // Text width is the column width minus 16; for example, a 200 column gives 184.
            FirstBlockModel1TextWidth = columnWidth - 16;
        }

        /// <summary>
        /// Sets FirstBlockModel2TextWidth to the column width minus 16 and BlockModelWidth to the
        /// full column width.
        /// </summary>
        public void CalculateSecondBlockModel2TextWidth(double columnWidth)
        {
            FirstBlockModel2TextWidth = columnWidth - 16;
            BlockModelWidth = columnWidth;
        }

        public void UpdateBlockDisplayModeBack(double blockWidth)
        {
            // Widths above 370 show mode 1; 370 or less, including exactly 370, shows mode 2.
            if (blockWidth > 370)
            {
                Mode1Visibility = System.Windows.Visibility.Visible;
                Mode2Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                Mode1Visibility = System.Windows.Visibility.Collapsed;
                Mode2Visibility = System.Windows.Visibility.Visible;
            }
        }

	private void Refresh()
        {
            List<ServerInformation> serverList = new List<ServerInformation>();
            App.Core.ManagerServers(serverList);
            foreach (ServerInformation Info in serverList)
            {
                // Matched by id_. If no entry matches, _info keeps its old snapshot and no
                // notification is raised.
                if (_info.id_ == Info.id_)
                {
                    _info = Info;
                    // A null property name tells WPF bindings that every property may have
                    // changed.
                    OnPropertyChanged(null);
                    break;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (_disposed) return;
            
            // Passes null to the same call the constructor used to hand over Refresh.
            App.Core.ManagerRefreshCallback(null);

            base.Dispose(true);

            _disposed = true;
        }

        public void ShowServerSessions()
        {
            // Passes the same arguments (info and -1) as the Sessions menu entry in
            // ServerWindowViewModel.
            Navigator.ParentNavigator.NavigateTo(NavigationFactory.PageType.ServerSessions, null, false, new object[] { _info, -1 });
        }

        public void ViewServerExtensions()
        {
            Navigator.ParentNavigator.NavigateTo(NavigationFactory.PageType.ServerExtentions, null, false, new object[] { _info });
        }

        public override List<BreadCrumbsMenuItemViewModel> GetBreadCrumbs()
        {
            List<BreadCrumbsMenuItemViewModel> viewModels = new List<BreadCrumbsMenuItemViewModel>();
            // Both crumbs lead to the ServerDashboard page with the same info; the first is
            // labelled with the computer name and the second with the BC_Dashboard resource.
            viewModels.Add(Navigator.CreateLevelUpBreadCrumbMenu(_info.computer_name_, NavigationFactory.PageType.ServerDashboard, null, false, new object[] { _info }));
            viewModels.Add(Navigator.CreateLevelUpBreadCrumbMenu((string)System.Windows.Application.Current.Resources["BC_Dashboard"], NavigationFactory.PageType.ServerDashboard, null, false, new object[] { _info }));
            return viewModels;
        }
    }
}
