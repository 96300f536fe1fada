/*
 * Samples total CPU usage as a percentage rounded to two places. GetCpuUsageTotal first averages
 * per-core load from WMI. If that gives zero or fails, it falls back to a Processor performance
 * counter. If no counter can be created, it starts a background repair of the counter
 * registrations and returns 0.1. GetCpuUsage wraps the result in a CpuUsage model.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Threading;
using PriteTec.Agent.Logic.Model;
using PriteTec.Common;
using NLog;

namespace PriteTec.Agent.Logic.Service.Impl
{
    public class CpuMonitorImpl
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The counter repair started last, if any.
        /// </summary>
        private static Thread fixThread;

        public decimal GetCpuUsageTotal()
        {
            decimal total = GetTotalCpuUsageByManagement();
            // WMI gives zero both on failure and when every core is idle, so either case falls
            // through to the counter path.
            if (total > 0)
            {
                return Math.Round(total, 2);
            }
          
            PerformanceCounter counter = GetCpuUsageCounter();
            if (counter == null)
            {
                // The counter repair runs on its own thread so this sample returns at once instead
                // of waiting for the repair process; a repair still running is not started again.
                if (fixThread == null || !fixThread.IsAlive)
                {
                    fixThread = new Thread(new ThreadStart(FixPerformanceCounterIssue));
                    fixThread.Start();
                }


                // A nonzero 0.1 is returned while counters are unavailable, the same value used
                // below when the counter reads zero twice.
                return 0.1M;
            }

            try
            {
                // The helper call comes before the read that counts, as the first sample of a rate
                // counter is zero.
                PerformanceCounterHelper.PeformNext(counter);

                float nextValue = PerformanceCounterHelper.GetNextValue(counter);


                if (nextValue > 0)
                {
                    return Math.Round((decimal)nextValue, 2);
                }

                // The retry after one second gives the counter a full sampling interval; if it is
                // still not positive, 0.1 is returned.
                Thread.Sleep(1000);

                nextValue = PerformanceCounterHelper.GetNextValue(counter);

                if (nextValue > 0)
                {
                    return Math.Round((decimal)nextValue, 2);
                }
                return 0.1M;
            }
            finally
            {
                // The counter is closed on every path, including the early returns above.
                PerformanceCounterHelper.Close(counter);
            }

        }

        /// <summary>
        /// Averages PercentProcessorTime over every processor row except _Total; two cores at 10
        /// and 30 give 40 / 2 = 20. With no per-core rows the decimal division by zero throws, and
        /// that, like any query or parse error, is logged and gives zero.
        /// </summary>
        private static decimal GetTotalCpuUsageByManagement()
        {
            try
            {
                int used_count = 0;
                decimal sum = 0.00M;
                using ManagementObjectSearcher searcher = new ManagementObjectSearcher("select * from Win32_PerfFormattedData_PerfOS_Processor");
                using ManagementObjectCollection collection = searcher.Get();

                foreach (ManagementObject mo in collection)
                {
                    if (mo["Name"].ToString() == "_Total")
                    {
                        continue;
                    }
                    used_count += 1;
                    sum += Decimal.Parse(mo["PercentProcessorTime"].ToString());
                }
                return (sum / used_count);
            }
            catch (Exception e)
            {
                logger.Error(e.StackTrace);
            }

            return decimal.Zero;
        }


        public CpuUsage GetCpuUsage()
        {
            CpuUsage cpuUsage = new CpuUsage();

            cpuUsage.TotalUsage = GetCpuUsageTotal();



            return cpuUsage;
        }
      


        /// <summary>
        /// Tries the Processor Information category first, then Processor, both on the _Total
        /// instance. Returns null if neither counter exists or the lookup throws, and that null is
        /// what starts the repair thread.
        /// </summary>
        private PerformanceCounter GetCpuUsageCounter()
        {
            try
            {
                // for windows 7, the left one is better, but for windows7 Professional OS need to fix by reinstalling the performanceCounter, it needs to input cmdlet to do it on CLI.
                if (PerformanceCounterCategory.Exists("Processor Information") 
                    && PerformanceCounterCategory.CounterExists("% Processor Time", "Processor Information") )
                {
                    return new PerformanceCounter("Processor Information", "% Processor Time", "_Total");
                }
                if (PerformanceCounterCategory.Exists("Processor")
                    && PerformanceCounterCategory.CounterExists("% Processor Time", "Processor"))
                { 
                    return new PerformanceCounter("Processor", "% Processor Time", "_Total");
                }
            }
            catch (Exception e)
            {
                logger.Error(e.StackTrace);
            }
            

            return null;
        }

        /// <summary>
        /// Builds one Processor counter per logical processor, named by index 0 to ProcessorCount -
        /// 1; an index whose counter cannot be created is logged and left out, so the list can be
        /// shorter than the core count.
        /// </summary>
        private List<PerformanceCounter> GetCorePerfCounters()
        {
            int cpuCount = Environment.ProcessorCount;
            List<PerformanceCounter> counterList = new List<PerformanceCounter>();
            for (int coreNo = 0; coreNo < cpuCount; coreNo++)
            {
                try
                {

                    counterList.Add(new PerformanceCounter("Processor", "% Processor Time", (coreNo).ToString()));
                }
                catch (Exception e)
                {
                    NcLogger.Error(logger, e.StackTrace);
                }
            }
            return counterList;
        }




        /// <summary>
        /// Runs cmd.exe with redirected input and feeds it commands: lodctr /R rebuilds the
        /// performance counter settings from both the system32 and SysWOW64 folders, then the WMI
        /// service resynchronizes its performance classes.
        /// </summary>
        private static void FixPerformanceCounterIssue()
        {
            // lodctr /R
            // winmgmt.exe /resyncperf


            try
            {
                
                string windowsLocation = Environment.GetFolderPath(Environment.SpecialFolder.Windows);
                Process process = new System.Diagnostics.Process
                {
                    StartInfo =
                    {
                        FileName = "cmd.exe",
                        RedirectStandardInput = true,
                        RedirectStandardOutput = true,
                        CreateNoWindow = true,
                        UseShellExecute = false
                    }
                };

                process.Start();
                process.StandardInput.WriteLine("cd " + windowsLocation + "\\system32");
                process.StandardInput.WriteLine("lodctr /R");
                process.StandardInput.WriteLine("cd " + windowsLocation + "\\sysWOW64");
                process.StandardInput.WriteLine("lodctr /R");
                process.StandardInput.WriteLine("winmgmt.exe /resyncperf");
                process.StandardInput.Flush();
                // Closing standard input ends the cmd session after the queued commands, which
                // lets WaitForExit return.
                process.StandardInput.Close();
                process.WaitForExit();
                process.WaitForExit(30000);
            }
            catch (Exception e)
            {
                logger.Error(e.StackTrace);
            }
        }
    }
}
