/*
 * Declares the enums that the view models switch on: list item kinds, menu states, device page
 * types, setting control kinds and server menu entries. Two byte-sized flag enums name the profile
 * parameters that can be applied, one bit per member with a display name, so any mix of them fits
 * in one value.
 */
using System;

namespace TeldaLio.Utilites
{
    /// <summary>
    /// Nested in a class, so callers refer to them as Enums.X or import them with using static, as
    /// DevicesViewModel does.
    /// </summary>
    public class Enums
    {
        public enum GroupsListViewItemType
        {
            CommonItemType,
            ServerTypeVisibleByManager,
            ServerVisibleByManager,
            ServerTypeAddedManually,
            ServerAddedManually,
            ServerGroup,
            ServerGroupItem
        }

        /// <summary>
        /// Bit flags; several parameters can be combined into a single byte value.
        /// </summary>
        [Flags]
        public enum ProfileParameterToApply : byte
        {
            /// <summary>
            /// Seven single bits from 0x01 to 0x40. For example, ConnectionSettings | VideoSettings
            /// is 0x05.
            /// </summary>
            [Attributes.Display(Name = "Connection Settings")]
            ConnectionSettings = 0x01,
            [Attributes.Display(Name = "Server Groups")]
            ServerGroups = 0x02,
            [Attributes.Display(Name = "Video Settings (Resolution/Refresh Rate)")]
            VideoSettings = 0x04,
            [Attributes.Display(Name = "\"Sleep if idle for\" Option")]
            SleepInIdle = 0x08,
            [Attributes.Display(Name = "Autologin Settings")]
            AutologinSettings = 0x10,
            [Attributes.Display(Name = "Device Setup Password Settings")]
            PasswordSettings = 0x20,
            [Attributes.Display(Name = "Device Update Settings")]
            UpdateSettings = 0x40
        }

        /// <summary>
        /// Its bits differ from ProfileParameterToApply for the same names (ConnectionSettings is
        /// 0x02 here), so values of the two enums must not be mixed. GeneralSettings |
        /// AudioSettings is 0x21.
        /// </summary>
        [Flags]
        public enum Rx300ProfileParameterToApply : byte
        {
            [Attributes.Display(Name = "General Settings (except Name)")]
            GeneralSettings = 0x01,
            [Attributes.Display(Name = "Connection Settings")]
            ConnectionSettings = 0x02,
            [Attributes.Display(Name = "Server Groups")]
            ServerGroups = 0x04,
            [Attributes.Display(Name = "Kiosk Mode Settings")]
            KioskMode = 0x08,
            [Attributes.Display(Name = "Display Settings")]
            DisplaySetting = 0x10,
            [Attributes.Display(Name = "Audio Settings")]
            AudioSettings = 0x20
        }
        
        /// <summary>
        /// The server groups tab reports each group that holds servers as an
        /// AutomaticConnectionItem of type Group.
        /// </summary>
        public enum AutomaticConnectionType
        {
            Server,
            Group,
            Unknown
        }
        /// <summary>
        /// DevicesViewModel asks the core for all devices with All, and for the LAN only otherwise.
        /// </summary>
        public enum DevicesViewType
        {
            All,
            Lan
        }
        /// <summary>
        /// Names both the menu item type and the menu UI state; Unknown is -1, so Subnet starts at
        /// 0.
        /// </summary>
        public enum LeftDeviceMenuItemTypeAndUiState
        {
            Unknown = -1,
            Subnet,
            Profile,
            DevicesGroup,
            Deleted,
            AllDevices,
            Lan,
            HwProfile
        }
        public enum PerformanceProfileSettingType
        {
            TextBox,
            ComboBox,
            NumericUpDown,
            CheckBox,
            ComboBox2
        }
        public enum ServerMenuId
        {
            UnKnown,
            Dashboard,
            Sessions,
            Extentions,
            Settings
        }
    }
}
