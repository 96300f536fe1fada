/*
 * Keeps alert records in a LiteDB collection and adds, reads, deletes and prunes them. Each
 * operation opens the database file named by the inherited dbName, reaches the collection named by
 * dbTableName through GetCollection, and disposes the database before returning, so no connection
 * is held between calls. Add checks for null and hands the record to Insert; GetAll calls
 * GetRecords with no practical limit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NLog;
using LiteDB;
using PriteTec.Common;
using PriteTec.Common.Db.Records;

namespace PriteTec.Common.Db
{
    public class AlertHistoryDbImpl : AbsDbImpl
    {
        static private NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        public static AlertHistoryDbImpl NewInstance(string dbName, string tableName)
        {
            return new AlertHistoryDbImpl(dbName, tableName);
        }

        public AlertHistoryDbImpl(string dbName, string tableName) : base(dbName, tableName)
        {

        }

        public bool Add(AlertRecord record)
        {
            // A null record is logged as an error and false is returned before any file is opened.
            if (record == null)
            {
                NcLogger.Error(logger, "record is null");
                return false;
            }

            return Insert(record);
        }

        public List<AlertRecord> GetAll()
        {
            return GetRecords(int.MaxValue);
        }

        public List<AlertRecord> GetRecords(int count)
        {
            // Zero or a negative count gives an empty list without opening the database.
            if (count <= 0)
            {
                return new List<AlertRecord>();
            }

            using (var db = new LiteDatabase(dbName))
            {
                // Skips none and takes at most count records, so count 5 over 12 stored records
                // yields 5.
                IEnumerable<AlertRecord> r = GetCollection(db).Find(Query.All(), 0, count);

                NcLogger.Debug(logger, "-----------------------------");
                if (r != null)
                {
                    NcLogger.Debug(logger, "RESULT : " + r.Count().ToString());
                }
                NcLogger.Debug(logger, "-----------------------------");

                if (r == null || r.Count() == 0)
                {
                    return new List<AlertRecord>();
                }

                // The list is built while the database is still open inside the using block.
                return r.ToList<AlertRecord>();
            }
        }

        public bool Delete(int id)
        {
            using (var db = new LiteDatabase(dbName))
            {
                // True only when at least one record with this id was removed.
                if (GetCollection(db).DeleteMany(x => x.Id == id) > 0)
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
               // Removal is strictly older than timeStamp: Clear(1000) removes a record stamped
               // 999 but keeps one stamped 1000, and the number removed is returned.
               return GetCollection(db).DeleteMany(x => x.TimeStamp < timeStamp);
            }
        }

        private ILiteCollection<AlertRecord> GetCollection(LiteDatabase db)
        {
            return db.GetCollection<AlertRecord>(dbTableName);
        }

        private bool Insert(AlertRecord record)
        {
            using (var db = new LiteDatabase(dbName))
            {
                // Counts as success only when the id returned for the inserted record is positive.
                if (GetCollection(db).Insert(record) > 0)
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
                if (GetCollection(db).FindOne(x => x.Id == id) != null)
                    return true;
            }

            return false;
        }
    }
}
