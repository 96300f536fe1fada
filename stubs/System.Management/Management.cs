// Stand-in for System.Management's WMI queries (only Win32_OperatingSystem memory, from /proc/meminfo) so the agent runs on Linux/Mono.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

namespace System.Management
{
    public class ManagementException : SystemException
    {
        public ManagementException(string message) : base(message) { }
    }

    public class ObjectQuery
    {
        public ObjectQuery(string query) { QueryString = query; }
        public string QueryString { get; }
    }

    public class ManagementObjectSearcher : IDisposable
    {
        readonly ObjectQuery query;

        public ManagementObjectSearcher(string queryString) : this(new ObjectQuery(queryString)) { }
        public ManagementObjectSearcher(ObjectQuery query) { this.query = query; }

        /// <summary>As in WMI, a bad query or unknown class only fails when the result is enumerated.</summary>
        public ManagementObjectCollection Get() => new ManagementObjectCollection(query.QueryString);

        public void Dispose() { }
    }

    public class ManagementObjectCollection : IEnumerable, IDisposable
    {
        readonly string queryString;

        internal ManagementObjectCollection(string queryString) { this.queryString = queryString; }

        public IEnumerator GetEnumerator() => Wmi.Run(queryString).GetEnumerator();

        public void Dispose() { }
    }

    public class ManagementBaseObject : IDisposable
    {
        readonly IDictionary<string, object> properties;

        internal ManagementBaseObject(IDictionary<string, object> properties) { this.properties = properties; }

        /// <summary>Unknown property names throw ManagementException ("Not found"), as WMI does.</summary>
        public object this[string propertyName]
        {
            get
            {
                if (propertyName != null && properties.TryGetValue(propertyName, out var value)) return value;
                throw new ManagementException("Not found");
            }
        }

        public void Dispose() { }
    }

    public class ManagementObject : ManagementBaseObject
    {
        internal ManagementObject(IDictionary<string, object> properties) : base(properties) { }
    }

    internal static class Wmi
    {
        static readonly Regex SelectAll = new Regex(@"^\s*select\s+\*\s+from\s+(\w+)\s*$", RegexOptions.IgnoreCase);

        /// <summary>Answers "SELECT * FROM Win32_OperatingSystem"; any other class is "Invalid class", anything else "Invalid query".</summary>
        internal static List<ManagementObject> Run(string queryString)
        {
            var m = SelectAll.Match(queryString ?? "");
            if (!m.Success) throw new ManagementException("Invalid query ");
            if (!string.Equals(m.Groups[1].Value, "Win32_OperatingSystem", StringComparison.OrdinalIgnoreCase))
                throw new ManagementException("Invalid class ");
            return new List<ManagementObject> { OperatingSystem() };
        }

        /// <summary>
        /// Memory sizes in KB as UInt64, like WMI. FreePhysicalMemory is MemAvailable because WMI counts
        /// free + zeroed + standby (reclaimable cache) pages as free, i.e. "available" memory; MemFree only
        /// where the kernel has no MemAvailable. Virtual = physical + swap, the closest Linux analogue.
        /// </summary>
        static ManagementObject OperatingSystem()
        {
            var kb = new Dictionary<string, ulong>();
            foreach (var line in File.ReadAllLines("/proc/meminfo"))
            {
                var f = line.Split(new[] { ':', ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (f.Length >= 2 && ulong.TryParse(f[1], NumberStyles.None, CultureInfo.InvariantCulture, out var v))
                    kb[f[0]] = v;
            }
            ulong Get(string key) => kb.TryGetValue(key, out var v) ? v : 0UL;

            ulong total = Get("MemTotal");
            ulong free = kb.ContainsKey("MemAvailable") ? Get("MemAvailable") : Get("MemFree");
            return new ManagementObject(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
            {
                ["TotalVisibleMemorySize"] = total,
                ["FreePhysicalMemory"] = free,
                ["TotalVirtualMemorySize"] = total + Get("SwapTotal"),
                ["FreeVirtualMemory"] = free + Get("SwapFree"),
            });
        }
    }
}
