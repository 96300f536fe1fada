/*
 * Keeps one process-wide instance that holds the latest agent config record and decides whether a
 * newly received record should replace it. The manager address and server id are read from the
 * registry through RegistryValueReader on every call rather than cached.
 */
using NLog;
using PriteTec.Agent.Logic.Service;
using PriteTec.Common;
using PriteTec.Common.Db.Records;


namespace PriteTec.Agent.Logic.Config
{
    public class AgentConfigManager
    {
        private static Logger logger = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Created eagerly when the class is first used, so GetInstance always returns this same
        /// object.
        /// </summary>
        private static AgentConfigManager instance = new AgentConfigManager();
        /// <summary>
        /// Null until SetAgentConfigRecord is called, which makes NeedToUpdateConfig report true
        /// for the first non-null record.
        /// </summary>
        private AgentConfigRecord agentConfigRecord = null;


        public const int CHECK_LICENSE_INTERVAL = 50000;
        public const int CHECK_CONFIG_INTERVAL = 120000;
        public const int REPORT_EVENT_INTERVAL = 5 * 60 * 1000;
       

        public static AgentConfigManager GetInstance()
        {
            return instance;
        }


        public string GetvSpaceManagerUrl()
        {
            string vSpaceManagerAddress = GetvSpaceManagerAddress();

            if (string.IsNullOrEmpty(vSpaceManagerAddress))
            {
                return string.Empty;
            }

            return "http://" + vSpaceManagerAddress + ":8666";
        }

        public string GetvSpaceManagerAddress()
        {
            return RegistryValueReader.GetValue("SpaceManagerAddress");
        }

        public string GetvSpaceServerId()
        {
            return RegistryValueReader.GetValue("Agent ID");
        }

        public AgentConfigRecord GetAgentConfigRecord()
        {
            return this.agentConfigRecord;
        }

        public void SetAgentConfigRecord(AgentConfigRecord configRecord)
        {
            this.agentConfigRecord = configRecord;
        }

        public bool NeedToUpdateConfig(AgentConfigRecord configRecord)
        {
            if (null == configRecord)
            {
                return false;
            }

            if (null == this.agentConfigRecord)
            {
                return true;
            }

            // Equal values need no update. This method never stores configRecord; only
            // SetAgentConfigRecord changes the held record.
            if (this.agentConfigRecord.HasSameValues(configRecord))
            {
                return false;
            }

            return true;
        }
    }
}
