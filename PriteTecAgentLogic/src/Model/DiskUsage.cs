using System.Collections.Generic;

namespace PriteTec.Agent.Logic.Model
{
    /// <summary>
    /// 디스크 사용량
    /// </summary>
    public class DiskUsage
    {
        /// <summary>
        /// 디스크 사용량
        /// </summary>
        private decimal activeDiskUsage;
        /// <summary>
        /// 디스크 사용량
        /// </summary>
        public decimal ActiveDiskUsage
        {
            // Activity figure for the disk, kept apart from the per-drive space figures in Drives.
            get { return activeDiskUsage; }
            set { activeDiskUsage = value; }
        }
        /// <summary>
        /// Read bytes 사용량
        /// </summary>
        private long readDiskBytes;
        /// <summary>
        /// Read bytes 사용량
        /// </summary>
        public long ReadDiskBytes
        {
            get { return readDiskBytes; }
            set { readDiskBytes = value; }
        }
        /// <summary>
        /// Write bytes 사용량
        /// </summary>
        private long writeDiskBytes;
        /// <summary>
        /// Write bytes 사용량
        /// </summary>
        public long WriteDiskBytes
        {
            get { return writeDiskBytes; }
            set { writeDiskBytes = value; }
        }
        /// <summary>
        /// 드라이브 리스트
        /// </summary>
        private List<DiskDriveInfo> drives;
        /// <summary>
        /// 드라이브 리스트
        /// </summary>
        public List<DiskDriveInfo> Drives
        {
            // Null unless the producer assigns a list; consumers should check before iterating.
            get { return drives; }
            set { drives = value; }
        }
    }
}
