// Stand-in for the Cassia Windows terminal-services API (sessions are this machine's utmp logins as `who` lists them) so the agent runs on Linux/Mono.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net;
using System.Security.Principal;
using System.Text.RegularExpressions;

namespace Cassia
{
    /// <summary>Windows WTS connect states; numeric values as in WTS_CONNECTSTATE_CLASS. Only the used ones.</summary>
    public enum ConnectionState
    {
        Active = 0,
        Connected = 1,
        Disconnected = 4,
    }

    public interface ITerminalServer : IDisposable
    {
        void Open();
        IList<ITerminalServicesSession> GetSessions();
        ITerminalServicesSession GetSession(int sessionId);
    }

    public interface ITerminalServicesSession
    {
        int SessionId { get; }
        NTAccount UserAccount { get; }
        string ClientName { get; }
        IPAddress ClientIPAddress { get; }
        ConnectionState ConnectionState { get; }
        DateTime? LoginTime { get; }
        IList<ITerminalServicesProcess> GetProcesses();
        void Logoff();
    }

    public interface ITerminalServicesProcess
    {
        int SessionId { get; }
        int ProcessId { get; }
        string ProcessName { get; }
        Process UnderlyingProcess { get; }
    }

    public class TerminalServicesManager
    {
        public ITerminalServer GetLocalServer() => new LocalServer();
    }

    internal sealed class LocalServer : ITerminalServer
    {
        public void Open() { }

        public void Dispose() { }

        public IList<ITerminalServicesSession> GetSessions() => Who.ReadSessions();

        /// <summary>Unlike Cassia (which defers the error to the next call), an id with no utmp entry throws here.</summary>
        public ITerminalServicesSession GetSession(int sessionId)
        {
            foreach (var s in Who.ReadSessions())
                if (s.SessionId == sessionId) return s;
            throw new ArgumentException("No login session with id " + sessionId, nameof(sessionId));
        }
    }

    /// <summary>Parses `who` (LC_ALL=C): "NAME LINE TIME [(HOST)]", TIME as "Mon dd HH:MM" or "yyyy-mm-dd HH:MM".</summary>
    internal static class Who
    {
        static readonly Regex LineRx = new Regex(
            @"^(?<user>\S+)\s+(?<line>\S+)\s+(?<time>\d{4}-\d\d-\d\d\s+\d\d:\d\d|[A-Z][a-z]{2}\s+\d{1,2}\s+\d\d:\d\d)(?:\s+\((?<host>.*)\))?\s*$");

        internal static List<ITerminalServicesSession> ReadSessions()
        {
            var psi = new ProcessStartInfo("who")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            psi.EnvironmentVariables["LC_ALL"] = "C";
            string output;
            using (var p = Process.Start(psi))
            {
                output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
            }

            var sessions = new List<ITerminalServicesSession>();
            int index = 0;
            foreach (var raw in output.Split('\n'))
            {
                var m = LineRx.Match(raw);
                if (!m.Success) continue;
                index++;
                string host = m.Groups["host"].Success ? m.Groups["host"].Value : null;
                sessions.Add(new Session(m.Groups["user"].Value, m.Groups["line"].Value,
                    ParseTime(m.Groups["time"].Value), host, index));
            }
            return sessions;
        }

        static DateTime? ParseTime(string text)
        {
            text = Regex.Replace(text, @"\s+", " ");
            if (DateTime.TryParseExact(text, "yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture,
                    DateTimeStyles.AssumeLocal, out var iso))
                return iso;
            // The C-locale form has no year: take this year, or last year if that lands in the future.
            var now = DateTime.Now;
            if (DateTime.TryParseExact(now.Year + " " + text, "yyyy MMM d HH:mm", CultureInfo.InvariantCulture,
                    DateTimeStyles.AssumeLocal, out var t))
                return t > now.AddDays(1) ? t.AddYears(-1) : t;
            return null;
        }
    }

    internal sealed class Session : ITerminalServicesSession
    {
        readonly string user;
        readonly string line;

        internal Session(string user, string line, DateTime? loginTime, string host, int index)
        {
            this.user = user;
            this.line = line;
            LoginTime = loginTime;
            SessionId = IdFor(line, index);
            ConnectionState = ConnectionState.Active;
            // A remote host is (HOST); a local X display like (:0) counts as no client, as a Windows console has none.
            if (!string.IsNullOrEmpty(host))
            {
                if (IPAddress.TryParse(host, out var ip))
                {
                    ClientIPAddress = ip;
                    ClientName = host;
                }
                else if (!host.StartsWith(":", StringComparison.Ordinal))
                {
                    ClientName = host;
                }
            }
        }

        /// <summary>Stable per utmp line: ttyN -> N, pts/N -> 100+N, anything else -> 10000 + its position in `who`.</summary>
        static int IdFor(string line, int index)
        {
            var m = Regex.Match(line, @"^tty(\d+)$");
            if (m.Success) return int.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture);
            m = Regex.Match(line, @"^pts/(\d+)$");
            if (m.Success) return 100 + int.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture);
            return 10000 + index;
        }

        public int SessionId { get; }
        public NTAccount UserAccount => new NTAccount(user);
        public string ClientName { get; }
        public IPAddress ClientIPAddress { get; }
        public ConnectionState ConnectionState { get; }
        public DateTime? LoginTime { get; }

        /// <summary>
        /// A session's processes are those whose controlling terminal (tty_nr in /proc/PID/stat) is this
        /// session's line /dev/LINE; a line that is not a ttyN or pts/N device (e.g. ":0", "seat0") has none.
        /// </summary>
        public IList<ITerminalServicesProcess> GetProcesses()
        {
            var list = new List<ITerminalServicesProcess>();
            int? dev = TtyDevice(line);
            if (dev == null) return list;
            foreach (var stat in ProcStat.All())
                if (stat.TtyNr == dev.Value)
                    list.Add(new SessionProcess(SessionId, stat.Pid, stat.Comm));
            return list;
        }

        /// <summary>
        /// SIGKILLs this session's processes (the tty rule above), so only processes on this session's
        /// terminal are touched; the calling process and its ancestors are always spared.
        /// Processes that already exited are ignored; a refused kill is rethrown after trying the rest.
        /// </summary>
        public void Logoff()
        {
            var spared = new HashSet<int>();
            for (int pid = Process.GetCurrentProcess().Id; pid > 0 && spared.Add(pid);)
                pid = ProcStat.Read(pid)?.PPid ?? 0;

            Exception failure = null;
            foreach (var p in GetProcesses())
            {
                if (spared.Contains(p.ProcessId)) continue;
                try
                {
                    using (var proc = Process.GetProcessById(p.ProcessId))
                        proc.Kill();
                }
                catch (ArgumentException) { }            // already gone
                catch (InvalidOperationException) { }    // exited meanwhile
                catch (Win32Exception e) { failure = failure ?? e; }
            }
            if (failure != null) throw failure;
        }

        /// <summary>Linux tty_nr encoding (major in bits 8-15, minor in bits 0-7 and 20-31) of /dev/LINE.</summary>
        static int? TtyDevice(string line)
        {
            int major, minor;
            var m = Regex.Match(line, @"^tty(\d+)$");
            if (m.Success) { major = 4; minor = int.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture); }
            else
            {
                m = Regex.Match(line, @"^pts/(\d+)$");
                if (!m.Success) return null;
                int n = int.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture);
                major = 136 + n / 256;
                minor = n % 256;
            }
            return (minor & 0xff) | (major << 8) | ((minor & ~0xff) << 12);
        }
    }

    internal sealed class SessionProcess : ITerminalServicesProcess
    {
        internal SessionProcess(int sessionId, int pid, string name)
        {
            SessionId = sessionId;
            ProcessId = pid;
            ProcessName = name;
        }

        public int SessionId { get; }
        public int ProcessId { get; }
        public string ProcessName { get; }
        /// <summary>Throws ArgumentException once the process has exited, as Process.GetProcessById does.</summary>
        public Process UnderlyingProcess => Process.GetProcessById(ProcessId);
    }

    /// <summary>The few fields of /proc/PID/stat used here.</summary>
    internal sealed class ProcStat
    {
        internal int Pid, PPid, TtyNr;
        internal string Comm;

        internal static IEnumerable<ProcStat> All()
        {
            foreach (var dir in Directory.GetDirectories("/proc"))
            {
                if (!int.TryParse(Path.GetFileName(dir), NumberStyles.None, CultureInfo.InvariantCulture, out int pid)) continue;
                var s = Read(pid);
                if (s != null) yield return s;
            }
        }

        /// <summary>"pid (comm) state ppid pgrp session tty_nr ..."; comm may hold spaces and parentheses. Null if gone.</summary>
        internal static ProcStat Read(int pid)
        {
            string text;
            try { text = File.ReadAllText("/proc/" + pid + "/stat"); }
            catch (IOException) { return null; }
            catch (UnauthorizedAccessException) { return null; }
            int open = text.IndexOf('('), close = text.LastIndexOf(')');
            if (open < 0 || close < open) return null;
            var rest = text.Substring(close + 1).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (rest.Length < 5) return null;
            return new ProcStat
            {
                Pid = pid,
                Comm = text.Substring(open + 1, close - open - 1),
                PPid = int.Parse(rest[1], CultureInfo.InvariantCulture),
                TtyNr = int.Parse(rest[4], CultureInfo.InvariantCulture),
            };
        }
    }
}
