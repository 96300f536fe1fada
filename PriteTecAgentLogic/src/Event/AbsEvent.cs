/*
 * Base for the alert and monitor events. It holds the server id, host name, uptime and session
 * count that each event reports, and its two name setters store "unKnown" in place of null or
 * blank input.
 */
using System;
using PriteTec.Common.Utils;

namespace PriteTec.Agent.Logic.Event
{
    public abstract class AbsEvent
    {
        /// <summary>
        /// VSpace 서버 ID
        /// </summary>
        private string vSpaceServerId;
        /// <summary>
        /// VSpace 서버 ID
        /// </summary>
        public string VSpaceServerId
        {
            get { return vSpaceServerId; }
            set
            {
                // Null, empty and whitespace-only ids become "unKnown". The getter returns null
                // only until the setter is first called.
                if (String.IsNullOrWhiteSpace(value))
                {
                    this.vSpaceServerId = "unKnown";
                    return;
                }
                this.vSpaceServerId = value;
            }
        }
        /// <summary>
        /// 서버명(호스트명)
        /// </summary>
        private String machineName = Environment.MachineName;
        /// <summary>
        /// 서버명(호스트명)
        /// </summary>
        public String MachineName
        {
            // The field starts as the running host's Environment.MachineName, so it has a value
            // even if no caller assigns one.
            get { return machineName; }
            set
            {
                if (String.IsNullOrWhiteSpace(value))
                {
                    this.machineName = "unKnown";
                    return;
                }
                this.machineName = value;
            }
        }
        /// <summary>
        /// 서버 가동시간
        /// </summary>
        private long upTime;
        /// <summary>
        /// 서버 가동시간(milliseconds)
        /// </summary>
        public long UpTime
        {
            // EventTaskService fills this from the system uptime, truncated to whole milliseconds.
            get { return upTime; }
            set { upTime = value; }
        }
        /// <summary>
        /// 서버 사용자수
        /// </summary>
        private int totalSessionCount;
        /// <summary>
        /// 서버 사용자수
        /// </summary>
        public int TotalSessionCount
        {
            get { return totalSessionCount; }
            set { totalSessionCount = value; }
        }
    }
}
