// Stand-in for System.Management's WMI queries (only Win32_OperatingSystem memory, from /proc/meminfo, and
// Win32_PerfFormattedData_PerfOS_Processor, from /proc/stat) so the agent runs on Linux/Mono.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;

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

        /// <summary>Nothing to release: the answers are read from /proc.</summary>
        public void Dispose() { }
    }

    public class ManagementObjectCollection : IEnumerable, IDisposable
    {
        readonly string queryString;

        internal ManagementObjectCollection(string queryString) { this.queryString = queryString; }

        public IEnumerator GetEnumerator() => Wmi.Run(queryString).GetEnumerator();

        public void Dispose() { }
    }

    public class ManagementBaseObject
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
    }

    public class ManagementObject : ManagementBaseObject
    {
        internal ManagementObject(IDictionary<string, object> properties) : base(properties) { }
    }

    internal static class Wmi
    {
        static readonly Regex SelectAll = new Regex(@"^\s*select\s+\*\s+from\s+(\w+)\s*$", RegexOptions.IgnoreCase);

        /// <summary>How long the processor rows are measured over.</summary>
        const int ProcessorSampleMilliseconds = 1000;

        /// <summary>Answers "SELECT * FROM Win32_OperatingSystem" and "... Win32_PerfFormattedData_PerfOS_Processor"; any other class is "Invalid class", anything else "Invalid query".</summary>
        internal static List<ManagementObject> Run(string queryString)
        {
            var m = SelectAll.Match(queryString ?? "");
            if (!m.Success) throw new ManagementException("Invalid query ");
            switch (m.Groups[1].Value.ToLowerInvariant())
            {
                case "win32_operatingsystem": return new List<ManagementObject> { OperatingSystem() };
                case "win32_perfformatteddata_perfos_processor": return Processors();
                default: throw new ManagementException("Invalid class ");
            }
        }

        /// <summary>
        /// One row per logical processor (Name "0", "1", ...) and "_Total" last, as WMI lists them.
        /// PercentProcessorTime is the busy share in whole percent (UInt64, as WMI gives it) over
        /// ProcessorSampleMilliseconds: the jiffies in /proc/stat other than idle and iowait.
        /// </summary>
        static List<ManagementObject> Processors()
        {
            var before = ProcessorTimes();
            Thread.Sleep(ProcessorSampleMilliseconds);
            var rows = new List<ManagementObject>();
            foreach (var after in ProcessorTimes().Where(t => before.ContainsKey(t.Key)).OrderBy(t => t.Key == "_Total"))
            {
                ulong total = after.Value[0] - before[after.Key][0];
                ulong idle = after.Value[1] - before[after.Key][1];
                rows.Add(new ManagementObject(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
                {
                    ["Name"] = after.Key,
                    ["PercentProcessorTime"] = total == 0 ? 0UL : (ulong)Math.Round(100.0 * (total - idle) / total),
                }));
            }
            return rows;
        }

        /// <summary>By processor name ("_Total" for the "cpu" line): { all jiffies, idle + iowait jiffies }.</summary>
        static Dictionary<string, ulong[]> ProcessorTimes()
        {
            var times = new Dictionary<string, ulong[]>();
            foreach (var line in File.ReadAllLines("/proc/stat").Where(l => l.StartsWith("cpu")))
            {
                var f = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                var jiffies = f.Skip(1).Take(8).Select(v => ulong.Parse(v, CultureInfo.InvariantCulture)).ToArray();
                times[f[0] == "cpu" ? "_Total" : f[0].Substring(3)] = new[] { jiffies.Aggregate((a, b) => a + b), jiffies[3] + jiffies[4] };
            }
            return times;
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
