/*
 * Queue of monitor values waiting to be uploaded. Add stores each value with the current Unix
 * time, and Records returns up to the requested number after purging entries older than seven
 * days. Delete removes a record once ScheduledReportTask has sent it.
 */
using PriteTec.Common.Db;
using PriteTec.Common.Db.Records;
using System;
using System.Collections.Generic;
using PriteTec.Common;
using PriteTec.Common.Utils;

namespace PriteTec.Server.Services.Data
{
    public class MonitorHistoryDataService : AbsDataService
    {
        MonitorHistoryDbImpl dbImpl;
        public MonitorHistoryDataService(string dbName, string tableName)
            : base(dbName, tableName)
        {
          dbImpl = new MonitorHistoryDbImpl(dbName, tableName);
        }

        public bool Add(string value)
        {
            if( string.IsNullOrEmpty(value) ) {
                return false;
            }

            try
            {
                var r = new MonitorRecord();
                // This timestamp is what the seven-day purge in Records compares against.
                r.TimeStamp = DateTimeConverter.GetCurrentUnixTime();
                r.MonitorValue = value;
                return dbImpl.Add(r);
            }
            catch( Exception ex )
            {
                // Database errors are logged and turned into false, so a failed insert does not
                // throw into the caller.
                NcLogger.Error(logger, ex.StackTrace);
            }

            return false;
        }

        public List<MonitorRecord> Records(int count)
        {
            dbImpl.Clear(GetMinTimestmap());

            var rs = dbImpl.GetRecords(count);
            // Null and empty both become a fresh empty list, which ScheduledReportTask reads as
            // the end of the queue.
            if (rs == null || rs.Count == 0)
            {
              return  new List<MonitorRecord>();
            }

            NcLogger.Debug(logger, "Data count : " + rs.Count.ToString());      
            
            return rs;
        }

        public bool Delete(MonitorRecord record)
        {
            if(record == null)
            {
                NcLogger.Debug(logger, "record or record.DataId is null");
                return false;
            }
            return dbImpl.Delete(record.Id);
        }

    }
}
