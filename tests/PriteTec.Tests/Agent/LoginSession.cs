using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace PriteTec.Tests.Agent
{
    /// <summary>
    /// Login sessions of the test's own: `sleep` on a new pseudo-terminal (through `script`) and
    /// utmp entries for that terminal and two others, so `who` lists them. Needs root (utmp); the old utmp comes back
    /// on Dispose.
    /// </summary>
    public sealed class LoginSession : IDisposable
    {
        private const string Utmp = "/run/utmp";
        private readonly byte[] savedUtmp = File.Exists(Utmp) ? File.ReadAllBytes(Utmp) : null;
        private readonly Process script;

        public int SleepPid { get; }
        public string Terminal { get; }

        public LoginSession()
        {
            string duration = "300." + new Random().Next(100000, 999999);
            script = Process.Start(new ProcessStartInfo("script", "-qfc \"sleep " + duration + "\" /dev/null")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            });
            for (int i = 0; i < 50 && SleepPid == 0; i++)
            {
                Thread.Sleep(100);
                SleepPid = Directory.GetDirectories("/proc").Select(Path.GetFileName)
                    .Where(p => p.All(char.IsDigit)).Select(int.Parse)
                    .FirstOrDefault(p => Read("/proc/" + p + "/cmdline") == "sleep\0" + duration + "\0");
            }
            var readlink = Process.Start(new ProcessStartInfo("readlink", "/proc/" + SleepPid + "/fd/0") { UseShellExecute = false, RedirectStandardOutput = true });
            Terminal = readlink.StandardOutput.ReadToEnd().Trim().Substring("/dev/".Length);
            readlink.WaitForExit();

            // A console login of 29 February 2024 (pts/252), whose login time `who` shows without
            // its year, so outside leap years it reads as missing; the test's terminal from a client
            // address, a client known by name only (pts/250) and a console login (pts/251), written as
            // glibc's utmp records: 384 bytes on x86_64 (32-bit ut_session at 336, ut_tv at 340), 400 on
            // 64-bit Arm (64-bit ut_session at 336, ut_tv at 344).
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            var logins = new[] { Tuple.Create("pts/252", "", 1709208000L), Tuple.Create(Terminal, "127.0.0.2", now), Tuple.Create("pts/250", "thinclient", now), Tuple.Create("pts/251", "", now) };
            bool arm64 = RuntimeInformation.ProcessArchitecture == Architecture.Arm64;
            using (var writer = new BinaryWriter(File.Create(Utmp)))
            {
                foreach (var login in logins)
                {
                    var record = new byte[arm64 ? 400 : 384];
                    BitConverter.GetBytes((short)7).CopyTo(record, 0);
                    BitConverter.GetBytes(SleepPid).CopyTo(record, 4);
                    Encoding.ASCII.GetBytes(login.Item1).CopyTo(record, 8);
                    Encoding.ASCII.GetBytes(login.Item1.Substring(login.Item1.Length - 4)).CopyTo(record, 40);
                    Encoding.ASCII.GetBytes("root").CopyTo(record, 44);
                    Encoding.ASCII.GetBytes(login.Item2).CopyTo(record, 76);
                    (arm64 ? BitConverter.GetBytes(login.Item3) : BitConverter.GetBytes((int)login.Item3)).CopyTo(record, arm64 ? 344 : 340);
                    writer.Write(record);
                }
            }
        }

        public bool SleepRuns
        {
            get { return Read("/proc/" + SleepPid + "/stat").Contains(") S "); }
        }

        public void Dispose()
        {
            if (savedUtmp != null)
            {
                File.WriteAllBytes(Utmp, savedUtmp);
            }
            else
            {
                File.Delete(Utmp);
            }
            try
            {
                script.Kill();
                Process.GetProcessById(SleepPid).Kill();
            }
            catch (Exception)
            {
            }
        }

        private static string Read(string path)
        {
            try
            {
                return File.ReadAllText(path);
            }
            catch (Exception)
            {
                return "";
            }
        }
    }
}
