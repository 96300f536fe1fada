using System;
using System.Web.Script.Serialization;

namespace TeldaLio.Models
{
    /// <summary>
    /// The group settings string carried by DeviceGroupGetSettings / DeviceGroupSetSettings, as
    /// JSON. Field names are the JSON names. A new instance has empty schedules, never nulls.
    /// </summary>
    public class ModelDeviceGroupSettings
    {
        public ModelDeviceGroupSettingsSchedule rebootSchedule = new ModelDeviceGroupSettingsSchedule();
        public ModelDeviceGroupSettingsSchedule shutdownSchedule = new ModelDeviceGroupSettingsSchedule();
        public ModelDeviceGroupSettingsUpdateSchedule updateSchedule = new ModelDeviceGroupSettingsUpdateSchedule();

        /// <summary>
        /// The group's stored settings; missing or unreadable settings give empty ones.
        /// </summary>
        public static ModelDeviceGroupSettings Load(uint groupId)
        {
            string settingsString = "";
            App.Core.DeviceGroupGetSettings(groupId, ref settingsString);
            try
            {
                return new JavaScriptSerializer().Deserialize<ModelDeviceGroupSettings>(settingsString) ?? new ModelDeviceGroupSettings();
            }
            catch (Exception)
            {
                return new ModelDeviceGroupSettings();
            }
        }

        public void Save(uint groupId)
        {
            App.Core.DeviceGroupSetSettings(groupId, new JavaScriptSerializer().Serialize(this));
        }
    }

    /// <summary>
    /// Cron-like schedule: an empty list means any value of that field; all lists empty means no
    /// schedule. weekDays run 0 (Sunday) to 6.
    /// </summary>
    public class ModelDeviceGroupSettingsSchedule
    {
        public int[] months = new int[0];
        public int[] days = new int[0];
        public int[] weekDays = new int[0];
        public int[] hours = new int[0];
        public int[] minutes = new int[0];
    }

    /// <summary>
    /// One-off firmware update; year 0 with an empty url means no schedule.
    /// </summary>
    public class ModelDeviceGroupSettingsUpdateSchedule
    {
        public int year;
        public int month;
        public int day;
        public int hour;
        public int minute;
        public string url = "";
        public string user = "";
        public string pass = "";
        public string urlServer = "";
        public string urlFile = "";
    }
}
