using System;

namespace PriteTec.Agent.Logic.Model
{
    /// <summary>
    /// Prodess 정보
    /// </summary>
    public class AppInfo
    {
        /// <summary>
        /// app 명
        /// </summary>
        private String appName;
        /// <summary>
        /// app 명
        /// </summary>
        public String AppName
        {
            // Starts as the process name and is replaced by the file version name when the main
            // module path is readable.
            get { return appName; }
            set { appName = value; }
        }
        /// <summary>
        /// app 버전명
        /// </summary>
        private String appVersion;
        /// <summary>
        /// app 버전명
        /// </summary>
        public String AppVersion
        {
            get { return appVersion; }
            set { appVersion = value; }
        }
        /// <summary>
        /// app 회사명
        /// </summary>
        private String appCompanyName;
        /// <summary>
        /// app 회사명
        /// </summary>
        public String AppCompanyName
        {
            // Set to an empty string when no version information can be read.
            get { return appCompanyName; }
            set { appCompanyName = value; }
        }

        /// <summary>
        /// process Id
        /// </summary>
        private int processId;
        /// <summary>
        /// process Id
        /// </summary>
        public int ProcessId
        {
            get { return processId; }
            set { processId = value; }
        }
        /// <summary>
        /// process 명
        /// </summary>
        private String processName;
        /// <summary>
        /// process 명
        /// </summary>
        public String ProcessName
        {
            get { return processName; }
            set { processName = value; }
        }
        /// <summary>
        /// 스레드 개수
        /// </summary>
        private int threadCount;
        /// <summary>
        /// 스레드 개수
        /// </summary>
        public int ThreadCount
        {
            get { return threadCount; }
            set { threadCount = value; }
        }
        /// <summary>
        /// cpu 사용량
        /// </summary>
        private decimal cpuUsage;
        /// <summary>
        /// cpu 사용량
        /// </summary>
        public decimal CpuUsage
        {
            // Rounded to two decimals per process; when processes are merged this holds the sum,
            // so it can exceed one process's share.
            get { return cpuUsage; }
            set { cpuUsage = value; }
        }
        /// <summary>
        /// 메모리 사용량
        /// </summary>
        private long usingMemoryBytes;
        /// <summary>
        /// 메모리 사용량
        /// </summary>
        public long UsingMemoryBytes
        {
            get { return usingMemoryBytes; }
            set { usingMemoryBytes = value; }
        }
        /// <summary>
        /// IO 읽기 bytes
        /// </summary>
        private long ioReadBytes;
        /// <summary>
        /// IO 읽기 bytes
        /// </summary>
        public long IoReadBytes
        {
            // Rates from the "IO ... Bytes/sec" counters truncated to long, not running totals.
            get { return ioReadBytes; }
            set { ioReadBytes = value; }
        }
        /// <summary>
        /// IO 쓰기 bytes
        /// </summary>
        private long ioWriteBytes;
        /// <summary>
        /// IO 쓰기 bytes
        /// </summary>
        public long IoWriteBytes
        {
            get { return ioWriteBytes; }
            set { ioWriteBytes = value; }
        }
        /// <summary>
        /// IO 전체 Byts
        /// </summary>
        private long ioTotalBytes;
        /// <summary>
        /// IO 전체 Byts
        /// </summary>
        public long IoTotalBytes
        {
            // Comes from the "IO Data Bytes/sec" counter, read separately, so it need not equal
            // IoReadBytes plus IoWriteBytes.
            get { return ioTotalBytes; }
            set { ioTotalBytes = value; }
        }
    }
}
