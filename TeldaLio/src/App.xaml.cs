/*
 * Sets up process-wide shared state for the console before any window opens. It holds one core
 * wrapper, the configured device search ranges and the currently selected server, device, profile,
 * network and group view models or models, so that views and view models can reach them through
 * App. The constructor turns on village mode from marker files and, when started with the launcher
 * argument, registers a RunOnce entry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows;
using vSpaceConsoleCore;

namespace TeldaLio
{
    public partial class App
    {
        /// <summary>
        /// Single core wrapper created once per process and shared by every user of App.Core.
        /// </summary>
        public static CoreWrapper Core = new CoreWrapper();

        // List of ip address ranges
        // First item - mask, second item - range
        public static List<Tuple<uint, DeviceSearchRange>> DeviceSearchRanges = new List<Tuple<uint, DeviceSearchRange>>();

        /// <summary>
        /// Current selections, empty until some view or view model assigns them; readers must
        /// handle null.
        /// </summary>
        public static ViewModels.Servers.Settings.ServerSettingsViewModel SelectedServerSettings = null;
        public static ViewModels.Devices.DevicesWindowViewModel DevicesMainWindow = null;
        public static ViewModels.Devices.Profile.Rx300.Rx300ProfileGeneralViewModel SelectedRx300ProfileGeneral = null;
        public static ViewModels.Devices.Profile.Rx300.Rx300ProfileKioskModeViewModel SelectedRx300ProfileKioskMode = null;
        public static HashSet<uint> AvailableProfileModels = new HashSet<uint>();
        public static Models.SubnetWrapper SelectedNetwork = null;
        public static Models.DeviceGroupModel SelectedDeviceGroup = null;
        public static bool VillageMode = false;

        public static CustomControls.CustomDataGrid DeviceListDataGrid = null;

        public App()
        {
            // True only when both marker files exist in the server software install folder; if
            // either is missing, village mode stays off.
            VillageMode = File.Exists(@"c:\Program Files\GarroVia\vSpace Server Software\l201.col")
                       && File.Exists(@"c:\Program Files\GarroVia\vSpace Server Software\l301.col");

            // Normal console mode
            var arguments = Environment.GetCommandLineArgs();
            // Index 0 holds the executable path, so only the first real argument, index 1, is
            // checked.
            if (arguments.Length > 1)
            {
                if (arguments[1] == "/launcher")
                {
                    // If application is writing to registry as back up RunOnce key

                    var location = Assembly.GetExecutingAssembly().Location;
                    // Replace leaves the path unchanged if the executable has a different file
                    // name.
                    location = location.Replace("vSpaceConsole.exe", "vSpaceConsoleLauncher.exe");
                    // Windows runs a RunOnce value a single time at the next logon and then
                    // deletes it.
                    Utils.WriteRegistryValue(@"SOFTWARE\Microsoft\Windows\CurrentVersion\RunOnce", "vSpaceConsole", location);
                }
            }
        }
    }
}
