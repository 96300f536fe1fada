using PriteTec.Agent.Logic.Config;
using PriteTec.Agent.Logic.Model;
using PriteTec.Common.Utils;

namespace PriteTec.Agent.Logic.Event
{
    /// <summary>
    /// 알림 이벤트 정보
    /// </summary>
    public class AlertEvent : AbsEvent
    {
        /// <summary>
        /// 이벤트 정보 메타데이터
        /// </summary>
        private EventManifest eventMetaData;
        /// <summary>
        /// 이벤트 정보 메타데이터
        /// </summary>
        public EventManifest EventManifest
        {
            // Alert payload: UsageState carries the OK or ALERT flags and UsageSummary the
            // measured values that produced them.
            get { return eventMetaData; }
            set { eventMetaData = value; }
        }
        /// <summary>
        /// 사용량 경고 상태
        /// </summary>
        private UsageState usageState;
        /// <summary>
        /// 사용량 경고 상태
        /// </summary>
        public UsageState UsageState
        {
            get { return usageState; }
            set { usageState = value; }
        }
        /// <summary>
        /// 사용량 정보
        /// </summary>
        private UsageSummary usageSummary;
        /// <summary>
        /// 사용량 정보
        /// </summary>
        public UsageSummary UsageSummary
        {
            get { return usageSummary; }
            set { usageSummary = value; }
        }
    }
}
