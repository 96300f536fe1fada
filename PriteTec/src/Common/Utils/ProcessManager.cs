using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Threading;

namespace PriteTec.Common.Utils
{
    /// <summary>
    /// Per-process owner, CPU usage and performance counter instance name, on Windows and on Unix
    /// (through /proc) alike.
    /// </summary>
    public static class ProcessManager
    {
        private const uint TOKEN_QUERY = 0x0008;

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool OpenProcessToken(IntPtr processHandle, uint desiredAccess, out IntPtr tokenHandle);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CloseHandle(IntPtr handle);

        /// <summary>
        /// True when the process runs under the account ("DOMAIN\user" or "user"); false when it
        /// belongs to another account or cannot be read.
        /// </summary>
        public static bool IsProcessByAccount(string account, int processId)
        {
            try
            {
                string owner = GetProcessOwner(processId);
                if (string.IsNullOrEmpty(owner) || string.IsNullOrEmpty(account))
                {
                    return false;
                }
                return string.Equals(owner, account, StringComparison.OrdinalIgnoreCase)
                    || account.EndsWith("\\" + owner, StringComparison.OrdinalIgnoreCase)
                    || owner.EndsWith("\\" + account, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// CPU percent of the whole machine that the process used over a short sample.
        /// </summary>
        public static double GetProcessUsage(int processId)
        {
            using (var process = Process.GetProcessById(processId))
            {
                TimeSpan startCpu = process.TotalProcessorTime;
                var watch = Stopwatch.StartNew();
                Thread.Sleep(500);
                process.Refresh();
                TimeSpan cpu = process.TotalProcessorTime - startCpu;
                return cpu.TotalMilliseconds * 100.0 / (watch.Elapsed.TotalMilliseconds * Environment.ProcessorCount);
            }
        }

        /// <summary>
        /// The "Process" category instance whose "ID Process" is the id (such as "chrome#2"); the
        /// id itself where the category has no such counter, as under Mono.
        /// </summary>
        public static string GetInstanceName(int processId)
        {
            try
            {
                string processName = Process.GetProcessById(processId).ProcessName;
                var category = new PerformanceCounterCategory("Process");
                foreach (string instance in category.GetInstanceNames().Where(n => n.StartsWith(processName)))
                {
                    using (var counter = new PerformanceCounter("Process", "ID Process", instance, true))
                    {
                        if ((int)counter.RawValue == processId)
                        {
                            return instance;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return processId.ToString();
        }

        private static string GetProcessOwner(int processId)
        {
            if (Environment.OSVersion.Platform == PlatformID.Unix)
            {
                string uidLine = File.ReadAllLines("/proc/" + processId + "/status").First(l => l.StartsWith("Uid:"));
                string uid = uidLine.Split(new[] { '\t', ' ' }, StringSplitOptions.RemoveEmptyEntries)[1];
                string user = File.ReadAllLines("/etc/passwd").Select(l => l.Split(':'))
                    .Where(f => f.Length > 2 && f[2] == uid).Select(f => f[0]).FirstOrDefault();
                return user ?? uid;
            }
            using (var process = Process.GetProcessById(processId))
            {
                IntPtr token;
                if (!OpenProcessToken(process.Handle, TOKEN_QUERY, out token))
                {
                    return null;
                }
                try
                {
                    using (var identity = new WindowsIdentity(token))
                    {
                        return identity.Name;
                    }
                }
                finally
                {
                    CloseHandle(token);
                }
            }
        }
    }
}
