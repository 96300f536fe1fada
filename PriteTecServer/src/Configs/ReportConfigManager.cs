/*
 * Holds the report intervals for agents and for this server in one shared instance, and each
 * setter enforces a lower bound. ApiRouteAgentConfig reads the agent value when it saves a record.
 */
namespace PriteTec.Server.Configs
{
    public class ReportConfigManager
    {
        private long agentReportInterval = FIVE_MINUTES;
        private long serverReportInterval = FIVE_MINUTES;
        private const long THIRTY_SECONDS = 30 * 1000;
        private const long FIVE_MINUTES = 300 * 1000;
        /// <summary>
        /// Created once, when the class is first used; the private constructor keeps other code
        /// from making more instances.
        /// </summary>
        private static ReportConfigManager instance = new ReportConfigManager();
        public static ReportConfigManager GetInstance()
        {
            return instance;
        }
        private ReportConfigManager()
        {

        }

        public long GetAgentReportInterval()
        {
            return agentReportInterval;
        }
        public long SetAgentReportInterval(long interval)
        {
            // A value up to 30000 is replaced by the default 300000 instead of being rejected:
            // 30000 gives 300000, while 30001 is kept.
            if(interval <= THIRTY_SECONDS)
            {
                agentReportInterval = FIVE_MINUTES;
            }
            else
            {
                agentReportInterval = interval;
            }
            return agentReportInterval;
        }

        public long GetServerReportInterval()
        {
            return serverReportInterval;
        }
        public long SetServerReportInterval(long interval)
        {
            // Same rule as the agent setter, and it likewise returns the value actually stored.
            if(interval <= THIRTY_SECONDS)
            {
                serverReportInterval = FIVE_MINUTES;
            }
            else
            {
                serverReportInterval = interval;
            }
            return serverReportInterval;
        }

    }

}
