/*
 * Keeps monitor records in a LiteDB collection and adds, reads, deletes and prunes them. Each
 * operation opens the database file named by the inherited dbName, reaches the collection named by
 * dbTableName with db.GetCollection, and disposes the database when the using block ends, so no
 * state is shared between calls. Add rejects null and passes the record to Insert; GetAll calls
 * GetRecords with int.MaxValue as the limit.
 */
using LiteDB;
using PriteTec.Common.Db.Records;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PriteTec.Common.Db
{
    public class MonitorHistoryDbImpl : AbsDbImpl
    {
        static private NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        public static MonitorHistoryDbImpl NewInstance(string dbName, string tableName)
        {
            return new MonitorHistoryDbImpl(dbName, tableName);
        }

        public MonitorHistoryDbImpl(string dbName, string tableName) : base(dbName, tableName)
        {

        }

        public bool Add(MonitorRecord record)
        {
            // A null record is logged as an error and false is returned before the file is opened.
            if (record == null)
            {
                NcLogger.Error(logger, "record is null");
                return false;
            }

            return Insert(record);
        }

        public List<MonitorRecord> GetAll()
        {
            return GetRecords(int.MaxValue);
        }

        public List<MonitorRecord> GetRecords(int count)
        {
            // A zero or negative count returns an empty list and skips opening the database.
            if (count <= 0)
            {
                return new List<MonitorRecord>();
            }

            using (var db = new LiteDatabase(dbName))
            {
                // Skip is 0 and limit is count, so asking for 3 records when 10 are stored yields
                // 3.
                IEnumerable<MonitorRecord> r = db.GetCollection<MonitorRecord>(dbTableName).Find(Query.All(), 0, count);

                NcLogger.Debug(logger, "-----------------------------");
                if (r != null)
                {
                    NcLogger.Debug(logger, "GetRecords Count : " + r.Count().ToString());
                }
                NcLogger.Debug(logger, "-----------------------------");

                if (r == null || r.Count() == 0)
                {
                    return new List<MonitorRecord>();
                }

                // The results are copied into a list before the using block disposes the database.
                return r.ToList<MonitorRecord>();
            }
        }

        public bool Delete(int id)
        {
            using (var db = new LiteDatabase(dbName))
            {
                // Returns true only when at least one record with this id was deleted.
                if (db.GetCollection<MonitorRecord>(dbTableName).DeleteMany(x => x.Id == id) > 0)
                {
                    return true;
                }
            }

            return false;
        }


        public int Clear(long timeStamp)
        {
            using (var db = new LiteDatabase(dbName))
            {
                // Deletes records strictly older than timeStamp and returns how many went; with
                // timeStamp 500, a record stamped 499 is removed and one stamped 500 stays.
                return db.GetCollection<MonitorRecord>(dbTableName).DeleteMany(x => x.TimeStamp < timeStamp);
                
            }
        }

        private bool Insert(MonitorRecord record)
        {
            using (var db = new LiteDatabase(dbName))
            {
                // The id returned by the insert is cast to int, and only a positive id counts as
                // success.
                if ((int)db.GetCollection<MonitorRecord>(dbTableName).Insert(record) > 0)
                {
                    return true;
                }
            }

            return false;
        }

        private bool IsExist(int id)
        {
            using (var db = new LiteDatabase(dbName))
            {
                // Looks up one record by Id and returns true if it is found.
                if (db.GetCollection<MonitorRecord>(dbTableName).FindOne( x => x.Id == id) != null)
                    return true;
            }

            return false;
        }


    }
}
