using NLog;
namespace PriteTec.Server.Services.Data {
    /// <summary>
    /// Each call builds a new service and store object; nothing is cached between calls.
    /// </summary>
    public class DataServiceFactory {
        static Logger logger = LogManager.GetCurrentClassLogger();

        /*
         * DB Name 은 기능별 (config, history, log 등)로 나뉨.
         * Table Name 은 기능내 데이터 종류 별로 나뉨 (agent config, license 등)
         */
        const string DB_CONFIG_NAME = "pritetec_config_data.db";
        /// <summary>
        /// The monitor and alert history share this database file, each in its own table.
        /// </summary>
        const string DB_HISTORY_NAME = "pritetec_history_data.db";

        public const string TABLE_NAME_AGENT_CONFIG = "TBL_AGENT_CONFIG";  // vspace server table
        public const string TABLE_NAME_AGENT_LICENSE = "TBL_AGENT_LICENSE";
        public const string TABLE_NAME_ALERT_HISTORY = "TBL_ALERT_HISTORY";  // alert values
        public const string TABLE_NAME_MONITOR_HISTORY = "TBL_MONITOR_HISTORY";  // monitor values

        // agent config
        public static AgentConfigDataService CreateAgentConfigDataService() {
            return new AgentConfigDataService(DB_CONFIG_NAME, TABLE_NAME_AGENT_CONFIG);
        }

        public static AgentLicenseService CreateAgentLicenseService() {
            return new AgentLicenseService(DB_CONFIG_NAME, TABLE_NAME_AGENT_LICENSE);
        }

        public static MonitorHistoryDataService CreateMonitorHistoryDataService()
        {
            return new MonitorHistoryDataService(DB_HISTORY_NAME, TABLE_NAME_MONITOR_HISTORY);
        }

        public static AlertHistoryDataService CreateAlertHistoryDataService()
        {
            return new AlertHistoryDataService(DB_HISTORY_NAME, TABLE_NAME_ALERT_HISTORY);
        }
    }
}
