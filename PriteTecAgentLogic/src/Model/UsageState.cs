using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace PriteTec.Agent.Logic.Model
{
    /// <summary>
    /// 사용량 상태
    /// </summary>
    public class UsageState
    {
        /// <summary>
        /// CPU 사용량
        /// </summary>
        private UsageStateValue cpuUsage;
        /// <summary>
        /// CPU 사용량
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public UsageStateValue CpuUsage
        {
            // Each field is serialized by name through StringEnumConverter, so renaming an enum
            // member changes the JSON sent out.
            get { return cpuUsage; }
            set { cpuUsage = value; }
        }
        /// <summary>
        /// 메모리 사용량
        /// </summary>
        private UsageStateValue memoryUsage;
        /// <summary>
        /// 메모리 사용량
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public UsageStateValue MemoryUsage
        {
            get { return memoryUsage; }
            set { memoryUsage = value; }
        }
        /// <summary>
        /// 디스크 사용량
        /// </summary>
        private UsageStateValue diskUsage;
        /// <summary>
        /// 디스크 사용량
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public UsageStateValue DiskUsage
        {
            get { return diskUsage; }
            set { diskUsage = value; }
        }
        /// <summary>
        /// 세션수
        /// </summary>
        private UsageStateValue sessionCount;
        /// <summary>
        /// 세션수
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public UsageStateValue SessionCount
        {
            // Alerting rule: a field becomes ALERT when its UsageSummary value reaches the
            // configured limit, as set in EventTaskService.
            get { return sessionCount; }
            set { sessionCount = value; }
        }
    }

    /// <summary>
    /// Whether a measured usage is within its threshold.
    /// </summary>
    public enum UsageStateValue
    {
        OK,ALERT
    }

    public enum AccountState {
        unknown, active, connected, disconnected
    }

    public enum AccountType {
        unknown, local, terminal, vspace
    }
}
