/*
 * Builds the server's premium features page from two lists that are rebuilt on every refresh: the
 * features the server reports as active, and the features offered for purchase. Refresh runs once
 * in the constructor and then on every five-second tick of a DispatcherTimer, and each run is
 * marshalled to the dispatcher captured at construction. Items with settings are wired to a
 * handler that navigates to the server settings page with the premium features tab selected.
 * Dispose stops the timer so polling ends with the page.
 */
namespace TeldaLio.ViewModels.Servers.Extentions
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Timers;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Threading;
    using TeldaLio.Navigation;
    using TeldaLio.Navigation.BreadCrumbs.ViewModels;
    using TeldaLio.Utilites;
    using TeldaLio.Utilites.Interfaces;
    using TeldaLio.Utilites.PageParamsAndValues;
    using TeldaLio.ViewModels.Servers.Settings;
    using TeldaLio.Views.Servers.Extentions;
    using vSpaceConsoleCore;
    using Timer = System.Timers.Timer;

    public class ServerExtensionViewModel : HistorySupportViewModel, IViewSupport
    {
        #region Public Properties:

        /// <summary>
        /// Resolved by name through reflection. Type.GetType without an assembly name searches only
        /// the calling assembly and the core library, and returns null if the name does not match.
        /// </summary>
        public Type ViewType => Type.GetType("TeldaLio.Views.Servers.Extentions.ServerExtensionView");

        public ObservableCollection<ExtensionItemViewModel> ActiveExtensionsList { get; set; }
        public ObservableCollection<ExtensionItemViewModel> PremiumFeaturesToByeList { get; set; }
        #endregion

        #region Protected Methods:

        protected override void Dispose(bool disposing)
        {
            // The guard keeps repeated Dispose calls from stopping the timer and disposing the
            // base more than once.
            if(_disposed) return;
            _timer.Stop();
            base.Dispose(true);
            _disposed = true;
        }
        #endregion

        #region Private Fields:

        private bool _disposed = false;
        private ServerInformation _info;
        private Dispatcher _dispatcher;
        private DispatcherTimer _timer;
        private Visibility _activeSectionVisibility = Visibility.Collapsed;
        private Visibility _toByeSectionVisibility = Visibility.Collapsed;
        #endregion

        #region Private Methods:

        private void OnNavigateToSettingsHandler(object sender, EventArgs e)
        {
            // The navigator returns the new page's view model, and the cast assumes the
            // ServerSettings page type produces a ServerSettingsViewModel. The tab is then chosen
            // by the localized premium features tab name.
            var settingsHistoryObject = (ServerSettingsViewModel)Navigator.ParentNavigator.NavigateTo(NavigationFactory.PageType.ServerSettings, null, false, _info);
            settingsHistoryObject.SelectedSettingsTabIndex = TabDefifnition.GetServerSettingsTabIndexByTabName((string)Application.Current.Resources["ServerPremiumFeatures"]);
        }

        private void Refresh()
        {
            // Invoke runs synchronously on the captured dispatcher, so both collections and both
            // visibility properties are changed only on that thread.
            _dispatcher.Invoke(new Action(() =>
            {
                bool isHealthMonitorActive = false;
                ActiveExtensionsList.Clear();
                List<PremiumFeatureInformation> PFIs = new List<PremiumFeatureInformation>();
                App.Core.ManagerPremiumFeatures(PFIs, false);
                foreach (PremiumFeatureInformation pfi in PFIs)
                {
                    // Only ids in AvailablePremiumFeaturesTypes are shown, and VCAST also adds two
                    // fixed streaming entries. For example, reported ids VCAST and X give three
                    // active items (VCAST, VCASTMEDIASTRIAMING, VCASTLEGACY) and X is skipped.
                    // Because HMON is absent, a single inactive HMON item goes to the purchase
                    // list.
                    if (AvailablePremiumFeaturesTypes.Contains(pfi.id_))
                    {
                        ExtensionItemViewModel item = new ExtensionItemViewModel(pfi.id_, pfi.name_, true);
                        item.OnNavigateToSettings += OnNavigateToSettingsHandler;
                        ActiveExtensionsList.Add(item);
                        if (pfi.id_ == "VCAST")
                        {
                            ExtensionItemViewModel extensionItem = new ExtensionItemViewModel("VCASTMEDIASTRIAMING", "vCAST Media Streaming for vSpace Pro 11", true);
                            ActiveExtensionsList.Add(extensionItem);

                            ExtensionItemViewModel extensionItemMojo = new ExtensionItemViewModel("VCASTLEGACY", "vCAST MOJO Streaming for vSpace Pro 11", true);
                            ActiveExtensionsList.Add(extensionItemMojo);
                        }
                        else if (pfi.id_ == "HMON")
                            isHealthMonitorActive = true;
                    }
                }
                ActiveSectionVisibility = ActiveExtensionsList.Count > 0 ? Visibility.Visible : Visibility.Collapsed;

                // The purchase list offers only Health Monitor, and only when it was not among the
                // active features.
                PremiumFeaturesToByeList.Clear();
                if (!isHealthMonitorActive)
                {
                    ExtensionItemViewModel item = new ExtensionItemViewModel("HMON", "Health Monitor for vSpace Pro 11", false);
                    item.OnNavigateToSettings += OnNavigateToSettingsHandler;
                    PremiumFeaturesToByeList.Add(item);
                }
                ToByeSectionVisibility = PremiumFeaturesToByeList.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
            }));
        }

        #endregion
        public static List<string> AvailablePremiumFeaturesTypes { get; } = new List<string>() { "VCAST", "HMON" };

        public Visibility ActiveSectionVisibility
        {
            get { return _activeSectionVisibility; }
            set { _activeSectionVisibility = value; OnPropertyChanged("ActiveSectionVisibility"); }
        }

        public Visibility ToByeSectionVisibility
        {
            get { return _toByeSectionVisibility; }
            set { _toByeSectionVisibility = value; OnPropertyChanged("ToByeSectionVisibility"); }
        }

        #region Public Methods:

        public override List<BreadCrumbsMenuItemViewModel> GetBreadCrumbs()
        {
            List <BreadCrumbsMenuItemViewModel> resultPath = new List<BreadCrumbsMenuItemViewModel>();

            // Two levels: the server's computer name leading to its dashboard, then this premium
            // features page itself.
            resultPath.Add(Navigator.CreateLevelUpBreadCrumbMenu(_info.computer_name_, NavigationFactory.PageType.ServerDashboard, null, false, _info));
            resultPath.Add(Navigator.CreateLevelUpBreadCrumbMenu((string)Application.Current.Resources["ServerPremiumFeatures"], NavigationFactory.PageType.ServerExtentions, null, false, _info));

            return resultPath;            
        }
        #endregion

        #region Constructors:

        public ServerExtensionViewModel(ServerInformation Info)
            : base()
        {
            _dispatcher = Dispatcher.CurrentDispatcher;
            _info = Info;
            ActiveExtensionsList = new ObservableCollection<ExtensionItemViewModel>();
            PremiumFeaturesToByeList = new ObservableCollection<ExtensionItemViewModel>();
            // Filled before the timer starts so the page shows data at once instead of after the
            // first five-second tick.
            Refresh();

            // Every time timer ticks, stated new request for extensions list...
            _timer = new DispatcherTimer();
            _timer.Tick += _timer_Tick;
            _timer.Interval = new TimeSpan(0, 0, 5);

            _timer.Start();
        }

        private void _timer_Tick(object Sender, EventArgs EvArg)
        {
            Refresh();
        }
        #endregion
    }
}
