/*
 * Reports disk activity: the busy percentage from the idle-time counter, read and write byte
 * rates, and the size and free space of each ready fixed drive. GetDiskUsage fills a DiskUsage
 * model. Its call to GetDiskUsageTotal also supplies the one-second wait that its own rate
 * counters need between reads.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Threading;
using PriteTec.Agent.Logic.Model;
using PriteTec.Common;
using NLog;

namespace PriteTec.Agent.Logic.Service.Impl
{
    public class DiskMonitorImpl
    {

        public decimal GetDiskUsageTotal()
        {
            PerformanceCounter counter = new PerformanceCounter("PhysicalDisk", "% Idle Time", "_Total");

            try
            {
                // The first read only starts the sample; the value after the one-second sleep is
                // the one used.
                counter.NextValue();
                Thread.Sleep(1000);
                float freeTime = counter.NextValue();

                // Idle time can read above 100, so the busy value is clamped at zero: idle 87.5
                // gives 12.5, and idle 101.3 gives 0.
                float taken = 100 - freeTime;
                if (taken < 0)
                {
                    taken = 0;
                }

                return Math.Round((decimal)taken, 2);
            }
            finally
            {
                PerformanceCounterHelper.Close(counter);
            }

        }

        public DiskUsage GetDiskUsage()
        {
            PerformanceCounter readCounter = new PerformanceCounter("PhysicalDisk", "Disk Read Bytes/sec", "_Total");
            PerformanceCounter writeCounter = new PerformanceCounter("PhysicalDisk", "Disk Write Bytes/sec", "_Total");

            try
            {
                PerformanceCounterHelper.PeformNext(new List<PerformanceCounter>() {readCounter, writeCounter});


                DiskUsage diskUsage = new DiskUsage();

                // Runs between the first and second reads of the byte counters, so its one-second
                // sleep serves as their sample interval.
                diskUsage.ActiveDiskUsage = GetDiskUsageTotal();

                float readBytes = readCounter.NextValue();
                // A value not above zero is read once more, with no wait in between.
                if (readBytes <= 0)
                {
                    readBytes = readCounter.NextValue();
                }

                float writeBytes = writeCounter.NextValue();
                if (writeBytes <= 0)
                {
                    writeBytes = writeCounter.NextValue();
                }

                // The casts drop any fraction of a byte per second.
                diskUsage.ReadDiskBytes = (long) readBytes;
                diskUsage.WriteDiskBytes = (long) writeBytes;

                diskUsage.Drives = GetDiskDriveInfos();

                return diskUsage;
            }
            finally
            {
                PerformanceCounterHelper.Close(readCounter);
                PerformanceCounterHelper.Close(writeCounter);
            }

        }

        private List<DiskDriveInfo> GetDiskDriveInfos()
        {
            List<DiskDriveInfo> drives = new List<DiskDriveInfo>();

            DriveInfo[] allDriveInfos = DriveInfo.GetDrives();
            foreach (DriveInfo drive in allDriveInfos)
            {
                // Only ready fixed drives count, since reading sizes on a drive that is not ready
                // throws; removable, network and optical drives are skipped.
                if (!drive.IsReady || drive.DriveType != DriveType.Fixed)
                {
                    continue;
                }
                DiskDriveInfo diskDriveInfo = new DiskDriveInfo();

                diskDriveInfo.DriveName = drive.Name;
                diskDriveInfo.VolumeName = drive.VolumeLabel;
                diskDriveInfo.TotalSizeBytes = drive.TotalSize;
                diskDriveInfo.FreeSizeBytes = drive.TotalFreeSpace;

                drives.Add(diskDriveInfo);
            }

            return drives;
        }
    }
}
