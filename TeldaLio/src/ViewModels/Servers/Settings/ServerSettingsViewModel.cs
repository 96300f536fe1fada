/*
 * Owns the five tab view models of one server's settings page. The view's buttons call the Apply*
 * methods here, which forward to the matching tab. Three tabs read the server in their
 * constructors, and the two list tabs wait for OnLoaded. RestoreDefaults rebuilds every tab and
 * raises a notification for all properties so the bindings attach to the new instances.
 */
namespace TeldaLio.ViewModels.Servers.Settings
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using TeldaLio.Navigation;
    using TeldaLio.Navigation.BreadCrumbs.ViewModels;
    using TeldaLio.Utilites.Interfaces;
    using TeldaLio.Views.Dialogs;
    using vSpaceConsoleCore;

    /// <summary>
    /// Server settings page: one view model per tab, and the apply and restore actions the tabs'
    /// buttons call through App.SelectedServerSettings.
    /// </summary>
    public class ServerSettingsViewModel : HistorySupportViewModel, IViewSupport
    {
        /// <summary>
        /// The selected server; its id_ is passed to each tab and its computer_name_ labels the
        /// breadcrumbs and the confirmation.
        /// </summary>
        private readonly ServerInformation _info;
        private int _selectedSettingsTabIndex;

        /// <summary>
        /// The view type is looked up by name, so renaming or moving that class makes this return
        /// null.
        /// </summary>
        public Type ViewType => Type.GetType("TeldaLio.Views.Servers.Settings.ServerSettingsView");

        public HostComputerViewModel HostComputerViewModel { get; private set; }
        public UserSessionsViewModel UserSessionsViewModel { get; private set; }
        public PeripheralDevicesViewModel PeripheralDevicesViewModel { get; private set; }
        public ServerPremiumFeaturesSettingsViewModel PremiumFeaturesSettingsViewModel { get; private set; }
        public PerformanceProfilesViewModel PerformanceProfilesViewModel { get; private set; }

        public int SelectedSettingsTabIndex
        {
            get { return _selectedSettingsTabIndex; }
            set
            {
                _selectedSettingsTabIndex = value;
                OnPropertyChanged("SelectedSettingsTabIndex");
            }
        }

        public ServerSettingsViewModel(ServerInformation info)
        {
            _info = info;
            CreateTabViewModels();
        }

        /// <summary>
        /// The first three tabs read the server in their constructors; the two lists are read by
        /// OnLoaded.
        /// </summary>
        private void CreateTabViewModels()
        {
            HostComputerViewModel = new HostComputerViewModel(_info.id_);
            UserSessionsViewModel = new UserSessionsViewModel(_info.id_);
            // The tab's own UpdateProperties is wired as its settings-changed callback.
            UserSessionsViewModel.OnUserSessionsSettingsChanged = UserSessionsViewModel.UpdateProperties;
            PremiumFeaturesSettingsViewModel = new ServerPremiumFeaturesSettingsViewModel(_info.id_);
            PeripheralDevicesViewModel = new PeripheralDevicesViewModel(_info.id_);
            PerformanceProfilesViewModel = new PerformanceProfilesViewModel(_info);
        }

        /// <summary>
        /// Called by ServerSettingsView when it is created.
        /// </summary>
        public void OnLoaded()
        {
            // Both list tabs query the server here, so they stay empty until the view calls
            // OnLoaded.
            PeripheralDevicesViewModel.Load();
            PerformanceProfilesViewModel.Load();
        }

        public void ApplyHostComputerSettings()
        {
            HostComputerViewModel.ApplyHostComputerSettings();
        }

        public void ApplyUserSessionsSettings()
        {
            UserSessionsViewModel.ApplyUserSessionsSettings();
        }

        public void ApplyPeripheralSettings()
        {
            PeripheralDevicesViewModel.ApplyPeripheralSettings();
        }

        public void ApplyPremiumFeaturesSettingsClick()
        {
            PremiumFeaturesSettingsViewModel.ApplyPremiumFeaturesSettings();
        }

        public void ApplyPerformanceProfilesSettings()
        {
            PerformanceProfilesViewModel.ApplyPerformanceProfilesSettings();
        }

        /// <summary>
        /// After confirmation the server resets all its settings; every tab is then read again.
        /// </summary>
        public void RestoreDefaults()
        {
            if (!WarningDialogView.ShowConfirmationDialog("Restore the default settings of " + _info.computer_name_ + "?"))
                return;

            // The error code is saved, and the tabs are rebuilt whether or not the restore
            // succeeded.
            int error = App.Core.ServerSettingsRestoreDefaults(_info.id_);
            // New tab objects replace the old ones, so any unapplied edits are discarded.
            CreateTabViewModels();
            OnLoaded();
            // A null name re-raises every property, including the five tab properties, so the view
            // rebinds to the new instances.
            OnPropertyChanged(null);
            if (error != 0)
                WarningDialogView.ShowWarningDialog(string.Format("Failed to restore the default settings.\nError code: {0}", error), "");
        }

        public override List<BreadCrumbsMenuItemViewModel> GetBreadCrumbs()
        {
            List<BreadCrumbsMenuItemViewModel> viewModels = new List<BreadCrumbsMenuItemViewModel>();
            // The server name comes first, linking to its dashboard, followed by the Settings
            // level.
            viewModels.Add(Navigator.CreateLevelUpBreadCrumbMenu(_info.computer_name_, NavigationFactory.PageType.ServerDashboard, null, false, _info));
            viewModels.Add(Navigator.CreateLevelUpBreadCrumbMenu("Settings", NavigationFactory.PageType.ServerSettings, null, false, _info));
            return viewModels;
        }
    }
}
