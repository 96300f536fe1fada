using PriteTec.Agent.Logic.Model;
using PriteTec.Common.Utils;

namespace PriteTec.Agent.Logic.Event
{
    /// <summary>
    /// 모니터링 알림
    /// </summary>
    public class MonitorEvent : AbsEvent
    {
        /// <summary>
        /// 이벤트 정보 메타데이터
        /// </summary>
        private EventManifest eventMenifest;
        /// <summary>
        /// 이벤트 정보 메타데이터
        /// </summary>
        public EventManifest EventManifest
        {
            // Serialized under the property name EventManifest; the field name does not matter to
            // JSON.
            get { return eventMenifest; }
            set { eventMenifest = value; }
        }
        /// <summary>
        ///  cpu 사용량
        /// </summary>
        private Model.CpuUsage cpuUsage;
        /// <summary>
        ///  cpu 사용량
        /// </summary>
        public Model.CpuUsage CpuUsage
        {
            // These four snapshots are filled by EventTaskService.GetMonitorEvent from separate
            // monitor instances, so each is sampled at a slightly different moment.
            get { return cpuUsage; }
            set { cpuUsage = value; }
        }
        /// <summary>
        /// 메모리 사용량
        /// </summary>
        private Model.MemoryUsage memoryUsage;
        /// <summary>
        /// 메모리 사용량
        /// </summary>
        public Model.MemoryUsage MemoryUsage
        {
            get { return memoryUsage; }
            set { memoryUsage = value; }
        }
        /// <summary>
        /// 디스크 사용량
        /// </summary>
        private Model.DiskUsage diskUsage;
        /// <summary>
        /// 디스크 사용량
        /// </summary>
        public Model.DiskUsage DiskUsage
        {
            get { return diskUsage; }
            set { diskUsage = value; }
        }
        /// <summary>
        /// 네트워크 어뎁터 사용량
        /// </summary>
        private Model.NetworkUsage networkUsage;
        /// <summary>
        /// 네트워크 어뎁터 사용량
        /// </summary>
        public Model.NetworkUsage NetworkUsage
        {
            get { return networkUsage; }
            set { networkUsage = value; }
        }
    }
}
