using System;

namespace PriteTec.Agent.Logic.Model
{
    /// <summary>
    /// 디스크 정보
    /// </summary>
    public class DiskDriveInfo
    {
        /// <summary>
        /// 드라이브명
        /// </summary>
        private String driveName;
        /// <summary>
        /// 드라이브명
        /// </summary>
        public String DriveName
        {
            get { return driveName; }
            set { driveName = value; }
        }
        /// <summary>
        /// 시스템 볼륨 명
        /// </summary>
        private String volumeName;
        /// <summary>
        /// 시스템 볼륨명
        /// </summary>
        public String VolumeName
        {
            get { return volumeName; }
            set { volumeName = value; }
        }
        /// <summary>
        /// 여유공간 bytes
        /// </summary>
        private long freeSizeBytes;
        /// <summary>
        /// 여유공간 bytes
        /// </summary>
        public long FreeSizeBytes
        {
            // Free and total sizes are bytes; used space is TotalSizeBytes minus FreeSizeBytes.
            get { return freeSizeBytes; }
            set { freeSizeBytes = value; }
        }
        /// <summary>
        /// 전체공간 bytes
        /// </summary>
        private long totalSizeBytes;
        /// <summary>
        /// 전체공간 bytes
        /// </summary>
        public long TotalSizeBytes
        {
            get { return totalSizeBytes; }
            set { totalSizeBytes = value; }
        }
    }
}
