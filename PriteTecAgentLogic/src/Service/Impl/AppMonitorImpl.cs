/*
 * Collects per-application resource use for one terminal session. GetAppInfos walks the session's
 * processes, skips any whose underlying process cannot be read, and builds an AppInfo for each
 * through GetAppInfo. Entries with the same app name, version and process name are merged by
 * summing CPU, memory, threads and IO. GetAppInfo returns null for processes that ProcessManager
 * does not tie to the session's user account, and throws PriteTecException when reading the
 * details fails. Exceptions from GetAppInfo are not caught here, since the try in GetAppInfos
 * covers only the process name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cassia;
using NLog;
using PriteTec.Agent.Logic.Model;
using PriteTec.Common;
using PriteTec.Common.Utils;

namespace PriteTec.Agent.Logic.Service.Impl
{
    /// <summary>
    /// Process 모니터 구현
    /// </summary>
    public class AppMonitorImpl : AbsService
    {
        /// <summary>
        /// Logger
        /// </summary>
        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Process 정보 찾기
        /// </summary>
        public List<AppInfo> GetAppInfos(ITerminalServicesSession session)
        {
            var infoDict = new Dictionary<string, AppInfo>();
            foreach (ITerminalServicesProcess process in session.GetProcesses())
            {
                // The message is used only to label the error log when the process cannot be read.
                string message = " SID : " + process.SessionId + ", " + process.ProcessId + ", "
                + process.ProcessName;

                var processName = string.Empty;
                try
                {
                    // Reading UnderlyingProcess can throw, for example when the process has
                    // exited. Such processes are logged and skipped.
                    processName = process.UnderlyingProcess.ProcessName;
                }
                catch (Exception e)
                {
                    NcLogger.Error(logger, message + " : " + e.StackTrace);
                    continue;
                }

                if (!string.IsNullOrEmpty(processName))
                {
                    var info = GetAppInfo(session, process);
                    if (info != null)
                    {
                        // Example of a merge: two processes with equal name, version and process
                        // name and CPU 1.5 and 2.25 give one entry with 3.75. ProcessId and
                        // company stay those of the first one seen.
                        var key = info.AppName + info.AppVersion + info.ProcessName;
                        if (infoDict.ContainsKey(key))
                        {
                            var item = infoDict[key];
                            item.CpuUsage += info.CpuUsage;
                            item.UsingMemoryBytes += info.UsingMemoryBytes;
                            item.ThreadCount += info.ThreadCount;
                            item.IoReadBytes += info.IoReadBytes;
                            item.IoWriteBytes += info.IoWriteBytes;
                            item.IoTotalBytes += info.IoTotalBytes;
                        }
                        else
                        {
                            infoDict[key] = info;
                        }
                    }
                }
            }
            return infoDict.Values.ToList();
        }

        /// <summary>
        /// 애플리케이션 정보를 구한다.
        /// </summary>
        /// <param name="tSession"> session </param>
        /// <param name="tProcess"> process </param>
        /// <returns></returns>
        public AppInfo GetAppInfo(ITerminalServicesSession tSession, ITerminalServicesProcess tProcess)
        {
            // 사용자 진짠지 확인하고 Skip
            String account = tSession.UserAccount.Value;
            var id = tProcess.ProcessId;
            // Processes not matched to the session's account return null, which GetAppInfos leaves
            // out.
            if (!ProcessManager.IsProcessByAccount(account, id))
            {
                return null;
            }
            AppInfo ret = new AppInfo();
            // This lookup sits outside both try blocks, so a process that exited meanwhile makes
            // it throw to the caller. The process is disposed when the method returns.
            using var process = System.Diagnostics.Process.GetProcessById(id);
            System.Diagnostics.ProcessModule processModule = null;
            try
            {
                processModule = process.MainModule;
            }
            catch (Exception e)
            {
                NcLogger.Error(logger, e.StackTrace);
                // Reading MainModule can be denied; the module then stays null and the app is
                // named after its process below.
            }
            try
            {
                // cpu
                ret.CpuUsage = Math.Round((decimal)ProcessManager.GetProcessUsage(id), 2);
                // memory
                ret.UsingMemoryBytes = process.PrivateMemorySize64;
                // app name
                ret.AppName = process.ProcessName;
                // app company
                ret.AppCompanyName = "";
                ret.AppVersion = "";
                // Without a readable module file name, the app keeps the process name and empty
                // company and version strings.
                if (processModule != null && !string.IsNullOrEmpty(processModule.FileName))
                {
                    var versionInfo = FileVersionInfo.GetAppNameAndVersion(processModule.FileName);
                    ret.AppName = versionInfo.Item1;
                    ret.AppCompanyName = versionInfo.Item2;
                    ret.AppVersion = versionInfo.Item3;
                }
                // process id
                ret.ProcessId = id;
                // process name
                ret.ProcessName = process.ProcessName;
                // thread cound
                ret.ThreadCount = process.Threads.Count;
                //  IO Total byte
                String instanceName = ProcessManager.GetInstanceName(id);
                using System.Diagnostics.PerformanceCounter readCounter
                            = new System.Diagnostics.PerformanceCounter("Process", "IO Read Bytes/sec", instanceName);
                using var writeCounter = new System.Diagnostics.PerformanceCounter("Process", "IO Write Bytes/sec", instanceName);
                using var totalCounter = new System.Diagnostics.PerformanceCounter("Process", "IO Data Bytes/sec", instanceName);

                // The one-second sleep sits between PeformNext and the NextValue reads. The
                // Bytes/sec counters are rate counters computed from two samples. Each included
                // process adds about a second, so 30 of them take at least 30 seconds.
                PerformanceCounterHelper.PeformNext(readCounter, writeCounter, totalCounter);
                System.Threading.Thread.Sleep(1000);
                // The float rate is truncated to a whole number of bytes per second.
                ret.IoReadBytes
                        = (long)readCounter.NextValue();

                ret.IoWriteBytes
                        = (long)writeCounter.NextValue();

                ret.IoTotalBytes
                        = (long)totalCounter.NextValue();
                return ret;
            }
            catch (Exception e)
            {
                NcLogger.Error(logger, "Get App Info error : " + e.StackTrace);
            }
            // Reached only when the block above throws; callers get PriteTecException, not null.
            throw new PriteTecException("Can not get app info");
        }
    }
}
