/*
 * Reads physical and virtual memory totals and free amounts from the Win32_OperatingSystem WMI
 * class and derives the used physical memory percentage.
 */
using System;
using System.Management;
using PriteTec.Agent.Logic.Model;

namespace PriteTec.Agent.Logic.Service.Impl
{
    public class MemoryMonitorImpl
    {
        public decimal GetMemoryUsageTotal()
        {
            MemoryUsage memoryUsage = GetMemoryUsage();

            // Used share of physical memory, rounded to two places: 8 GiB total with 2 GiB free
            // gives 6 / 8 * 100 = 75.00.
            return Math.Round((decimal)(memoryUsage.TotalPhysicalMemory - memoryUsage.FreePhysicalMemory) / memoryUsage.TotalPhysicalMemory * 100, 2);
        }

        public MemoryUsage GetMemoryUsage()
        {
            using ManagementObjectSearcher searcher =
                new ManagementObjectSearcher(new ObjectQuery("SELECT * FROM Win32_OperatingSystem"));
            using ManagementObjectCollection collection = searcher.Get();
            MemoryUsage memoryUsage = new MemoryUsage();
            foreach (ManagementObject queryObj in collection)
            {
                // WMI gives these sizes in kilobytes, so each is multiplied by 1024 to store
                // bytes; if several rows came back, the last one would win.
                memoryUsage.TotalPhysicalMemory = long.Parse(queryObj["TotalVisibleMemorySize"].ToString()) * 1024;
                memoryUsage.FreePhysicalMemory = long.Parse(queryObj["FreePhysicalMemory"].ToString()) * 1024;

                memoryUsage.TotalVirtualMemory = long.Parse(queryObj["TotalVirtualMemorySize"].ToString()) * 1024;
                memoryUsage.FreeVirtualMemory = long.Parse(queryObj["FreeVirtualMemory"].ToString()) * 1024;
            }
            return memoryUsage;

        }

    }
}
