namespace PriteTec.Common.Db.Records
{
    /// <summary>
    /// Alert thresholds (percent, session count) and intervals (ms) of one agent.
    /// </summary>
    public class AgentConfigRecord
    {
        public int Id { get; set; }
        public string VSpaceServerId { get; set; }
        public int CpuUsage { get; set; }
        public int MemoryUsage { get; set; }
        public int DiskUsage { get; set; }
        public int SessionCount { get; set; }
        public int AlertInterval { get; set; }
        public int MonitorInterval { get; set; }
        public long ReportInterval { get; set; }
        public long TimeStamp { get; set; }

        /// <summary>
        /// Compares the thresholds and intervals only, not Id, VSpaceServerId or TimeStamp.
        /// </summary>
        public bool HasSameValues(AgentConfigRecord other)
        {
            return other != null
                && CpuUsage == other.CpuUsage && MemoryUsage == other.MemoryUsage
                && DiskUsage == other.DiskUsage && SessionCount == other.SessionCount
                && AlertInterval == other.AlertInterval && MonitorInterval == other.MonitorInterval
                && ReportInterval == other.ReportInterval;
        }
    }
}
