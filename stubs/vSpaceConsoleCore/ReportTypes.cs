// Part of the in-memory stand-in for the console's core library: the layout of vSpaceConsoleCore.json.
using System.Collections.Generic;

// The fields are set by Json.NET when the file is read.
#pragma warning disable CS0649

namespace vSpaceConsoleCore
{
    /// <summary>What a manager and its devices would report (and the search ranges the manager keeps), as CoreWrapper reads it from vSpaceConsoleCore.json.</summary>
    internal class ManagerReport
    {
        public List<PremiumFeatureInformation> premium_features_ = new List<PremiumFeatureInformation>();
        public List<ServerReport> servers_ = new List<ServerReport>();
        public List<DeviceReport> devices_ = new List<DeviceReport>();
        public List<DeviceSearchRange> search_ranges_ = new List<DeviceSearchRange>();
    }

    /// <summary>A server with its sessions, printer drivers, performance profiles and starting parameter values (by ServerParameterId name; numbers or text).</summary>
    internal class ServerReport
    {
        public ServerInformation server_;
        public List<SessionData> sessions_ = new List<SessionData>();
        public List<string> printer_drivers_ = new List<string>();
        public List<PerformanceProfileReport> performance_profiles_ = new List<PerformanceProfileReport>();
        public Dictionary<ServerParameterId, object> parameters_ = new Dictionary<ServerParameterId, object>();
    }

    internal class PerformanceProfileReport
    {
        public PerformanceProfileInformation profile_;
        public List<PerformanceProfileSetting> settings_ = new List<PerformanceProfileSetting>();
    }

    /// <summary>A device with its configuration (configuration_ for ids below 500, configuration_rx_ for 500 and above) and the servers it discovers.</summary>
    internal class DeviceReport
    {
        public DeviceInformation device_;
        public DeviceConfiguration configuration_;
        public DeviceConfigurationRx configuration_rx_;
        public List<string> discovered_servers_ = new List<string>();
    }
}
