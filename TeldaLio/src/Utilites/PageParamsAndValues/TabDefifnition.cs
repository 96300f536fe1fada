using System.Collections.Generic;
using System.Windows;

namespace TeldaLio.Utilites.PageParamsAndValues
{
    /// <summary>
    /// Tab headers of the server settings page, in the order ServerSettingsView shows them.
    /// </summary>
    public static class TabDefifnition
    {
        public static List<string> ServerSettingsTabNames => new List<string>
        {
            "Host Computer",
            "User Sessions",
            "Peripheral Devices",
            (string)Application.Current.Resources["ServerPremiumFeatures"],
            "Performance Profiles"
        };

        /// <summary>
        /// -1 when no tab has that name.
        /// </summary>
        public static int GetServerSettingsTabIndexByTabName(string tabName)
        {
            return ServerSettingsTabNames.IndexOf(tabName);
        }
    }
}
