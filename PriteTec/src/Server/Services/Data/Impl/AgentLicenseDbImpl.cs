/*
 * Keeps agent license records in a LiteDB collection, opening a LiteDatabase on dbName in each
 * method and disposing it on return. AddOrUpdate reads the stored entity with Get. It then either
 * edits that entity and writes it back through Update, or inserts the new record with Insert,
 * which also ensures an index on VSpaceServerId. Missing data comes back as null, false or an
 * empty list.
 */
using LiteDB;
using PriteTec.Common;
using PriteTec.Common.Db;
using PriteTec.Common.Db.Records;
using PriteTec.Common.Utils;
using System.Collections.Generic;
using System.Linq;

namespace PriteTec.Server.Services.Data.Impl
{
    public class AgentLicenseDbImpl : AbsDbImpl
    {
        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        public static AgentLicenseDbImpl NewInstance(string dbName, string tableName)
        {
            return new AgentLicenseDbImpl(dbName, tableName);
        }

        public AgentLicenseDbImpl(string dbName, string tableName) : base(dbName, tableName)
        {
        }

        /// <summary>
        /// On a match, only License and TimeStamp change, with TimeStamp set to the current Unix
        /// time. The stored entity keeps its own Id, so Update finds it. A new record is inserted
        /// as given, so its TimeStamp is whatever the caller set.
        /// </summary>
        public bool AddOrUpdate(AgentLicenseRecord record)
        {
            if (record == null || string.IsNullOrEmpty(record.VSpaceServerId))
            {
                NcLogger.Error(logger, "record or vid is null");
                return false;
            }
            AgentLicenseRecord entity = Get(record.VSpaceServerId);
            if (entity != null)
            {
                entity.VSpaceServerId = record.VSpaceServerId;
                entity.License = record.License;
                entity.TimeStamp = DateTimeConverter.GetCurrentUnixTime();

                return Update(entity);
            }
            else
            {
                return Insert(record);
            }
        }

        /// <summary>
        /// There is no empty-collection check here. FindOne returns the first match or null.
        /// </summary>
        public AgentLicenseRecord Get(string vid)
        {
            using (var db = new LiteDatabase(dbName))
            {
                return GetCollection(db).FindOne(x => x.VSpaceServerId == vid);
            }
        }

        public List<AgentLicenseRecord> GetAll()
        {
            using (var db = new LiteDatabase(dbName))
            {
                IEnumerable<AgentLicenseRecord> result = GetCollection(db).FindAll();
                NcLogger.Debug(logger, "-----------------------------");
                if (result != null)
                {
                    NcLogger.Debug(logger, "RESULT : " + result.Count().ToString());
                }
                NcLogger.Debug(logger, "-----------------------------");
                // When there are no records, callers get an empty list rather than null.
                if (result == null || result.Count() == 0)
                {
                    return new List<AgentLicenseRecord>();
                }

                return result.ToList();
            }
        }

        /// <summary>
        /// Matching is by record.Id; VSpaceServerId is only checked for being non-empty.
        /// </summary>
        public bool Update(AgentLicenseRecord record)
        {
            if (record == null || string.IsNullOrEmpty(record.VSpaceServerId))
            {
                NcLogger.Error(logger, "record or vid is null");
                return false;
            }

            using (var db = new LiteDatabase(dbName))
            {
                return GetCollection(db).Update(record);
            }
        }

        public bool Delete(string vid)
        {
            using (var db = new LiteDatabase(dbName))
            {
                // Every record with this id is removed. Returns true when at least one record was
                // removed.
                int deleteCount = GetCollection(db).DeleteMany(x => x.VSpaceServerId == vid);
                if (deleteCount > 0)
                {
                    return true;
                }
            }
            return false;
        }

        private ILiteCollection<AgentLicenseRecord> GetCollection(LiteDatabase db)
        {
            return db.GetCollection<AgentLicenseRecord>(dbTableName);
        }

        private bool Insert(AgentLicenseRecord record)
        {
            using (var db = new LiteDatabase(dbName))
            {
                ILiteCollection<AgentLicenseRecord> col = GetCollection(db);
                // The insert counts as a success only when the id returned by Insert, converted to
                // int, is positive.
                int result = (int)col.Insert(record);
                // The index is created on the first insert and left unchanged afterwards.
                col.EnsureIndex(x => x.VSpaceServerId);
                if (result > 0)
                {
                    return true;
                }
            }
            return false;
        }

        private bool IsExist(string vid)
        {
            using (var db = new LiteDatabase(dbName))
            {
                if (GetCollection(db).FindOne(x => x.VSpaceServerId == vid) != null)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
