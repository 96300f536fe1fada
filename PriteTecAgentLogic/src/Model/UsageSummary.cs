namespace PriteTec.Agent.Logic.Model
{
    /// <summary>
    /// 이벤트 알림 정보
    /// </summary>
    public class UsageSummary
    {        
        /// <summary>
        /// Raw measured values that sit beside UsageState, whose entries are derived by comparing
        /// these against configured limits.
        /// </summary>
        private decimal cpuUsage;
        private decimal memoryUsage;
        private decimal diskUsage;
        private int sessionCount;

        /// <summary>
        /// cpu 사용량
        /// </summary>
        public decimal CpuUsage
        {
            get { return cpuUsage; }
            set { cpuUsage = value; }
        }
        /// <summary>
        /// 메모리 사용량
        /// </summary>
        public decimal MemoryUsage
        {
            get { return memoryUsage; }
            set { memoryUsage = value; }
        }
        /// <summary>
        /// 디스크 사용량
        /// </summary>
        public decimal DiskUsage
        {
            get { return diskUsage; }
            set { diskUsage = value; }
        }
        /// <summary>
        /// 세션 수
        /// </summary>
        public int SessionCount
        {
            get { return sessionCount; }
            set { sessionCount = value; }
        }
    }
}
