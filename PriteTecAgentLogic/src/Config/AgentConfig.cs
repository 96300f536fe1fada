/*
 * Holds seven integer agent settings behind plain get/set properties: four usage or count values
 * and three intervals. IsValidConfig is the only logic, and it treats a zero in any of them as an
 * unfilled setting.
 */
namespace PriteTec.Agent.Logic.Config
{
    public class AgentConfig
    {
        /// <summary>
        /// Backing fields start at zero, so a freshly constructed instance fails IsValidConfig
        /// until every property has been set to a nonzero value.
        /// </summary>
        private int cpuUsage;
        private int memoryUsage;
        private int diskUsage;
        private int sessionCount;
        private int alertInterval;
        private int monitorInterval;
        private int reportInterval;

        public int CpuUsage
        {
            get
            {
                return this.cpuUsage;
            }
            set
            {
                this.cpuUsage = value;
            }
        }

        public int MemoryUsage
        {
            get
            {
                return this.memoryUsage;
            }
            set
            {
                this.memoryUsage = value;
            }
        }

        public int DiskUsage
        {
            get
            {
                return this.diskUsage;
            }
            set
            {
                this.diskUsage = value;
            }
        }

        public int SessionCount
        {
            get
            {
                return this.sessionCount;
            }
            set
            {
                this.sessionCount = value;
            }
        }

        public int AlertInterval
        {
            get
            {
                return this.alertInterval;
            }
            set
            {
                this.alertInterval = value;
            }
        }

        public int MonitorInterval
        {
            get
            {
                return this.monitorInterval;
            }
            set
            {
                this.monitorInterval = value;
            }
        }

        public int ReportInterval
        {
            get
            {
                return this.reportInterval;
            }
            set
            {
                this.reportInterval = value;
            }
        }

        /// <summary>
        /// Checks only for zero, so negative values pass. For example, CpuUsage 80, MemoryUsage 90,
        /// DiskUsage 85, SessionCount 0 and all intervals set returns false because SessionCount is
        /// zero.
        /// </summary>
        public bool IsValidConfig()
        {
            if (0 == this.cpuUsage || 0 == this.memoryUsage
                || 0 == this.diskUsage || 0 == this.sessionCount)
            {
                return false;
            }
            // Reached only when the four usage and count values are nonzero; a zero interval still
            // rejects the whole config.
            if (0 == this.alertInterval || 0 == this.monitorInterval
                || 0 == this.reportInterval)
            {
                return false;
            }

            return true;
        }
    }
}
