/*
 * Typed user settings stored through ApplicationSettingsBase: three column layout strings, the
 * device list's sort column name and an integer sort direction. Each holds its
 * DefaultSettingValue, an empty string or 0, until a value is set.
 */
using System.Configuration;

namespace TeldaLio.Properties
{
    /// <summary>
    /// User settings of the console: saved grid column layouts (base64) and the device list sort.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the one shared instance so that access through Default is
        /// synchronized across threads.
        /// </summary>
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string DeviceColumns
        {
            // The indexer returns the stored value, or the default when none is stored. New values
            // outlive the process only after Save is called on the instance.
            get { return (string)this["DeviceColumns"]; }
            set { this["DeviceColumns"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string ServerColumns
        {
            get { return (string)this["ServerColumns"]; }
            set { this["ServerColumns"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string SessionColumns
        {
            get { return (string)this["SessionColumns"]; }
            set { this["SessionColumns"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string DeviceListSortingColumn
        {
            get { return (string)this["DeviceListSortingColumn"]; }
            set { this["DeviceListSortingColumn"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int DeviceListSortingDirection
        {
            // The cast holds because the setting's type comes from the property type, so the
            // default "0" is converted to an int.
            get { return (int)this["DeviceListSortingDirection"]; }
            set { this["DeviceListSortingDirection"] = value; }
        }
    }
}
