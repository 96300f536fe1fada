/*
 * Keeps a grid-bound list of one server's sessions in step with the core's session list, and runs
 * the per-session actions behind the view's buttons. RefreshAllSessions is called once in the
 * constructor and then through the core's manager refresh callback. It switches to the creating
 * thread's dispatcher, merges the fetched SessionData into SessionCollection by session id, and
 * then re-evaluates the button flags. The view writes the current selection into
 * SelectedItemsList, and each action (show, take control, message, run command, disconnect, stop,
 * find device) reads it; where only one session is used, that is index 0. Dispose clears the
 * refresh callback so later manager refreshes no longer call into this instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using TeldaLio.Navigation;
using TeldaLio.Navigation.BreadCrumbs.ViewModels;
using TeldaLio.Utilites;
using TeldaLio.Utilites.Interfaces;
using vSpaceConsoleCore;
using TeldaLio.Views.Dialogs;
using TeldaLio.ViewModels.Dialogs;
using TeldaLio.Views.Servers;

namespace TeldaLio.ViewModels.Servers
{
    /// <summary>
    /// ViewType names the view that displays this model, ColumnHeaders supplies the grid's headers,
    /// and GetBreadCrumbs builds the navigation trail for this page.
    /// </summary>
    public class ServerSessionsListViewModel
        : HistorySupportViewModel,
            IColumnsDefinitions,
            IViewSupport
    {
        // indicates that the instance was disposed
        private bool _disposed = false;

        // reference to thread that created this object
        private readonly Dispatcher ui_dispatcher_;

        // reference to general server information
        private readonly vSpaceConsoleCore.ServerInformation server_;

        /// <summary>
        /// Starts empty rather than null, so the button-state getters can read Count and enumerate
        /// it before the view assigns a selection; its items are cast back to SessionViewModel
        /// wherever they are used.
        /// </summary>
        private IList _selectedItemsList = new ArrayList();
        /// <summary>
        /// -1 means no grid row is highlighted; DisconnectSession and StopSession reset it to this
        /// value after acting.
        /// </summary>
        private int _selectedIndex = -1;
        private int _selectedSessionsCount;
        private int _sessionsCount;
        /// <summary>
        /// Rows are reused across refreshes: RefreshAllSessions updates existing view models in
        /// place and adds or removes only rows whose ids changed.
        /// </summary>
        private ObservableCollection<SessionViewModel> _sessionCollection = new ObservableCollection<SessionViewModel>();
        private bool _isGenericButtonsEnabled;
        /// <summary>
        /// Static, so every instance of this view model shares one Columns object for the sessions
        /// grid, with the same header widths and order.
        /// </summary>
        private static Columns _columns = new Columns(GridType.SESSIONS_GRID);

        // constructor
        public ServerSessionsListViewModel(vSpaceConsoleCore.ServerInformation server, int selectedSessionId)
        {
            // Captured here so that refresh callbacks, and the disconnect and stop actions, run
            // their work on the thread that built this object and owns the bound collection.
            ui_dispatcher_ = Dispatcher.CurrentDispatcher;
            server_ = server;
            // Fills SessionCollection first, because the preselection lookup below searches it.
            RefreshAllSessions();

            // A negative id means no preselection. For example, selectedSessionId 7 selects the
            // row whose SessionId is 7, if the first refresh returned one.
            if (selectedSessionId > -1)
            {
                SessionViewModel session = SessionCollection.FirstOrDefault(x => x.SessionId == selectedSessionId);
                if (session != null)
                {
                    // Both the grid index and the selection list are set, so the button flags
                    // match the preselected row before the view pushes its own selection.
                    SelectedIndex = SessionCollection.IndexOf(session);
                    _selectedItemsList.Add(session);
                }

                // Runs even when no session matched, so the button flags are announced for an
                // empty selection.
                UpdateButtonsPanel();
            }

            // Registered after the first fill, so from now on each manager refresh re-runs the
            // merge; Dispose registers null to stop this.
            App.Core.ManagerRefreshCallback(RefreshAllSessions);
        }

        public Type ViewType
        {
            get
            {
                // Resolved by its full name at run time; Type.GetType returns null if that name
                // cannot be resolved.
                return Type.GetType("TeldaLio.Views.Servers.ServerSessionsListView");
            }
        }

        public int SelectedSessionsCount
        {
            get
            {
                return _selectedSessionsCount;
            }
            set
            {
                _selectedSessionsCount = value;
                OnPropertyChanged("SelectedSessionsCount");
            }
        }

        public IList SelectedItemsList
        {
            get
            {
                return _selectedItemsList;
            }
            set
            {
                // The button flags are re-evaluated against the new list first, and then the count
                // follows it; a null list counts as 0.
                _selectedItemsList = value;

                UpdateButtonsPanel();

                SelectedSessionsCount = (_selectedItemsList == null) ? 0 : _selectedItemsList.Count;
                OnPropertyChanged("SelectedSessionsCount");
                OnPropertyChanged("SelectedItemsList");
            }
        }

        public int SelectedIndex
        {
            get
            {
                return _selectedIndex;
            }
            set
            {
                _selectedIndex = value;
                OnPropertyChanged("SelectedIndex");
            }
        }

        /// <summary>
        /// Method returns 'session' for one session and 'sessions' for multiple sessions
        /// </summary>
        public string SessionsCountPostfix
        {
            // Only a count of exactly 1 gives the singular; 0 and 2 both give "sessions".
            get { return (_sessionsCount == 1) ? "session" : "sessions"; }
        }

        /// <summary>
        /// Method gets/sets amount of sessions and notifies all subscribers that the sessions count has been changed
        /// </summary>
        public int SessionCount
        {
            get
            {
                return _sessionsCount;
            }
            set
            {
                _sessionsCount = value;
                OnPropertyChanged("SessionCount");
                // The postfix is computed from this count, so its change is announced here as
                // well.
                OnPropertyChanged("SessionsCountPostfix");
            }
        }

        /// <summary>
        /// Method gets the session collection
        /// </summary>
        public ObservableCollection<SessionViewModel> SessionCollection
        {
            get
            {
                return _sessionCollection;
            }

            set
            {
                _sessionCollection = value;
                OnPropertyChanged("SessionCollection");
            }
        }

        /// <summary>
        /// Method indicates if the session stop/disconnect button is enabled
        /// </summary>
        public bool IsStopDisconnectButtonEnabled
        {
            get
            {
                // Returns true as soon as any selected session is not Disconnected; an empty
                // selection returns false.
                foreach (SessionViewModel session in _selectedItemsList)
                {
                    if (session.State != "Disconnected")
                        return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Method indicates if the session send message button is enabled
        /// </summary>
        public bool IsSendMessageButtonEnabled
        {
            get
            {
                // Looks for a connected session anywhere in the list, not only in the selection,
                // and reads the server parameter only when one exists.
                if ((_sessionCollection.Count > 0) && _sessionCollection.Any(s => s.State == "Connected"))
                {
                    Int32 sessionUserLoginMethod = 0;
                    // The login-method parameter is fetched from the core on each read of this
                    // getter, and UpdateButtonsPanel triggers such a read after every refresh.
                    App.Core.ServerParameterGet(server_.id_, ServerParameterId.SessionUserLoginMethod, 0, ref sessionUserLoginMethod);

                    // Only the Login and Force methods enable messaging, which matches the gate in
                    // SendMessageToSession.
                    if (sessionUserLoginMethod == (int)SessionUserLoginMethod.Login || sessionUserLoginMethod == (int)SessionUserLoginMethod.Force)
                         return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Method indicates if the session run command button is enabled
        /// </summary>
        public bool IsRunCommandButtonEnabled
        {
            get
            {
                // Depends only on a connected session existing somewhere in the list, so the
                // button can be enabled with nothing selected; RunCommandInSession then targets
                // every session.
                if ((_sessionCollection.Count > 0) && _sessionCollection.Any(s => s.State == "Connected"))
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Method indicates whether generic the buttons panel is enable
        /// </summary>
        public bool IsGenericButtonsEnabled
        {
            get
            {
                return _isGenericButtonsEnabled;
            }
            set
            {
                _isGenericButtonsEnabled = value;
                OnPropertyChanged("IsGenericButtonsEnabled");
            }
        }

        /// <summary>
        /// Method returns true if the user can run blast or multiview applications
        /// </summary>
        public bool IsMultiViewButtonsEnabled
        {
            // Enabled only when the server is the local computer, the same flag that chooses which
            // executable ShowSessionDetails starts.
            get { return server_.this_computer_; }
        }

        /// <summary>
        /// Method gets the column headers collection
        /// </summary>
        public Dictionary<string, TableHeaderDescription> ColumnHeaders => _columns.GetHeaders();

        /// <summary>
        /// Method updates session buttons panel visibility
        /// </summary>
        private void UpdateButtonsPanel()
        {
            // Single-session actions need exactly one selected session that is not Disconnected.
            // For example, two selected connected rows give false, and one selected Disconnected
            // row gives false.
            IsGenericButtonsEnabled = (_selectedItemsList.Count == 1) && (((SessionViewModel)_selectedItemsList[0]).State != "Disconnected");

            // These three are computed getters with no backing field, so they must be announced
            // here for bindings to read them again.
            OnPropertyChanged("IsSendMessageButtonEnabled");
            OnPropertyChanged("IsRunCommandButtonEnabled");
            OnPropertyChanged("IsStopDisconnectButtonEnabled");
        }

        /// <summary>
        /// Method re-applies column widths after user has changed them
        /// </summary>
        public void OnResizeColumns(object Sender, MouseEventArgs EvArg)
        {
            // Widths are recalculated only while the left mouse button is pressed during the move
            // event; plain mouse movement over the grid changes nothing.
            if (EvArg.LeftButton == MouseButtonState.Pressed)
                Columns.RecalculateWidth(Sender, _columns.GetHeaders());
        }

        /// <summary>
        /// Method re-applies columns after they have been reordered
        /// </summary>
        public void OnReorderColumns(object Sender, DataGridColumnEventArgs EvArg)
        {
            // The new order is written into the header descriptions of the shared static Columns
            // object.
            Columns.RecalculatePosition(EvArg, _columns.GetHeaders());
        }

        /// <summary>
        /// Method is called after the manager refresh
        /// </summary>
        public void RefreshAllSessions()
        {
            // Invoke blocks the calling thread until the UI thread has finished the merge, so
            // ObservableCollection changes happen on the thread that owns it.
            ui_dispatcher_.Invoke(() =>
            {
                // update or add new sessions
                List<SessionData> serverSessions = new List<SessionData>();
                // If the core reports failure, the list, the count and the button flags are all
                // left as they were.
                if (!App.Core.ServerSessions(server_.id_, serverSessions))
                    return;

                // get dictionary of all updated sessions
                Dictionary<int, SessionData> updatedSessionMap = new Dictionary<int, SessionData>();

                // get list of the current sessions
                List<SessionViewModel> currentSessionsList = SessionCollection.ToList();

                // create dictionary
                foreach (SessionData session in serverSessions)
                {
                    // Keyed by session id; if the fetched list holds the same id twice, the later
                    // entry wins.
                    updatedSessionMap[(int)session.session_id_] = session;
                }

                // update the current sessions and remove the disconnected ones
                foreach (var session in currentSessionsList)
                {
                    // Loops over a copy so rows can be removed from SessionCollection mid-loop.
                    // Surviving rows are updated in place, so the same objects stay in the
                    // collection and in the selection.
                    if (updatedSessionMap.Keys.Contains(session.SessionId))
                        session.Update(updatedSessionMap[session.SessionId]);
                    else
                        SessionCollection.Remove(session);
                }

                // add new sessions
                var sessionIdList = SessionCollection.Select(session => session.SessionId).ToList();

                // Ids are taken after the removals, so only ids new in this refresh are added. For
                // example, current ids 1, 2, 3 and fetched ids 2, 3, 5 remove 1, update 2 and 3,
                // and add 5.
                foreach (var session in updatedSessionMap)
                {
                    if (!sessionIdList.Contains(session.Key))
                        SessionCollection.Add(new SessionViewModel(session.Value));
                }

                // Re-evaluated after every successful merge, because updated rows may have changed
                // state.
                UpdateButtonsPanel();
                SessionCount = SessionCollection.Count;
            });
        }

        /// <summary>
        /// Method shows session details at the client machine
        /// </summary>
        public void ShowSessionDetails()
        {
            // Uses only the first selected session, even when several are selected.
            if (SelectedItemsList.Count > 0)
            {
                SessionData sessionData = ((SessionViewModel)SelectedItemsList[0]).Session;

                try
                {
                    // On the local computer, the program in this assembly's folder gets the
                    // session id and station id. Otherwise a different program gets the server's
                    // IP address and the session token in hex; for example, token 255 is passed as
                    // FF.
                    if (server_.this_computer_)
                        Process.Start(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\MultiView.exe", String.Format("-s {0} -t {1}", sessionData.session_id_, sessionData.station_id_));
                    else
                        Process.Start(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\vCore.exe", String.Format("-s {0} -t {1:X}", server_.ip_address_, sessionData.token_));
                }
                catch (Exception Exc)
                {
                    // A failed start, such as a missing executable, is reported in a warning
                    // naming the program that was tried, and is not rethrown.
                    if (server_.this_computer_)
                        WarningDialogView.ShowWarningDialog("Failed to start MultiView.exe.\n" + Exc.Message + ".", "");
                    else
                        WarningDialogView.ShowWarningDialog("Failed to start vCore.exe.\n" + Exc.Message + ".", "");
                }
            }
        }

        /// <summary>
        /// Method takes session control and shows session details at the client machine
        /// </summary>
        public void TakeSessionControl()
        {
            if (SelectedItemsList.Count > 0)
            {
                SessionData sessionData = ((SessionViewModel)SelectedItemsList[0]).Session;

                try
                {
                    // Same launch as ShowSessionDetails with an extra -c argument appended.
                    if (server_.this_computer_)
                        Process.Start(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\MultiView.exe", String.Format("-s {0} -t {1} -c", sessionData.session_id_, sessionData.station_id_));
                    else
                        Process.Start(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\vCore.exe", String.Format("-s {0} -t {1:X} -c", server_.ip_address_, sessionData.token_));
                }
                catch (Exception Exc)
                {
                    if (server_.this_computer_)
                        WarningDialogView.ShowWarningDialog("Failed to start MultiView.exe.\n" + Exc.Message + ".", "");
                    else
                        WarningDialogView.ShowWarningDialog("Failed to start vCore.exe.\n" + Exc.Message + ".", "");
                }
            }
        }

        /// <summary>
        /// Returns the entered text only when the dialog is confirmed; cancelling or closing
        /// returns null, which callers treat as "send nothing".
        /// </summary>
        private string MessageToSend(string SendToTitle)
        {
            // get the message to send
            SessionSendMessageDialogView sentMessageDialogView = new SessionSendMessageDialogView(SendToTitle);
            sentMessageDialogView.ShowDialog();

            if (sentMessageDialogView.DialogResult == true)
                return ((SessionSendMessageDialogViewModel)(sentMessageDialogView.DataContext)).SendFromText;

            return null;
        }

        /// <summary>
        /// Method sends message to the selected sessions
        /// </summary>
        public void SendMessageToSession()
        {
            Int32 sessionUserLoginMethod = 0;
            // Read once per call; it gates both branches below.
            App.Core.ServerParameterGet(server_.id_, ServerParameterId.SessionUserLoginMethod, 0, ref sessionUserLoginMethod);

            // With Login or Force, a non-empty selection is messaged, with each message addressed
            // by station id.
            if ((SelectedItemsList.Count > 0) && (sessionUserLoginMethod == (int)SessionUserLoginMethod.Login || sessionUserLoginMethod == (int)SessionUserLoginMethod.Force))
            {
                // send message to one session
                if (SelectedItemsList.Count == 1)
                {
                    SessionViewModel session = (SessionViewModel)SelectedItemsList[0];
                    // The dialog title names the one target session.
                    string sendFromText = MessageToSend("To: " + session.SessionName);
                    if (sendFromText != null)
                        App.Core.ServerSessionSendMessage(server_.id_, session.Session.station_id_, sendFromText);
                }
                // send message to multiple sessions
                else
                {
                    string sendFromText = MessageToSend("To: All Selected Sessions");
                    if (sendFromText != null)
                    {
                        // One prompt, then the same text goes to each selected session's station.
                        for (int i = 0; i < SelectedItemsList.Count; i++)
                            App.Core.ServerSessionSendMessage(server_.id_, ((SessionViewModel)SelectedItemsList[i]).Session.station_id_, sendFromText);
                    }
                }
            }
            // send the message to all sessions, nothing is selected
            else if (SelectedItemsList.Count == 0 && sessionUserLoginMethod == (int)SessionUserLoginMethod.Force)
            {
                // Reached only with an empty selection and the Force method, and then broadcasts
                // to every listed session. With Login and no selection, nothing is sent.
                string sendFromText = MessageToSend("To: All Sessions");
                if (sendFromText != null)
                {
                    foreach (var session in SessionCollection)
                        App.Core.ServerSessionSendMessage(server_.id_, session.Session.station_id_, sendFromText);                     
                }
            }
        }

        /// <summary>
        /// Same dialog pattern as MessageToSend: a null result means cancelled, and the caller
        /// sends nothing.
        /// </summary>
        private string RunCommand(string SelectedSessions)
        {
            // get the command to run in a session
            SessionRunCommandDialogView commandDialogView = new SessionRunCommandDialogView(SelectedSessions);
            commandDialogView.ShowDialog();

            if (commandDialogView.DialogResult == true)
                return ((SessionRunCommandDialogViewModel)commandDialogView.DataContext).RunCommandText;

            return null;
        }

        /// <summary>
        /// Method passes a command to sessions to execute in the sessions context
        /// </summary>
        public void RunCommandInSession()
        {
            // run command in one session
            if (SelectedItemsList.Count == 1)
            {
                // With one session, errors are shown once, with no continue prompt.
                string commandText = RunCommand("the selected session.");
                if (commandText != null)
                {
                    string outputMessages = "";
                    // A non-zero return is reported as an RPC error code. On a zero return, any
                    // non-empty output text is still reported as a failure to run the command.
                    int ret = App.Core.ServerSessionRunCommand(server_.id_, ((SessionViewModel)SelectedItemsList[0]).Session.session_id_, commandText, ref outputMessages);
                    // handle errors
                    if (ret != 0)
                        WarningDialogView.ShowWarningDialog(string.Format("Failed to pass command to the selected session.\nRPC error code: {0}", ret), "");
                    else if (outputMessages.Length != 0)
                        WarningDialogView.ShowWarningDialog("Failed to run command in the selected session.\n" + outputMessages, "");
                }
            }
            // run command in the selected sessions
            else if (SelectedItemsList.Count > 1)
            {
                // With several sessions, the command is prompted for once and then run in each
                // selected session in order.
                string commandText = RunCommand("the selected sessions.");
                if (commandText != null)
                {
                    // Each failure asks whether to continue; declining stops the loop, and later
                    // sessions never receive the command.
                    for (int i = 0; i < SelectedItemsList.Count; i++)
                    {
                        string outputMessages = "";

                        uint sessionId = ((SessionViewModel)SelectedItemsList[i]).Session.session_id_;
                        int ret = App.Core.ServerSessionRunCommand(server_.id_, sessionId, commandText, ref outputMessages);
                        if (ret != 0)
                        {
                            WarningDialogView warningView = new WarningDialogView("vSpace Console", String.Format("Failed to pass command to the session {0}.\nRPC error code: {1}\n\nContinue for the next session?", sessionId, ret), "Yes", "No");
                            // Any dialog result other than true ends the loop.
                            if (warningView.ShowDialog() != true)
                                break;
                        }
                        else if (outputMessages.Length != 0)
                        {
                            WarningDialogView warningView = new WarningDialogView("vSpace Console", String.Format("Failed to run command in the session {0}.\n{1}\n\nContinue for the next session?", sessionId, outputMessages), "Yes", "No");
                            if (warningView.ShowDialog() != true)
                                break;
                        }
                    }
                }
            }
            // run command in all sessions
            else
            {
                // Reached when the selection is empty. The command then runs in every listed
                // session, because the collection is not filtered by state here.
                string commandText = RunCommand("all active sessions.");
                if ( commandText != null)
                {
                    foreach (var session in SessionCollection)
                    {
                        string outputMessages = "";

                        uint sessionId = session.Session.session_id_;
                        int ret = App.Core.ServerSessionRunCommand(server_.id_, sessionId, commandText, ref outputMessages);
                        // Same error handling as the multi-selection loop: each failure asks
                        // whether to continue.
                        if (ret != 0)
                        {
                            WarningDialogView warningView = new WarningDialogView("vSpace Console", String.Format("Failed to pass command to the session {0}.\nRPC error code: {1}\n\nContinue for the next session?", sessionId, ret), "Yes", "No");
                            if (warningView.ShowDialog() != true)
                                break;
                        }
                        else if (outputMessages.Length != 0)
                        {
                            WarningDialogView warningView = new WarningDialogView("vSpace Console", String.Format("Failed to run command in the session {0}.\n{1}\n\nContinue for the next session?", sessionId, outputMessages), "Yes", "No");
                            if (warningView.ShowDialog() != true)
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Method passes a command to the server to disconnect the selected session
        /// </summary>
        public void DisconnectSession()
        {
            // Runs on the owning dispatcher, so the confirmation dialog and the SelectedIndex
            // change happen on the UI thread.
            ui_dispatcher_.Invoke(() =>
            {
                if (SelectedItemsList.Count > 0)
                {
                    // confirm session disconnect
                    var confirmationView = new WarningDialogView("vSpace Console", "Disconnect selected session" + ((SelectedItemsList.Count > 1) ? "s?" : "?"), "Yes", "No");
                    // The question ends in "s?" when more than one session is selected.
                    confirmationView.ShowDialog();

                    // A disconnect request is sent for each selected session; the rows themselves
                    // change only through a later RefreshAllSessions.
                    if (confirmationView.DialogResult == true)
                    {
                        for (int i = 0; i < SelectedItemsList.Count; i++)
                            App.Core.ServerSessionDisconnect(server_.id_, ((SessionViewModel)SelectedItemsList[i]).Session.session_id_);

                        // Clears the highlighted grid row; SelectedItemsList itself is left for
                        // the view to update.
                        SelectedIndex = -1;
                    }
                }
            });
        }

        /// <summary>
        /// Method passes a command to the server to stop the selected session
        /// </summary>
        public void StopSession()
        {
            // Same pattern as DisconnectSession: confirm on the UI thread, act on each selected
            // session, then clear the highlighted row.
            ui_dispatcher_.Invoke(() =>
            {
                if (SelectedItemsList.Count > 0)
                {
                    // confirm session stop
                    var confirmationView = new WarningDialogView("vSpace Console", "Stopping a session will terminate all user programs running in this session. Any unsaved work will be lost.\n\nDo you really want to stop the session" + ((SelectedItemsList.Count > 1) ? "s?" : "?"), "Yes", "No");
                    confirmationView.ShowDialog();

                    // Runs only on a true dialog result, so a cancelled or closed dialog stops
                    // nothing.
                    if (confirmationView.DialogResult == true)
                    {
                        for (int i = 0; i < SelectedItemsList.Count; i++)
                            App.Core.ServerSessionStop(server_.id_, ((SessionViewModel)SelectedItemsList[i]).Session.session_id_);

                        SelectedIndex = -1;
                    }
                }
            });
        }

        /// <summary>
        /// Method finds a device by session
        /// </summary>
        public void FindDeviceBySession()
        {
            if (SelectedItemsList.Count > 0)
            {
                // Uses the first selected session. A device search needs both a non-zero serial
                // number and a non-empty IP address; otherwise a warning is shown.
                SessionData sessionData = ((SessionViewModel)SelectedItemsList[0]).Session;

                // if session has serial number and IP address assigned, then search a device
                if (sessionData.serial_number_ != 0 && !String.IsNullOrEmpty(sessionData.ip_address_))
                {
                    // navigate to the 'Devices' section
                    var deviceHistory = Navigator.ParentNavigator.ParentNavigator.NavigateTo(NavigationFactory.PageType.DevicesWindow);
                    // Climbs two navigator levels to open the devices page, then opens the
                    // all-devices page on it, passing the session's IP address and session name.
                    deviceHistory.Navigator.NavigateTo(NavigationFactory.PageType.AllDevices, null, true, sessionData.ip_address_, ((SessionViewModel)SelectedItemsList[0]).SessionName);
                }
                else
                    WarningDialogView.ShowWarningDialog("Cannot find device associated with selected session.", "");
            }
        }

        /// <summary>
        /// Method starts MultiView application
        /// </summary>
        public void StartMultiView()
        {
            try
            {
                // Started with no arguments, unlike the per-session launches above.
                Process.Start(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\MultiView.exe");
            }
            catch (Exception Exc)
            {
                WarningDialogView.ShowWarningDialog("Failed to start MultiView.exe.\n" + Exc.Message + ".", "");
            }
        }

        /// <summary>
        /// Method resets column header positions
        /// </summary>
        public void ResetHeaderPositions()
        {
        }

        /// <summary>
        /// Method gets the 'breadcrumbs' tree navigation history
        /// </summary>
        /// <returns>breadcrumbs collection</returns>
        public override List<BreadCrumbsMenuItemViewModel> GetBreadCrumbs()
        {
            // Two levels: the server dashboard, labelled with the computer name, then this
            // sessions page, labelled from the BC_Sessions application resource.
            List<BreadCrumbsMenuItemViewModel> breadCrumbs = new List<BreadCrumbsMenuItemViewModel>();

            // get the parent menu
            breadCrumbs.Add(Navigator.CreateLevelUpBreadCrumbMenu(server_.computer_name_, NavigationFactory.PageType.ServerDashboard, null, false, server_));

            // get this menu
            breadCrumbs.Add(Navigator.CreateLevelUpBreadCrumbMenu((string)Application.Current.Resources["BC_Sessions"], NavigationFactory.PageType.ServerSessions, null, false, server_, -1));

            return breadCrumbs;
        }

        /// <summary>
        /// Method disposes all used resources
        /// </summary>
        protected override void Dispose(bool Disposing)
        {
            // Later calls do nothing. Registering null replaces the refresh callback before base
            // disposal, so manager refreshes stop reaching this instance.
            if (_disposed) return;

            // disable manager refresh callback
            App.Core.ManagerRefreshCallback(null);

            // call the super class to do the rest
            base.Dispose(true);

            _disposed = true;
        }
    }
}
