// Part of the in-memory stand-in for the console's core library: server, premium feature and session records.
using System.Collections.Generic;

namespace vSpaceConsoleCore
{
    /// <summary>A server registered in the manager; memory sizes are in MB.</summary>
    public class ServerInformation
    {
        public string id_;
        public string computer_name_;
        public string ip_address_;
        public string server_version_;
        public string os_name_;
        public string os_edition_;
        public string cpu_model_;
        public string nic1_ip_address_;
        public string nic2_ip_address_;
        public string nic3_ip_address_;
        public string nic4_ip_address_;
        public string l_fw_version_;
        public string m_fw_version_;
        public string rx_fw_version_;
        public bool on_line_;
        public bool this_computer_;
        public uint users_;
        public uint connected_sessions_;
        public uint disconnected_sessions_;
        public uint l300_sessions_;
        public uint l350_sessions_;
        public uint l400_sessions_;
        public uint m300_sessions_;
        public uint mx100_sessions_;
        public uint rx300_sessions_;
        public uint rx420_sessions_;
        public uint leafos_sessions_;
        public uint vClient_sessions_;
        public uint premium_features_count_;
        public uint system_up_time_;
        public uint cpu_load_;
        public ulong memory_total_;
        public ulong memory_used_;
    }

    public class PremiumFeatureInformation
    {
        public string id_;
        public string name_;
    }

    /// <summary>A performance profile of a server.</summary>
    public class PerformanceProfileInformation
    {
        public uint id_;
        public string name_;
        public bool predefined_;
    }

    /// <summary>One setting of a performance profile; type_ picks the editor, options_ the combo box choices.</summary>
    public class PerformanceProfileSetting
    {
        public uint id_;
        public string name_;
        public int type_;
        public List<string> options_;
        public int min_;
        public int max_;
        public int value_;
    }

    public class SessionData
    {
        public uint session_id_;
        public uint station_id_;
        public ulong serial_number_;
        public ulong token_;
        public string ip_address_;
        public string session_name_;
        public bool connected_;
        public string device_name_;
        public string device_model_;
        public string user_name_;
        public string start_time_;
        public string device_usb_;
        public string mac_address_;
    }
}
