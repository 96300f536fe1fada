using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace PriteTec.Agent.Logic.Event
{
    /// <summary>
    /// 이벤트 매니페스트
    /// </summary>
    public class EventManifest
    {
        /// <summary>
        /// 이벤트 UTC 타임스탬프(1970년 1월 1일 부터 UTC Long 타입)
        /// </summary>
        private long eventTimeStamp;
        /// <summary>
        /// 이벤트 UTC 타임스탬프(1970년 1월 1일 부터 UTC Long 타입)
        /// </summary>
        public long EventTimeStamp
        {
            get { return eventTimeStamp; }
            set
            {
                // Zero means unset, so the current Unix time is substituted; a genuine timestamp
                // of zero can therefore never be stored.
                if (value == 0)
                {
                    value = PriteTec.Common.Utils.DateTimeConverter.GetCurrentUnixTime();
                }
                this.eventTimeStamp = value;
            }
        }
        /// <summary>
        /// 이벤트 종류
        /// </summary>
        private EventType eventType;
        /// <summary>
        /// 이벤트 종류
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public EventType EventType
        {
            // Serialized as the enum name.
            get { return eventType; }
            set { eventType = value; }
        }
        /// <summary>
        /// 이벤트 버전
        /// </summary>
        private string version;
        /// <summary>
        /// 이벤트 버전
        /// </summary>
        public string Version
        {
            get { return version; }
            set { version = value; }
        }
    }
}
