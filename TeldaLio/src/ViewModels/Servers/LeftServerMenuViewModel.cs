/*
 * Keeps the state for one server's side menu: the selected entry, the server name and a
 * session-count label. The four menu id properties are filled from ServerMenuId so a listener can
 * compare them with CurrentSelectedMenuId. ActivateMenuById stores the chosen id and then raises
 * OnMenuNavigate, and the listener reads the id back. A DispatcherTimer polls App.Core.ServerInfo
 * every five seconds and updates the label when the total changes; Dispose stops the timer.
 */
using System;
using TeldaLio.Utilites;
using System.Windows.Controls;
using System.Windows;
using vSpaceConsoleCore;
using System.Windows.Threading;
using TeldaLio.ViewModels.Common;
using static TeldaLio.Utilites.Enums;

namespace TeldaLio.ViewModels.Servers
{
    public class LeftServerMenuViewModel : DisposableBaseViewModel
    {
        public event EventHandler OnMenuNavigate;

        private ServerInformation _info;

        private int _currentSelectedMenuId;
        public int CurrentSelectedMenuId
        {
            get { return _currentSelectedMenuId; }
            set
            {
                _currentSelectedMenuId = value;
                OnPropertyChanged("CurrentSelectedMenuId");
            }
        }

        private string _sessionsCountStr;
        public string SessionsCountStr
        {
            get { return _sessionsCountStr; }
            set
            {
                _sessionsCountStr = value;
                OnPropertyChanged("SessionsCountStr");
            }
        }

        private string _serverName;
        public string ServerName
        {
            get { return _serverName; }
            set { _serverName = value; OnPropertyChanged("ServerName"); }
        }

        public int DashboardMenuId { get; set; }
        public int SessionMenuId { get; set; }
        public int FeaturesMenuId { get; set; }
        public int SettingsMenuId { get; set; }

        private bool _disposed = false;

        private DispatcherTimer _timer;
        /// <summary>
        /// Sum of connected and disconnected sessions, kept so the label is only reassigned when
        /// the sum changes.
        /// </summary>
        private UInt32 _totalSessions = 0;

        protected override void Dispose(bool Disposing)
        {
            if (_disposed) return;

            // Stops the polling timer so _timer_Tick no longer queries App.Core after disposal.
            _timer.Stop();

            base.Dispose(true);

            _disposed = true;
        }

	public LeftServerMenuViewModel(ServerInformation Info)
        {
            _info = Info;

            _totalSessions = _info.connected_sessions_ + _info.disconnected_sessions_;
            // A total of zero gives null instead of "0"; for example 3 connected plus 2
            // disconnected gives "5".
            SessionsCountStr = (_totalSessions == 0) ? null : _totalSessions.ToString();
            ServerName = _info.computer_name_;

            DashboardMenuId = (int)ServerMenuId.Dashboard;
            SessionMenuId = (int)ServerMenuId.Sessions;
            FeaturesMenuId = (int)ServerMenuId.Extentions;
            SettingsMenuId = (int)ServerMenuId.Settings;

            _timer = new DispatcherTimer();
            _timer.Tick += _timer_Tick;
            _timer.Interval = new TimeSpan(0, 0, 5);
            _timer.Start();
        }

        public void ActivateMenuById(int MenuId)
        {
            // Set before the event is raised so handlers read the new id from
            // CurrentSelectedMenuId.
            CurrentSelectedMenuId = MenuId;

            OnMenuNavigate?.Invoke(this, EventArgs.Empty);
        }

        private void _timer_Tick(object Sender, EventArgs EvArg)
        {
            var info = new ServerInformation();
            // If ServerInfo returns false, the previous count is kept unchanged.
            if (App.Core.ServerInfo(_info.id_, info))
            {
                // The label is reassigned only when the total differs, so an unchanged count
                // raises no PropertyChanged.
                if (_totalSessions != info.connected_sessions_ + info.disconnected_sessions_)
                {
                    _totalSessions = info.connected_sessions_ + info.disconnected_sessions_;
                    SessionsCountStr = (_totalSessions == 0) ? null : _totalSessions.ToString();
                }
            }
        }
    }
}
