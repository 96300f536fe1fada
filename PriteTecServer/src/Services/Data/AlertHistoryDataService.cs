/*
 * Stores alert texts in the history database and hands them back for sending. Entries older than
 * seven days are purged each time records are read.
 */
using PriteTec.Common;
using PriteTec.Common.Db;
using PriteTec.Common.Db.Records;
using System.Collections.Generic;

namespace PriteTec.Server.Services.Data {
    public class AlertHistoryDataService : AbsDataService {
        AlertHistoryDbImpl dbImpl;

        public AlertHistoryDataService(string dbName, string tableName)
            : base(dbName, tableName) {
                dbImpl = AlertHistoryDbImpl.NewInstance(dbName, tableName);
        }

        /// <summary>
        /// Returns false without writing when either argument is null or empty.
        /// </summary>
        public bool Add(string vSpaceServerId, string data) {
            if (string.IsNullOrEmpty(vSpaceServerId) || string.IsNullOrEmpty(data)) {
                return false;
            }

            var r = new AlertRecord();
            r.AlertValue = data;

            return dbImpl.Add(r);
        }

        public List<AlertRecord> GetRecords(int count) {
            // The purge runs on every read and before the fetch, so records past the cutoff are
            // removed first. A null result from the database becomes an empty list, so callers
            // need no null check.
            var n = dbImpl.Clear(GetMinTimestmap());
            NcLogger.Debug(logger, "Cleared records count : " + n.ToString());

            var rs = dbImpl.GetRecords(count);
            if (rs == null) {
                return new List<AlertRecord>();
            }

            NcLogger.Debug(logger, "Handle records count : " + rs.Count.ToString());
            return rs;
        }

        public bool Remove(AlertRecord record) {
            if (record == null) {
                NcLogger.Debug(logger, "record or record.DataId is null");
                return false;
            }
            // Deletes by Id alone; no other field of the record is consulted.
            return dbImpl.Delete(record.Id);
        }

    }
}
