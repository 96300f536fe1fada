/*
 * Shows every server the manager reports, each wrapped in a ServerViewModel, with column headers
 * drawn from one Columns object shared by the whole class. Refresh builds a fresh list and assigns
 * it to ServerList. It runs in the constructor and is handed to App.Core.ManagerRefreshCallback;
 * Deactivate and Dispose pass null instead, and Activate hands Refresh over again. When a server
 * raises OnViewServer, ViewServer opens the server page in the parent navigator, guarded by a
 * check that turns away offline servers, and then opens the dashboard inside that page's own
 * navigator.
 */
using System;
using System.Collections.Generic;
using TeldaLio.Utilites;
using vSpaceConsoleCore;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using TeldaLio.Navigation;
using TeldaLio.Navigation.BreadCrumbs.ViewModels;
using static TeldaLio.Utilites.Enums;
using TeldaLio.Utilites.Interfaces;
using System.Windows.Input;
using TeldaLio.Views.Dialogs;
using TeldaLio.ViewModels.Dialogs;

namespace TeldaLio.ViewModels.Servers
{
    public class ServerListViewModel : HistorySupportViewModel, IColumnsDefinitions, IViewSupport
    {
        public Type ViewType { get { return Type.GetType("TeldaLio.Views.Servers.ServerListView"); } }

        public string VSpaceManagerName
        {
            // Combines the "AllServersUnder" resource text with the name returned by
            // App.Core.ManagerName().
            get { return string.Format("{0} {1}", Application.Current.Resources["AllServersUnder"], App.Core.ManagerName()); }
        }

        public Visibility VSpaceManagerOfflineVisibility
        {
            get
            {
                // Visible only when the manager connection status is MngOffline.
                if (App.Core.ManagerConStatus() == MngConSts.MngOffline)
                    return Visibility.Visible;
                else
                    return Visibility.Collapsed;
            }
        }

        public Dictionary<string, TableHeaderDescription> ColumnHeaders
        {
            get
            {
                return _columns.GetHeaders();
            }
        }

        private List<ServerViewModel> _serverList = new List<ServerViewModel>();
        public List<ServerViewModel> ServerList
        {
            get
            {
                return _serverList;
            }
            set
            {
                _serverList = value;
                OnPropertyChanged("ServerList");
            }
        }

        private bool _disposed = false;

        /// <summary>
        /// Static, so header widths and order are shared by every instance of this class.
        /// </summary>
        private static Columns _columns = new Columns(GridType.SERVERS_GRID);

        public ServerListViewModel()
        {
            Refresh();

            App.Core.ManagerRefreshCallback(this.Refresh);
        }

        private void ViewServer(object Sender, EventArgs EvArg)
        {
            // Refuses navigation for null info; for an offline server it shows a warning and
            // refuses.
            Func<object, bool> navigationCondition = (Info) =>
            {
                if (Info == null) return false;
                if (!((ServerInformation)Info).on_line_)
                {
                    WarningDialogView.ShowWarningDialog("Server is offline.", "");
                    return false;
                }
                return true;
            };

            ServerInformation serverInfo = ((ServerViewModel)Sender).Info;
            // If NavigateTo returns null, for example when the condition refuses, no dashboard
            // navigation follows.
            var lastHistoryObject = Navigator.ParentNavigator.NavigateTo(NavigationFactory.PageType.Server, navigationCondition, serverInfo, false, new object[] { serverInfo });
            if (lastHistoryObject != null)
            {
                lastHistoryObject.Navigator.NavigateTo(NavigationFactory.PageType.ServerDashboard, null, false, new object[] { serverInfo });
            }
        }

        private void Refresh()
        {
            List<ServerViewModel> list = new List<ServerViewModel>();

            // Get/Create list of Servers
            List<ServerInformation> serverList = new List<ServerInformation>();
            // ManagerServers fills the list that is passed in.
            App.Core.ManagerServers(serverList);

            foreach (ServerInformation Info in serverList)
            {
                ServerViewModel serverViewModel = new ServerViewModel(Info);
                // Each new wrapper is hooked to ViewServer, so the sender in ViewServer is always
                // a ServerViewModel.
                serverViewModel.OnViewServer += ViewServer;
                list.Add(serverViewModel);
            }
            // A new list is assigned instead of filling the old one, because List raises no change
            // events and only this setter raises PropertyChanged("ServerList").
            ServerList = list;
        }

        public void ResetHeaderPositions() { }

        public void OnResizeColumns(object Sender, MouseEventArgs EvArg)
        {
            // Widths are recalculated only while the left mouse button is held down.
            if (EvArg.LeftButton == MouseButtonState.Pressed)
                Columns.RecalculateWidth(Sender, _columns.GetHeaders());
        }

        public void OnReorderColumns(object Sender, DataGridColumnEventArgs EvArg)
        {
            Columns.RecalculatePosition(EvArg, _columns.GetHeaders());
        }

        protected override void Dispose(bool Disposing)
        {
            if (_disposed) return;

            if (Disposing)
            {
                ServerList.Clear();
            }

            // Passes null to the same call the constructor used to hand over Refresh.
            App.Core.ManagerRefreshCallback(null);

            base.Dispose(true);

            _disposed = true;
        }

        public override List<BreadCrumbsMenuItemViewModel> GetBreadCrumbs()
        {
            List<BreadCrumbsMenuItemViewModel> viewModels = new List<BreadCrumbsMenuItemViewModel>();
            viewModels.Add(Navigator.CreateLevelUpBreadCrumbMenu("Home", NavigationFactory.PageType.StartPage, false));
            viewModels.Add(Navigator.CreateLevelUpBreadCrumbMenu("Servers", NavigationFactory.PageType.ServersList, false));
            return viewModels;
        }

        /// <summary>
        /// The Deactivated check makes repeated calls do nothing; Activate mirrors it, handing
        /// Refresh over again only when it was deactivated.
        /// </summary>
        public override void Deactivate()
        {
            if (!Deactivated)
            {
                App.Core.ManagerRefreshCallback(null);
                base.Deactivate();
            }
        }

        public override void Activate()
        {
            if (Deactivated)
            {
                App.Core.ManagerRefreshCallback(this.Refresh);
                base.Activate();
            }
        }
    }
}
