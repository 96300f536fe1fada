namespace PriteTec.Agent.Logic.Service.Impl
{
    /// <summary>
    /// 모니터 구현 개체 인스턴스 생성 팩토리
    /// </summary>
    public class MonitorImplFactory
    {
        /// <summary>
        /// AppMonitorImpl 인스턴스를 생성한다.
        /// </summary>
        /// <returns></returns>
        public static AppMonitorImpl CreateAppMonitorService()
        {
            // Each call returns a new instance, with nothing cached or shared.
            return new AppMonitorImpl();
        }
        /// <summary>
        /// CpuMonitorImpl 인스턴스를 생성한다.
        /// </summary>
        /// <returns></returns>
        public static CpuMonitorImpl CreateCpuMonitorService()
        {
            return new CpuMonitorImpl();
        }
        /// <summary>
        /// MemoryMonitorImpl 인스턴스를 생성한다.
        /// </summary>
        /// <returns></returns>
        public static MemoryMonitorImpl CreateMemoryMonitorService()
        {
            return new MemoryMonitorImpl();
        }
        /// <summary>
        /// DiskMonitorImpl 인스턴스를 생성한다.
        /// </summary>
        /// <returns></returns>
        public static DiskMonitorImpl CreateDiskMonitorService()
        {
            return new DiskMonitorImpl();
        }
        /// <summary>
        /// NetworkAdapterMonitorImple 인스턴스를 생성한다.
        /// </summary>
        /// <returns></returns>
        public static NetworkAdapterMonitorImple CreateNetworkAdapterMonitorService()
        {
            return new NetworkAdapterMonitorImple();
        }

    }
}
