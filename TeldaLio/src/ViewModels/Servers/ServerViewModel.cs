/*
 * Wraps one ServerInformation record as read-only properties for server data grids, turning raw
 * counters into display values such as percentages, summed session counts and uptime text. Every
 * getter reads Info when it is called, so bound values reflect whatever the record holds at that
 * moment. ViewServer raises OnViewServer so that a subscriber can react when this server is
 * selected.
 */
using System;
using TeldaLio.Utilites;
using vSpaceConsoleCore;

namespace TeldaLio.ViewModels.Servers
{
    /// <summary>
    /// ViewModel for server data grids
    /// </summary>
    public class ServerViewModel : DisposableBaseViewModel
    {
        // indicates that the instance was disposed
        bool _disposed = false;

        // General server information
        public ServerInformation Info { get; private set; }

        // reference to ViewServer event handler (used for selecting any single server in the grid view)
        public event EventHandler OnViewServer;

        public ServerViewModel(ServerInformation Information)
        {
            Info = Information;
        }

        public bool IsOnline { get { return Info.on_line_; } }

        public string Name { get { return Info.computer_name_; } }

        public bool IsThisComputer { get { return Info.this_computer_; } }

        /// <summary>
        /// Healthy means CPU load of at most 80 and memory used of at most 80% of the total. For
        /// example, a total of 8192 allows up to 6553.6 used.
        /// </summary>
        public bool Status { get { return ((Info.cpu_load_ <= 80) && (Info.memory_used_ <= Info.memory_total_ * 0.8)); } }

        public string IP { get { return Info.ip_address_; } }

        public string Version { get { return Info.server_version_; } }

        public int OpenSessions { get { return (int)Info.connected_sessions_; } }

        public string CPULoad { get { return String.Format("{0}%", Info.cpu_load_); } }

        public int RAMSize { get { return (int)Info.memory_total_; } }

        /// <summary>
        /// A zero total gives "0%" instead of dividing by zero. The percentage is truncated: 1023
        /// used of 2048 gives 49.95, shown as 49%.
        /// </summary>
        public string MemoryUsage { get { return (Info.memory_total_ == 0) ? "0%" : String.Format("{0}%", (int)((double)Info.memory_used_ / Info.memory_total_ * 100)); } }

        public string LFirmware { get { return Info.l_fw_version_; } }

        public string MMXFirmware { get { return Info.m_fw_version_; } }

        public string RXFirmware { get { return Info.rx_fw_version_; } }

        public string OSName { get { return Info.os_name_; } }

        public string CPUModel { get { return Info.cpu_model_; } }

        public string Uptime { get { return Utils.UptimeToString((int)Info.system_up_time_); } }

        public int L300Count { get { return (int)Info.l300_sessions_; } }

        public int L350Count { get { return (int)Info.l350_sessions_; } }

        public int M300Count { get { return (int)Info.m300_sessions_; } }

        public int MX100Count { get { return (int)Info.mx100_sessions_; } }

        /// <summary>
        /// Three session kinds are added together into this one column value.
        /// </summary>
        public int RX300Count { get { return (int)(Info.rx300_sessions_ + Info.rx420_sessions_ + Info.leafos_sessions_); } }

        public int VSpaceClientCount { get { return (int)Info.vClient_sessions_; } }

        public int DisconnectedSessions { get { return (int)Info.disconnected_sessions_; } }

        public int PremiumFeatures { get { return (int)Info.premium_features_count_; } }

        public string IP1 { get { return Info.nic1_ip_address_; } }

        public string IP2 { get { return Info.nic2_ip_address_; } }

        public string IP3 { get { return Info.nic3_ip_address_; } }

        public string IP4 { get { return Info.nic4_ip_address_; } }

        public int UsersCount { get { return (int)Info.users_; } }

        /// <summary>
        /// Method notifies when the server is selected
        /// </summary>
        public void ViewServer()
        {
            // Raised only when there is a subscriber, with this view model as the sender.
            if (OnViewServer != null)
                OnViewServer(this, EventArgs.Empty);
        }

        /// <summary>
        /// Method disposes all used resources
        /// </summary>
        protected override void Dispose(bool Disposing)
        {
            // Later calls do nothing once the first call has passed on to the base class.
            if (_disposed) return;

            // call the super class to do the rest
            base.Dispose(true);

            _disposed = true;
        }
    }
}
