/*
 * Guards the calls into AgentConfigDbImpl for per-server agent settings. Null records and null or
 * empty server ids are rejected before the database is touched.
 */
using PriteTec.Common.Db;
using PriteTec.Common.Db.Records;

namespace PriteTec.Server.Services.Data {
    public class AgentConfigDataService : AbsDataService {
        AgentConfigDbImpl dbImpl;
        public AgentConfigDataService(string dbName, string tableName) : base(dbName, tableName) {
            dbImpl = new AgentConfigDbImpl(dbName, tableName);
        }

        public bool Add(AgentConfigRecord record) {
            if (record == null) {
                return false;
            }

            return dbImpl.AddOrUpdate(record);
        }

        public AgentConfigRecord Get(string vSpaceServerId) {
            if (string.IsNullOrEmpty(vSpaceServerId)) {
                return null;
            }

            return dbImpl.Get(vSpaceServerId);
        }

        /// <summary>
        /// The interval is in milliseconds and is applied to every agent row. A value of 30000 is
        /// itself rejected, while 300000 (five minutes) passes.
        /// </summary>
        public bool UpdateAgentReportInterval(long interval) {
            // over 30 seconds
            if (interval <= 30000) {
                return false;
            }

            return dbImpl.UpdateAllAgentReportInterval(interval);
        }

        public bool Delete(string vSpaceServerId) {
            if (string.IsNullOrEmpty(vSpaceServerId)) {
                return false;
            }

            return dbImpl.Delete(vSpaceServerId);
        }
    }
}
