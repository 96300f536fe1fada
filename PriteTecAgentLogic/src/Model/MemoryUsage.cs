namespace PriteTec.Agent.Logic.Model
{
    /// <summary>
    /// 메모리 사용량
    /// </summary>
    public class MemoryUsage
    {
        /// <summary>
        /// 전체 물리 메모리
        /// </summary>
        private long totalPhysicalMemory;
        /// <summary>
        /// 전체 물리 메모리
        /// </summary>
        public long TotalPhysicalMemory
        {
            // Holds only raw totals and free amounts; a usage ratio must be computed from a total
            // and its matching free value.
            get { return totalPhysicalMemory; }
            set { totalPhysicalMemory = value; }
        }
        /// <summary>
        /// 여유 물리 메모리
        /// </summary>
        private long freePhysicalMemory;
        /// <summary>
        /// 여유 물리 메모리
        /// </summary>
        public long FreePhysicalMemory
        {
            // Free physical memory, to be paired with TotalPhysicalMemory when deriving usage.
            get { return freePhysicalMemory; }
            set { freePhysicalMemory = value; }
        }
        /// <summary>
        /// 전체 가상 메모리
        /// </summary>
        private long totalVirtualMemory;
        /// <summary>
        /// 전체 가상 메모리
        /// </summary>
        public long TotalVirtualMemory
        {
            get { return totalVirtualMemory; }
            set { totalVirtualMemory = value; }
        }
        /// <summary>
        /// 여유 가상 메모리
        /// </summary>
        private long freeVirtualMemory;
        /// <summary>
        /// 여유 가상 메모리
        /// </summary>
        public long FreeVirtualMemory
        {
            get { return freeVirtualMemory; }
            set { freeVirtualMemory = value; }
        }
    }
}
