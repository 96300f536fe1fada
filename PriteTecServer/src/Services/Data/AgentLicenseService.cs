/*
 * Thin guard layer over AgentLicenseDbImpl for per-server license records. A null record returns
 * false, and a null or empty server id returns null from Get and false from Delete. All other
 * calls go straight to the database class.
 */
using PriteTec.Common.Db.Records;
using PriteTec.Server.Services.Data.Impl;

namespace PriteTec.Server.Services.Data {
    public class AgentLicenseService : AbsDataService {
        AgentLicenseDbImpl dbImpl;
        public AgentLicenseService(string dbName, string tableName) : base(dbName,tableName) {
            dbImpl = new AgentLicenseDbImpl(dbName, tableName);
        }

        public bool Add(AgentLicenseRecord record) {
            if (record == null) {
                return false;
            }

            return dbImpl.AddOrUpdate(record);
        }

        public AgentLicenseRecord Get(string vSpaceServerId) {
            if (string.IsNullOrEmpty(vSpaceServerId)) {
                return null;
            }

            return dbImpl.Get(vSpaceServerId);
        }

        public bool Delete(string vSpaceServerId) {
            if (string.IsNullOrEmpty(vSpaceServerId)) {
                return false;
            }

            return dbImpl.Delete(vSpaceServerId);
        }
    }
}
