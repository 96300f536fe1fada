// Part of the in-memory stand-in for the console's core library: device, search range and profile records.
using System;
using System.Collections.Generic;

namespace vSpaceConsoleCore
{
    /// <summary>An IP range searched for devices; addresses hold the octets in byte order (first octet lowest).</summary>
    [Serializable]
    public class DeviceSearchRange
    {
        public string name_;
        public uint start_address_;
        public uint stop_address_;
        public uint subnet_mask_;
    }

    public class DeviceInformation
    {
        public uint device_id_;
        public uint head_number_;
        public uint server_ip_address_;
        public uint ip_address_;
        public uint gateway_ip_address_;
        public bool device_multiStation;
        public string name_;
        public string model_;
        public string server_computer_name_;
        public string session_name_;
        public string user_name_;
        public string firmware_version_;
        public string mac_address_;
        public string key_;
        public uint password_enabled_;
        public uint ip_address_is_dynamic_;
        public uint state_;
        public ulong serial_number_;
    }

    [Serializable]
    public class AutomaticLogin
    {
        public bool auto_logon_;
        public bool kiosk_mode_enabled_;
        public string domain_name_ = "";
        public string user_name_ = "";
        public string user_password_ = "";
        public string kiosk_mode_app_ = "";
        public string kiosk_mode_folder_ = "";
    }

    [Serializable]
    public class SupportedResolution
    {
        public uint width_;
        public uint height_;
    }

    [Serializable]
    public class vSpaceServerGroup
    {
        public string group_name_;
        public List<string> server_name_list_;
    }

    [Serializable]
    public class vSpaceServerGroupRx
    {
        public string group_name_;
        public List<Tuple<string, string>> servers_;
    }

    /// <summary>Configuration of a device with id below 500; flags are 0/1. One auto-login entry per station (up to three).</summary>
    [Serializable]
    public class DeviceConfiguration
    {
        public uint allow_manual_server_connections_;
        public uint auto_connect_;
        public uint auto_update_enabled_;
        public uint connect_specified_group_;
        public uint default_gateway_ip_address_;
        public uint device_id_;
        public uint dns1_address_;
        public uint dns2_address_;
        public uint idle_timeout_to_sleep_;
        public uint ip_address_is_dynamic_;
        public uint password_enabled_;
        public uint selected_resolution_id_;
        public uint show_auto_detected_servers_;
        public uint static_ip_address_;
        public uint subnet_mask_;
        public uint update_method_;
        public uint usb_redirection_enabled_;
        public string auto_connect_group_name_;
        public string ftp_password_;
        public string ftp_url_;
        public string ftp_user_;
        public string name_;
        public string password_;
        public List<AutomaticLogin> auto_login_ = new List<AutomaticLogin> { new AutomaticLogin(), new AutomaticLogin(), new AutomaticLogin() };
        public List<vSpaceServerGroup> groups_;
        public List<string> servers_;
        public List<SupportedResolution> supported_resolutions_;
    }

    /// <summary>Configuration of a device with id 500 or above.</summary>
    [Serializable]
    public class DeviceConfigurationRx
    {
        public bool allow_manual_server_connections_;
        public bool audio_toolbar_icon_;
        public bool auto_connect_;
        public bool cache_selected_server_address_;
        public bool enable_dual_user_mode_;
        public bool password_enabled_;
        public bool show_auto_detected_servers_;
        public string auto_connect_group_;
        public string auto_connect_server_address_;
        public string auto_connect_server_name_;
        public string auto_connect_type_;
        public string mode_;
        public string multi_monitor_mode_;
        public string name_;
        public string password_hash_;
        public string primary_display_resolution_;
        public string secondary_display_position_;
        public string secondary_display_resolution_;
        public List<string> audio_input_priority_;
        public List<string> audio_output_priority_;
        public AutomaticLogin auto_login_;
        public AutomaticLogin auto_login2_;
        public uint cfg_ver_;
        public uint idle_timeout_to_sleep_;
        public uint rxdevice_id_;
        public List<vSpaceServerGroupRx> groups_;
    }
}
