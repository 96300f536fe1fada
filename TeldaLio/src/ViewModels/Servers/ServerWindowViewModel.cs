/*
 * Hosts the pages for one server and keeps its side menu and its page navigation in step. A menu
 * click reaches OnMenuNavigated, which turns the selected id into a NavigateTo call on this view
 * model's own Navigator. When the child page changes, OnChildModelChanged maps the active page
 * type back to a ServerMenuId and sets the menu selection, so the highlight follows navigation
 * that began elsewhere. Dispose disposes the child page when it is disposable and the menu, whose
 * Dispose override stops its polling timer.
 */
using System;
using System.Collections.Generic;
using vSpaceConsoleCore;
using System.Runtime.CompilerServices;
using System.Windows.Threading;
using TeldaLio.Navigation;
using TeldaLio.Navigation.BreadCrumbs.ViewModels;
using TeldaLio.Utilites.Interfaces;
using TeldaLio.ViewModels.Dialogs;
using TeldaLio.ViewModels.Common;
using static TeldaLio.Utilites.Enums;
using TeldaLio.Utilites;

namespace TeldaLio.ViewModels.Servers
{
    public class ServerWindowViewModel : HistorySupportViewModel, IViewSupport
    {
        private ServerInformation _info;

        public Type ViewType { get { return Type.GetType("TeldaLio.Views.Servers.ServerWindowView"); } }

        public LeftServerMenuViewModel LeftServerMenuViewModel { get; set; }

        private void OnMenuNavigated(object Sender, EventArgs EvArg)
        {
            int selectedMenuId = LeftServerMenuViewModel.CurrentSelectedMenuId;

            // The id is compared with each of the menu's id properties in turn; an id that matches
            // none of them causes no navigation.
            if (selectedMenuId == LeftServerMenuViewModel.DashboardMenuId)
                Navigator.NavigateTo(NavigationFactory.PageType.ServerDashboard, null, false, new object[] { _info });
            else if (selectedMenuId == LeftServerMenuViewModel.SessionMenuId)
                Navigator.NavigateTo(NavigationFactory.PageType.ServerSessions, null, false, new object[] { _info, -1 });
            else if (selectedMenuId == LeftServerMenuViewModel.FeaturesMenuId)
                Navigator.NavigateTo(NavigationFactory.PageType.ServerExtentions, null, false, new object[] { _info });
            else if (selectedMenuId == LeftServerMenuViewModel.SettingsMenuId)
                Navigator.NavigateTo(NavigationFactory.PageType.ServerSettings, null, false, new object[] { _info });
        }

        private bool _disposed = false;

        public ServerWindowViewModel(ServerInformation Info)
        {
            _info = Info;

            LeftServerMenuViewModel = new LeftServerMenuViewModel(Info);
            // The menu is created here and owned by this view model, which disposes it in Dispose.
            LeftServerMenuViewModel.OnMenuNavigate += OnMenuNavigated;
        }

        protected override void Dispose(bool Disposing)
        {
            if (_disposed) return;

            if (Disposing)
            {
                if(_childViewModel is IDisposable)
                    ((IDisposable)_childViewModel).Dispose();

                LeftServerMenuViewModel.Dispose();
            }

            base.Dispose(true);

            _disposed = true;
        }

        /// <summary>
        /// Sets CurrentSelectedMenuId directly, not through ActivateMenuById, so OnMenuNavigate is
        /// not raised and syncing the highlight does not start another navigation.
        /// </summary>
        public void SetSelectedMenu(ServerMenuId MenuId)
        {
            LeftServerMenuViewModel.CurrentSelectedMenuId = (int)MenuId;
        }

        public override List<BreadCrumbsMenuItemViewModel> GetBreadCrumbs()
        {
            List<BreadCrumbsMenuItemViewModel> viewModels = new List<BreadCrumbsMenuItemViewModel>();
            viewModels.Add(Navigator.CreateLevelUpBreadCrumbMenu("Home", NavigationFactory.PageType.StartPage, false));
            viewModels.Add(Navigator.CreateLevelUpBreadCrumbMenu("Servers", NavigationFactory.PageType.ServersList, false));
            return viewModels;
        }

        public override void OnChildModelChanged()
        {
            // Stays UnKnown when the child is not a HistorySupportViewModel or its page type is
            // not one of the four server pages.
            ServerMenuId menuId = ServerMenuId.UnKnown;
            if (ChildViewModel is HistorySupportViewModel)
            {
                NavigationFactory.PageType type = Navigator.ActiveHistoryItem.PageType;
                switch(type)
                {
                    case NavigationFactory.PageType.ServerDashboard:
                        menuId = ServerMenuId.Dashboard;
                        break;
                    case NavigationFactory.PageType.ServerSessions:
                        menuId = ServerMenuId.Sessions;
                        break;
                    case NavigationFactory.PageType.ServerExtentions:
                        menuId = ServerMenuId.Extentions;
                        break;
                    case NavigationFactory.PageType.ServerSettings:
                        menuId = ServerMenuId.Settings;
                        break;
                }
            }

            // The menu is updated before base.OnChildModelChanged runs.
            SetSelectedMenu(menuId);
            base.OnChildModelChanged();
        }

        public override void Deactivate()
        {
            // The Deactivated checks make repeated Deactivate or Activate calls do nothing.
            if (!Deactivated)
                base.Deactivate();
        }

        public override void Activate()
        {
            if (Deactivated)
                base.Activate();
        }
    }
}
