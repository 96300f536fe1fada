// Part of the in-memory stand-in for the console's core library: the wrapper the console calls as App.Core.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Serialization.Formatters.Binary;
using Newtonsoft.Json;

namespace vSpaceConsoleCore
{
    /// <summary>
    /// In-memory stand-in: it reaches no manager server and no device. What a manager and its
    /// devices would report (premium features; servers with their sessions, printer drivers,
    /// performance profiles and parameter values; devices with their configurations and the
    /// servers they discover) it reads once, when created, from ReportFile beside this assembly;
    /// without that file it knows no servers, sessions or devices. It keeps what the console
    /// gives it (manager address, search ranges, device groups with their members and settings,
    /// device profiles and configurations, server parameters) and hands it back, in memory only.
    /// Disconnecting or stopping a session changes the sessions reported; other commands meant
    /// for another machine succeed without doing anything. Output lists are cleared and then
    /// filled; devices are reported one by one to the registered devices callback. Record ids
    /// start after the highest performance profile id read (at 1 without the file).
    /// </summary>
    public class CoreWrapper
    {
        /// <summary>ServerParameterGet result for a parameter never set (0 = success).</summary>
        private const int ParameterNotSet = 2;

        /// <summary>The file (beside this assembly) holding what the manager and its devices report; ManagerReport is its layout.</summary>
        private const string ReportFile = "vSpaceConsoleCore.json";

        private string _managerAddress = "";
        private MngConSts _conStatus = MngConSts.MngOffline;
        private Action _refreshCallback;
        private Action<DeviceInformation> _devicesCallback;
        private uint _lastRecordId;

        private readonly List<ServerInformation> _servers = new List<ServerInformation>();
        private readonly SortedDictionary<uint, DeviceSearchRange> _searchRanges = new SortedDictionary<uint, DeviceSearchRange>();
        private readonly List<Tuple<uint, uint>> _activeRanges = new List<Tuple<uint, uint>>();
        private readonly SortedDictionary<uint, string> _deviceGroups = new SortedDictionary<uint, string>();
        private readonly Dictionary<uint, string> _groupSettings = new Dictionary<uint, string>();
        private readonly Dictionary<uint, HashSet<ulong>> _groupMembers = new Dictionary<uint, HashSet<ulong>>();
        private readonly List<DeviceInformation> _devices = new List<DeviceInformation>();
        private readonly Dictionary<ulong, object> _deviceConfigurations = new Dictionary<ulong, object>();
        private readonly SortedDictionary<uint, object> _profiles = new SortedDictionary<uint, object>();
        private readonly Dictionary<Tuple<string, ServerParameterId, int>, object> _serverParameters = new Dictionary<Tuple<string, ServerParameterId, int>, object>();
        private readonly List<Tuple<string, PerformanceProfileInformation>> _performanceProfiles = new List<Tuple<string, PerformanceProfileInformation>>();
        private readonly Dictionary<Tuple<string, string>, string> _printerMappings = new Dictionary<Tuple<string, string>, string>();
        private readonly List<PremiumFeatureInformation> _premiumFeatures = new List<PremiumFeatureInformation>();
        private readonly Dictionary<string, List<SessionData>> _sessions = new Dictionary<string, List<SessionData>>();
        private readonly Dictionary<string, List<string>> _printerDrivers = new Dictionary<string, List<string>>();
        private readonly Dictionary<Tuple<string, uint>, List<PerformanceProfileSetting>> _performanceProfileSettings = new Dictionary<Tuple<string, uint>, List<PerformanceProfileSetting>>();
        private readonly Dictionary<string, Dictionary<ServerParameterId, object>> _reportedParameters = new Dictionary<string, Dictionary<ServerParameterId, object>>();
        private readonly Dictionary<ulong, List<string>> _discoveredServers = new Dictionary<ulong, List<string>>();

        /// <summary>Reads ReportFile if it is there: its servers, sessions, profiles and parameters, devices and their configurations, and search ranges become what this stand-in reports.</summary>
        public CoreWrapper()
        {
            string path = Path.Combine(Path.GetDirectoryName(typeof(CoreWrapper).Assembly.Location), ReportFile);
            if (!File.Exists(path)) return;
            var report = JsonConvert.DeserializeObject<ManagerReport>(File.ReadAllText(path), new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace, DateParseHandling = DateParseHandling.None });
            _premiumFeatures.AddRange(report.premium_features_);
            foreach (var server in report.servers_)
            {
                string id = server.server_.id_;
                _servers.Add(server.server_);
                _sessions[id] = server.sessions_;
                _printerDrivers[id] = server.printer_drivers_;
                foreach (var profile in server.performance_profiles_)
                {
                    _performanceProfiles.Add(Tuple.Create(id, profile.profile_));
                    _performanceProfileSettings[Tuple.Create(id, profile.profile_.id_)] = profile.settings_;
                    _lastRecordId = Math.Max(_lastRecordId, profile.profile_.id_);
                }
                _reportedParameters[id] = server.parameters_;
                SetReportedParameters(id);
            }
            foreach (var device in report.devices_)
            {
                _devices.Add(device.device_);
                _deviceConfigurations[device.device_.serial_number_] = (object)device.configuration_ ?? device.configuration_rx_;
                _discoveredServers[device.device_.serial_number_] = device.discovered_servers_;
            }
            foreach (var range in report.search_ranges_) DeviceSearchRangeAdd(range);
        }

        #region Manager

        /// <summary>Stores the address, becomes connected (MCE_OK) and calls onConnect.</summary>
        public void ManagerConnect(string address, Action onConnect)
        {
            _managerAddress = address ?? "";
            _conStatus = MngConSts.MCE_OK;
            onConnect?.Invoke();
        }

        /// <summary>Back to MngOffline (the address is kept); the refresh callback is told.</summary>
        public void ManagerDisconnect()
        {
            _conStatus = MngConSts.MngOffline;
            _refreshCallback?.Invoke();
        }

        public MngConSts ManagerConStatus() { return _conStatus; }

        /// <summary>No licence is known to the stand-in, so it reports an unlicensed manager.</summary>
        public MngRegSts ManagerRegStatus() { return MngRegSts.MRE_UNLIC; }

        public string ManagerAddress() { return _managerAddress; }

        /// <summary>The stand-in knows no computer name for the manager, so it gives its address.</summary>
        public string ManagerName() { return _managerAddress; }

        public bool ManagerIsLocal()
        {
            IPAddress address;
            return string.Equals(_managerAddress, "localhost", StringComparison.OrdinalIgnoreCase)
                || string.Equals(_managerAddress, Environment.MachineName, StringComparison.OrdinalIgnoreCase)
                || (IPAddress.TryParse(_managerAddress, out address) && IPAddress.IsLoopback(address));
        }

        /// <summary>Registers the method called when the manager's data changes; null unregisters.</summary>
        public void ManagerRefreshCallback(Action callback) { _refreshCallback = callback; }

        public void ManagerServers(List<ServerInformation> servers)
        {
            servers.Clear();
            servers.AddRange(_servers);
        }

        /// <summary>Gives the premium features read from ReportFile; flag has no effect here.</summary>
        public void ManagerPremiumFeatures(List<PremiumFeatureInformation> features, bool flag)
        {
            features.Clear();
            features.AddRange(_premiumFeatures);
        }

        #endregion

        #region Servers and sessions

        /// <summary>Copies the server with this id into info; false if there is none.</summary>
        public bool ServerInfo(string serverId, ServerInformation info)
        {
            var server = _servers.FirstOrDefault(s => s.id_ == serverId);
            if (server == null) return false;
            CopyFields(server, info);
            return true;
        }

        /// <summary>Returns 0 and the value last set, or ParameterNotSet leaving value as it is.</summary>
        public int ServerParameterGet(string serverId, ServerParameterId id, int index, ref int value) { return GetParameter(serverId, id, index, ref value); }

        public int ServerParameterGet(string serverId, ServerParameterId id, int index, ref string value) { return GetParameter(serverId, id, index, ref value); }

        public int ServerParameterSet(string serverId, ServerParameterId id, int index, int value) { return SetParameter(serverId, id, index, value); }

        public int ServerParameterSet(string serverId, ServerParameterId id, int index, string value) { return SetParameter(serverId, id, index, value); }

        /// <summary>Forgets the printer mappings and custom performance profiles kept for the server; its parameters go back to the values read from ReportFile.</summary>
        public int ServerSettingsRestoreDefaults(string serverId)
        {
            foreach (var key in _serverParameters.Keys.Where(k => k.Item1 == serverId).ToList()) _serverParameters.Remove(key);
            foreach (var key in _printerMappings.Keys.Where(k => k.Item1 == serverId).ToList()) _printerMappings.Remove(key);
            _performanceProfiles.RemoveAll(p => p.Item1 == serverId && !p.Item2.predefined_);
            SetReportedParameters(serverId);
            return 0;
        }

        public void ServerPerformanceProfiles(string serverId, List<PerformanceProfileInformation> profiles)
        {
            profiles.Clear();
            profiles.AddRange(_performanceProfiles.Where(p => p.Item1 == serverId).Select(p => p.Item2));
        }

        /// <summary>Adds a custom profile with a copy of the predefined profile's settings and returns its id.</summary>
        public uint ServerPerformanceProfileAdd(string serverId, string name, uint predefinedProfileId)
        {
            uint id = ++_lastRecordId;
            _performanceProfiles.Add(Tuple.Create(serverId, new PerformanceProfileInformation { id_ = id, name_ = name }));
            var settings = new List<PerformanceProfileSetting>();
            ServerPerformanceProfileSettings(serverId, predefinedProfileId, settings);
            _performanceProfileSettings[Tuple.Create(serverId, id)] = settings;
            return id;
        }

        /// <summary>Gives copies of the profile's settings (read from ReportFile, or copied by ServerPerformanceProfileAdd).</summary>
        public void ServerPerformanceProfileSettings(string serverId, uint profileId, List<PerformanceProfileSetting> settings)
        {
            settings.Clear();
            List<PerformanceProfileSetting> stored;
            if (_performanceProfileSettings.TryGetValue(Tuple.Create(serverId, profileId), out stored)) settings.AddRange(stored.Select(Copy));
        }

        public int ServerPerformanceProfileSettingSet(string serverId, uint profileId, uint settingId, int value)
        {
            List<PerformanceProfileSetting> stored;
            if (_performanceProfileSettings.TryGetValue(Tuple.Create(serverId, profileId), out stored))
                foreach (var setting in stored.Where(s => s.id_ == settingId)) setting.value_ = value;
            return 0;
        }

        /// <summary>Gives (printer name, driver name) for each mapping kept for the server.</summary>
        public void ServerPrinterMappings(string serverId, List<Tuple<string, string>> mappings)
        {
            mappings.Clear();
            mappings.AddRange(_printerMappings.Where(m => m.Key.Item1 == serverId).Select(m => Tuple.Create(m.Key.Item2, m.Value)));
        }

        public int ServerPrinterMappingSet(string serverId, string printerName, string driverName)
        {
            _printerMappings[Tuple.Create(serverId, printerName)] = driverName;
            return 0;
        }

        public int ServerPrinterMappingDelete(string serverId, string printerName)
        {
            _printerMappings.Remove(Tuple.Create(serverId, printerName));
            return 0;
        }

        /// <summary>Gives the printer drivers read from ReportFile for the server.</summary>
        public void ServerPrinterDrivers(string serverId, List<string> drivers)
        {
            drivers.Clear();
            List<string> stored;
            if (_printerDrivers.TryGetValue(serverId, out stored)) drivers.AddRange(stored);
        }

        /// <summary>Gives copies of the server's sessions; false for an unknown server.</summary>
        public bool ServerSessions(string serverId, List<SessionData> sessions)
        {
            sessions.Clear();
            List<SessionData> stored;
            if (_sessions.TryGetValue(serverId, out stored)) sessions.AddRange(stored.Select(Copy));
            return _servers.Any(s => s.id_ == serverId);
        }

        public void ServerSessionSendMessage(string serverId, uint stationId, string message) { }

        /// <summary>Returns 0 (passed) with no output text.</summary>
        public int ServerSessionRunCommand(string serverId, uint sessionId, string command, ref string output)
        {
            output = "";
            return 0;
        }

        /// <summary>The session is reported as not connected from now on.</summary>
        public void ServerSessionDisconnect(string serverId, uint sessionId)
        {
            List<SessionData> stored;
            if (_sessions.TryGetValue(serverId, out stored))
                foreach (var session in stored.Where(s => s.session_id_ == sessionId)) session.connected_ = false;
        }

        /// <summary>The session is no longer reported.</summary>
        public void ServerSessionStop(string serverId, uint sessionId)
        {
            List<SessionData> stored;
            if (_sessions.TryGetValue(serverId, out stored)) stored.RemoveAll(s => s.session_id_ == sessionId);
        }

        private int GetParameter<T>(string serverId, ServerParameterId id, int index, ref T value)
        {
            object stored;
            if (!_serverParameters.TryGetValue(Tuple.Create(serverId, id, index), out stored) || !(stored is T)) return ParameterNotSet;
            value = (T)stored;
            return 0;
        }

        private int SetParameter(string serverId, ServerParameterId id, int index, object value)
        {
            _serverParameters[Tuple.Create(serverId, id, index)] = value;
            return 0;
        }

        /// <summary>Sets the server's parameters (index 0) to the values read from ReportFile; JSON numbers are read as long, kept as int.</summary>
        private void SetReportedParameters(string serverId)
        {
            Dictionary<ServerParameterId, object> reported;
            if (!_reportedParameters.TryGetValue(serverId, out reported)) return;
            foreach (var parameter in reported)
                SetParameter(serverId, parameter.Key, 0, parameter.Value is long ? (int)(long)parameter.Value : parameter.Value);
        }

        #endregion

        #region Device groups

        public void DeviceGroups(List<Tuple<uint, string>> groups)
        {
            groups.Clear();
            groups.AddRange(_deviceGroups.Select(g => Tuple.Create(g.Key, g.Value)));
        }

        /// <summary>Returns the new group's record id.</summary>
        public uint DeviceGroupAdd(string name)
        {
            uint id = ++_lastRecordId;
            _deviceGroups[id] = name;
            _groupMembers[id] = new HashSet<ulong>();
            return id;
        }

        /// <summary>False if the group does not exist or another group has that name.</summary>
        public bool DeviceGroupRename(uint groupId, string newName)
        {
            if (!_deviceGroups.ContainsKey(groupId) || _deviceGroups.Any(g => g.Key != groupId && g.Value == newName)) return false;
            _deviceGroups[groupId] = newName;
            return true;
        }

        public void DeviceGroupDelete(uint groupId)
        {
            _deviceGroups.Remove(groupId);
            _groupSettings.Remove(groupId);
            _groupMembers.Remove(groupId);
        }

        public void DeviceGroupDeviceAdd(uint groupId, ulong serialNo)
        {
            HashSet<ulong> members;
            if (_groupMembers.TryGetValue(groupId, out members)) members.Add(serialNo);
        }

        public void DeviceGroupDeviceRemove(uint groupId, ulong serialNo)
        {
            HashSet<ulong> members;
            if (_groupMembers.TryGetValue(groupId, out members)) members.Remove(serialNo);
        }

        /// <summary>Gives the settings string last set for the group; otherwise leaves settingsJson as it is.</summary>
        public void DeviceGroupGetSettings(uint groupId, ref string settingsJson)
        {
            string stored;
            if (_groupSettings.TryGetValue(groupId, out stored)) settingsJson = stored;
        }

        public void DeviceGroupSetSettings(uint groupId, string settingsJson)
        {
            _groupSettings[groupId] = settingsJson;
        }

        #endregion

        #region Device search ranges

        /// <summary>Gives copies of the stored ranges with their record ids; flag has no effect here.</summary>
        public void DeviceSearchRanges(List<Tuple<uint, DeviceSearchRange>> ranges, bool flag)
        {
            ranges.Clear();
            ranges.AddRange(_searchRanges.Select(r => Tuple.Create(r.Key, Clone(r.Value))));
        }

        /// <summary>Stores the range and returns its record id.</summary>
        public uint DeviceSearchRangeAdd(DeviceSearchRange range)
        {
            uint id = ++_lastRecordId;
            _searchRanges[id] = Clone(range);
            return id;
        }

        /// <summary>Adds an active range (used to test for overlap); false if it overlaps one already active.</summary>
        public bool DeviceSearchRangeAdd(uint startAddress, uint stopAddress)
        {
            uint start = HostOrder(startAddress), stop = HostOrder(stopAddress);
            if (_activeRanges.Any(r => start <= r.Item2 && r.Item1 <= stop)) return false;
            _activeRanges.Add(Tuple.Create(start, stop));
            return true;
        }

        public void DeviceSearchRangesCleanActive()
        {
            _activeRanges.Clear();
        }

        public bool DeviceSearchRangeUpdate(uint recordId, DeviceSearchRange range)
        {
            if (!_searchRanges.ContainsKey(recordId)) return false;
            _searchRanges[recordId] = Clone(range);
            return true;
        }

        public void DeviceSearchRangeDelete(uint recordId)
        {
            _searchRanges.Remove(recordId);
        }

        #endregion

        #region Devices

        /// <summary>Registers the method each reported device is passed to; null unregisters.</summary>
        public void DevicesCallback(Action<DeviceInformation> callback) { _devicesCallback = callback; }

        public void DevicesAll() { Report(_devices); }

        /// <summary>Reports the devices outside every search range.</summary>
        public void DevicesLan()
        {
            Report(_devices.Where(d => !_searchRanges.Values.Any(r => InRange(d.ip_address_, r))));
        }

        /// <summary>Reports the devices of the search range with this record id.</summary>
        public void DevicesNetwork(uint rangeId)
        {
            DeviceSearchRange range;
            if (_searchRanges.TryGetValue(rangeId, out range)) Report(_devices.Where(d => InRange(d.ip_address_, range)));
        }

        public void DevicesGroup(uint groupId)
        {
            HashSet<ulong> members;
            if (_groupMembers.TryGetValue(groupId, out members)) Report(_devices.Where(d => members.Contains(d.serial_number_)));
        }

        /// <summary>Would search the LAN and every range for devices; none can be reached here.</summary>
        public void DevicesSearch() { }

        /// <summary>Would search one range for devices; none can be reached here.</summary>
        public void DevicesSearchNetwork(uint rangeId) { }

        /// <summary>A device with a nonzero state_ counts as online.</summary>
        public void DevicesCounters(ref int online, ref int offline)
        {
            online = _devices.Count(d => d.state_ != 0);
            offline = _devices.Count - online;
        }

        /// <summary>Forgets the device, its stored configuration and its group memberships.</summary>
        public void DeviceDelete(ulong serialNo)
        {
            _devices.RemoveAll(d => d.serial_number_ == serialNo);
            _deviceConfigurations.Remove(serialNo);
            foreach (var members in _groupMembers.Values) members.Remove(serialNo);
        }

        public void DeviceProbe(uint ipAddress) { }

        public OperationResult DeviceReboot(ulong serialNo) { return OperationResult.NONE; }

        public OperationResult DeviceFirmwareUpdate(ulong serialNo, string url, string user, string password) { return OperationResult.NONE; }

        /// <summary>Gives a copy of the configuration last set for the device (or read from ReportFile); DEVICE_IS_NOT_FOUND if none of that kind.</summary>
        public OperationResult DeviceConfigurationGet(ulong serialNo, DeviceConfiguration cfg) { return ReadConfiguration(serialNo, cfg); }

        public OperationResult DeviceConfigurationGet(ulong serialNo, DeviceConfigurationRx cfg) { return ReadConfiguration(serialNo, cfg); }

        /// <summary>Keeps the configuration for DeviceConfigurationGet; the device itself is not reached.</summary>
        public OperationResult DeviceConfigurationSet(ulong serialNo, DeviceConfiguration cfg)
        {
            _deviceConfigurations[serialNo] = Clone(cfg);
            return OperationResult.SUCCESS;
        }

        public OperationResult DeviceConfigurationSet(ulong serialNo, DeviceConfigurationRx cfg)
        {
            _deviceConfigurations[serialNo] = Clone(cfg);
            return OperationResult.SUCCESS;
        }

        public OperationResult DeviceDiscoveredServerListRefresh(ulong serialNo) { return OperationResult.SUCCESS; }

        /// <summary>Gives the servers read from ReportFile as discovered by the device.</summary>
        public OperationResult DeviceDiscoveredServerList(ulong serialNo, List<string> output)
        {
            output.Clear();
            List<string> stored;
            if (_discoveredServers.TryGetValue(serialNo, out stored)) output.AddRange(stored);
            return OperationResult.SUCCESS;
        }

        public OperationResult DeviceShutdown(ulong serialNo) { return OperationResult.NONE; }

        public OperationResult DeviceFirmwareUpdateLatest(ulong serialNo) { return OperationResult.NONE; }

        private OperationResult ReadConfiguration<T>(ulong serialNo, T cfg)
        {
            return ReadStored(_deviceConfigurations, serialNo, cfg) ? OperationResult.SUCCESS : OperationResult.OPERATION_RESULT_DEVICE_IS_NOT_FOUND;
        }

        /// <summary>Passes a copy of each device to the devices callback.</summary>
        private void Report(IEnumerable<DeviceInformation> devices)
        {
            foreach (var device in devices.ToList())
            {
                var copy = new DeviceInformation();
                CopyFields(device, copy);
                _devicesCallback?.Invoke(copy);
            }
        }

        private static bool InRange(uint address, DeviceSearchRange range)
        {
            uint a = HostOrder(address);
            return HostOrder(range.start_address_) <= a && a <= HostOrder(range.stop_address_);
        }

        #endregion

        #region Device profiles

        /// <summary>Gives (record id, device id, profile name) for every stored profile.</summary>
        public void DeviceProfiles(List<Tuple<uint, uint, string>> profiles)
        {
            profiles.Clear();
            foreach (var p in _profiles)
            {
                var rx = p.Value as DeviceConfigurationRx;
                var cfg = p.Value as DeviceConfiguration;
                profiles.Add(rx != null ? Tuple.Create(p.Key, rx.rxdevice_id_, rx.name_) : Tuple.Create(p.Key, cfg.device_id_, cfg.name_));
            }
        }

        public uint DeviceProfileAdd(DeviceConfiguration cfg) { return AddProfile(cfg); }

        public uint DeviceProfileAdd(DeviceConfigurationRx cfg) { return AddProfile(cfg); }

        public bool DeviceProfileRead(uint recordId, DeviceConfiguration cfg) { return ReadStored(_profiles, recordId, cfg); }

        public bool DeviceProfileRead(uint recordId, DeviceConfigurationRx cfg) { return ReadStored(_profiles, recordId, cfg); }

        public bool DeviceProfileUpdate(uint recordId, DeviceConfiguration cfg) { return UpdateProfile(recordId, cfg); }

        public bool DeviceProfileUpdate(uint recordId, DeviceConfigurationRx cfg) { return UpdateProfile(recordId, cfg); }

        public bool DeviceProfileDelete(uint recordId) { return _profiles.Remove(recordId); }

        private uint AddProfile<T>(T cfg)
        {
            uint id = ++_lastRecordId;
            _profiles[id] = Clone(cfg);
            return id;
        }

        private bool UpdateProfile<T>(uint recordId, T cfg)
        {
            object stored;
            if (!_profiles.TryGetValue(recordId, out stored) || !(stored is T)) return false;
            _profiles[recordId] = Clone(cfg);
            return true;
        }

        #endregion

        #region Helpers

        /// <summary>Deep copy, so the console and the store never share lists or objects.</summary>
        private static T Clone<T>(T value)
        {
            var formatter = new BinaryFormatter();
            using (var stream = new MemoryStream())
            {
                formatter.Serialize(stream, value);
                stream.Position = 0;
                return (T)formatter.Deserialize(stream);
            }
        }

        /// <summary>Fills cfg with a copy of the stored value; false if none of that kind exists.</summary>
        private static bool ReadStored<TKey, T>(IDictionary<TKey, object> store, TKey key, T cfg)
        {
            object stored;
            if (!store.TryGetValue(key, out stored) || !(stored is T)) return false;
            CopyFields(Clone((T)stored), cfg);
            return true;
        }

        private static void CopyFields<T>(T from, T to)
        {
            foreach (var field in typeof(T).GetFields())
                field.SetValue(to, field.GetValue(from));
        }

        /// <summary>A new object with the same field values (lists are shared).</summary>
        private static T Copy<T>(T from) where T : new()
        {
            var to = new T();
            CopyFields(from, to);
            return to;
        }

        /// <summary>Addresses hold the first octet in the lowest byte; this gives a comparable number.</summary>
        private static uint HostOrder(uint address)
        {
            return (uint)IPAddress.NetworkToHostOrder((int)address);
        }

        #endregion
    }
}
