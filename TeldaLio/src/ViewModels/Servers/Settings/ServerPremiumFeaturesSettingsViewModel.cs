/*
 * Mirrors HostComputerViewModel for the Health Monitor parameters. The constructor reads three
 * values and snapshots them. Apply sends only the differences in a fixed order, and the first
 * nonzero error code stops it.
 */
namespace TeldaLio.ViewModels.Servers.Settings
{
    using System.Windows;
    using TeldaLio.Views.Dialogs;
    using vSpaceConsoleCore;

    /// <summary>
    /// Health Monitor (HMON) tab of the premium features settings: on/off and the CPU and memory
    /// alert thresholds in percent.
    /// </summary>
    public class ServerPremiumFeaturesSettingsViewModel : BaseServerSettingsViewModel
    {
        /// <summary>
        /// Server id passed to every App.Core parameter call.
        /// </summary>
        private readonly string _server_id;

        /// <summary>
        /// Values last read from or accepted by the server, used as the change baseline.
        /// </summary>
        private bool IsHealthMonitorEnabledStored;
        private int CpuLoadThresholdStored;
        private int MemoryUsageThresholdStored;

        public bool IsHealthMonitorEnabled { get; set; }

        public int CpuLoadThreshold { get; set; }

        public int MemoryUsageThreshold { get; set; }

        public ServerPremiumFeaturesSettingsViewModel(string ServerId)
        {
            _server_id = ServerId;
            // One buffer is reused for all three reads. A failed read skips its assignment, so the
            // property stays at 0 or false.
            int value = 0;
            if (App.Core.ServerParameterGet(_server_id, ServerParameterId.HMON_ENABLED, 0, ref value) == 0)
                IsHealthMonitorEnabled = value != 0;
            if (App.Core.ServerParameterGet(_server_id, ServerParameterId.HMON_CPU_THRESHOLD, 0, ref value) == 0)
                CpuLoadThreshold = value;
            if (App.Core.ServerParameterGet(_server_id, ServerParameterId.HMON_MEMORY_THRESHOLD, 0, ref value) == 0)
                MemoryUsageThreshold = value;

            // The snapshot follows the reads, so a value that failed to load counts as unchanged.
            IsHealthMonitorEnabledStored = IsHealthMonitorEnabled;
            CpuLoadThresholdStored = CpuLoadThreshold;
            MemoryUsageThresholdStored = MemoryUsageThreshold;
        }

        public void ApplyPremiumFeaturesSettings()
        {
            // When all three match their snapshots, nothing is sent.
            if (IsHealthMonitorEnabled == IsHealthMonitorEnabledStored && CpuLoadThreshold == CpuLoadThresholdStored
                && MemoryUsageThreshold == MemoryUsageThresholdStored)
            {
                WarningDialogView.ShowWarningDialog((string)Application.Current.Resources["NothingToApplyText"], "");
                return;
            }

            // Writes go in the order enabled flag, CPU threshold, memory threshold, and each
            // checks error first. If the CPU write fails, the memory threshold is not sent, but a
            // flag change written before it keeps its new snapshot.
            int error = 0;
            if (IsHealthMonitorEnabled != IsHealthMonitorEnabledStored
                && (error = App.Core.ServerParameterSet(_server_id, ServerParameterId.HMON_ENABLED, 0, IsHealthMonitorEnabled ? 1 : 0)) == 0)
                IsHealthMonitorEnabledStored = IsHealthMonitorEnabled;
            if (error == 0 && CpuLoadThreshold != CpuLoadThresholdStored
                && (error = App.Core.ServerParameterSet(_server_id, ServerParameterId.HMON_CPU_THRESHOLD, 0, CpuLoadThreshold)) == 0)
                CpuLoadThresholdStored = CpuLoadThreshold;
            if (error == 0 && MemoryUsageThreshold != MemoryUsageThresholdStored
                && (error = App.Core.ServerParameterSet(_server_id, ServerParameterId.HMON_MEMORY_THRESHOLD, 0, MemoryUsageThreshold)) == 0)
                MemoryUsageThresholdStored = MemoryUsageThreshold;

            // The thresholds are sent as entered, with no check against a percent range here.
            if (error == 0)
                WarningDialogView.ShowWarningDialog("Health Monitor settings successfully applied.", "vSpace Console");
            else
                WarningDialogView.ShowWarningDialog(string.Format("Failed to apply Health Monitor settings.\nError code: {0}", error), "");
        }
    }
}
