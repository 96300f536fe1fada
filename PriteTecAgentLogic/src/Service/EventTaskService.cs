/*
 * Builds the two event payloads the agent reports. Both fill the shared base fields: the server id
 * from AgentConfigManager, the system uptime and the session count. Both also attach a manifest
 * carrying the current time, the event type and version "1.0.0". GetAlertEvent gathers usage
 * totals and compares each with the threshold in the agent config record, marking ALERT at or
 * above it. GetMonitorEvent instead attaches the detailed CPU, memory, disk and network usage
 * objects. Every call creates fresh monitor and account service instances.
 */
using System;
using NLog;
using PriteTec.Agent.Logic.Event;
using PriteTec.Agent.Logic.Config;
using PriteTec.Agent.Logic.Service.Impl;
using PriteTec.Agent.Logic.Service;
using PriteTec.Common.Utils;
using PriteTec.Common;

namespace PriteTec.Agent.Logic.Service
{
    /// <summary>
    /// Monitoring 서비스
    /// </summary>
    public class EventTaskService : AbsService
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// This version string is copied into every manifest built by GetEventManifest.
        /// </summary>
        private const String manifestVersion = "1.0.0";

        /// <summary>
        /// 인스턴스 생성자 
        /// </summary>
        /// <returns></returns>
        public static EventTaskService NewInstance()
        {
            return new EventTaskService();
        }
        /// <summary>
        /// 이벤트 버전을 구한다.
        /// </summary>
        /// <returns></returns>
        public static String GetVersion()
        {
            return manifestVersion;
        }
        /// <summary>
        /// 이벤트 매니페스트를 구한다.
        /// </summary>
        /// <param name="eventType"></param>
        /// <returns></returns>
        private EventManifest GetEventManifest(EventType eventType)
        {
            return new EventManifest()
            {
                EventTimeStamp = DateTimeConverter.GetCurrentUnixTime(),
                EventType = eventType,
                Version = GetVersion()
            };
        }
        /// <summary>
        /// 알림 이벤트 정보 찾기
        /// </summary>
        /// <returns></returns>
        public AlertEvent GetAlertEvent()
        {
            var agentConfigManager = AgentConfigManager.GetInstance();
            var item = new AlertEvent();
            item.VSpaceServerId = agentConfigManager.GetvSpaceServerId();
            // The cast drops the fractional part of the uptime's milliseconds.
            item.UpTime = (long)DateTimeConverter.GetUptime()
                    .TotalMilliseconds;
            // The session count is also read again for the summary below. That is two separate
            // enumerations, which can differ if a session changes in between.
            item.TotalSessionCount = AccountService.newInstance()
                    .GetSessionCount();
            item.EventManifest = GetEventManifest(EventType.ALERT);


            // All four states start as OK, and only the threshold checks below can switch them to
            // ALERT.
            var usageState = new Model.UsageState();
            usageState.CpuUsage = Model.UsageStateValue.OK;
            usageState.MemoryUsage = Model.UsageStateValue.OK;
            usageState.DiskUsage = Model.UsageStateValue.OK;
            usageState.SessionCount = Model.UsageStateValue.OK;

            var usageSummary = new Model.UsageSummary();
            usageSummary.CpuUsage = MonitorImplFactory.CreateCpuMonitorService().GetCpuUsageTotal();
            usageSummary.MemoryUsage = MonitorImplFactory.CreateMemoryMonitorService().GetMemoryUsageTotal();
            usageSummary.DiskUsage = MonitorImplFactory.CreateDiskMonitorService().GetDiskUsageTotal();
            usageSummary.SessionCount = AccountService.newInstance().GetSessionCount();

            // The record is fetched outside the try, so an exception from this call reaches the
            // caller.
            var record = AgentConfigManager.GetInstance().GetAgentConfigRecord();
            // If the record is null or a comparison throws, the error is logged. States already
            // switched stay ALERT, and the remaining ones stay OK.
            try
            {
                // The comparison is inclusive: a CPU total of 80 against a threshold of 80 gives
                // ALERT.
                if (usageSummary.CpuUsage >= record.CpuUsage)
                {
                    usageState.CpuUsage = Model.UsageStateValue.ALERT;
                }
                if (usageSummary.MemoryUsage >= record.MemoryUsage)
                {
                    usageState.MemoryUsage = Model.UsageStateValue.ALERT;
                }
                if (usageSummary.DiskUsage >= record.DiskUsage)
                {
                    usageState.DiskUsage = Model.UsageStateValue.ALERT;
                }
                if (usageSummary.SessionCount >= record.SessionCount)
                {
                    usageState.SessionCount = Model.UsageStateValue.ALERT;
                }
            }
            catch (Exception e)
            {
                NcLogger.Error(logger, e.StackTrace);
            }
            // The summary and states are attached even when the comparisons failed.
            item.UsageState = usageState;
            item.UsageSummary = usageSummary;

            return item;
        }
        /// <summary>
        /// 모니터 이벤트 정보 얻기
        /// </summary>
        /// <returns></returns>
        public MonitorEvent GetMonitorEvent()
        {

            var item = new MonitorEvent();

            item.VSpaceServerId = AgentConfigManager.GetInstance()
                    .GetvSpaceServerId();

            item.UpTime = (long)DateTimeConverter.GetUptime()
                    .TotalMilliseconds;
            item.TotalSessionCount = AccountService.newInstance()
                    .GetSessionCount();
            item.EventManifest = GetEventManifest(EventType.MONITOR);
            // Each factory call builds a new monitor object for this read.
            item.CpuUsage = MonitorImplFactory.CreateCpuMonitorService().GetCpuUsage();
            item.MemoryUsage = MonitorImplFactory.CreateMemoryMonitorService().GetMemoryUsage();
            item.DiskUsage = MonitorImplFactory.CreateDiskMonitorService().GetDiskUsage();
            item.NetworkUsage = MonitorImplFactory.CreateNetworkAdapterMonitorService().GetNetworkUsage();
            return item;
        }
    }
}
