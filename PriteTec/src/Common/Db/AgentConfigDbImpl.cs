/*
 * Stores agent configuration records in a LiteDB collection named by dbTableName, looked up by
 * VSpaceServerId. Each method opens its own LiteDatabase on dbName and disposes it before
 * returning. AddOrUpdate calls Get and then either Update or Insert, copying the stored Id across
 * so the update reaches the existing document. Insert also ensures an index on VSpaceServerId.
 */
using LiteDB;
using PriteTec.Common;
using PriteTec.Common.Db;
using PriteTec.Common.Db.Records;
using PriteTec.Common.Utils;
using System.Collections.Generic;
using System.Linq;

namespace PriteTec.Common.Db
{
    public class AgentConfigDbImpl : AbsDbImpl
    {
        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        public static AgentConfigDbImpl NewInstance(string dbName, string tableName)
        {
            return new AgentConfigDbImpl(dbName, tableName);
        }

        public AgentConfigDbImpl(string dbName, string tableName) : base(dbName, tableName)
        {
        }

        /// <summary>
        /// Returns false for a null record or an empty VSpaceServerId. If a record with that id
        /// already exists, its Id is copied onto the incoming record, because Update matches
        /// documents by Id; without this step the update finds nothing and returns false. Otherwise
        /// the record is inserted as a new document.
        /// </summary>
        public bool AddOrUpdate(AgentConfigRecord record)
        {
            if (record == null || string.IsNullOrEmpty(record.VSpaceServerId))
            {
                NcLogger.Error(logger, "record or vid is null");
                return false;
            }
            AgentConfigRecord entity = Get(record.VSpaceServerId);
            if (entity != null)
            {
                record.Id = entity.Id;
                return Update(record);
            }
            else
            {
                return Insert(record);
            }
        }

        /// <summary>
        /// Writes the same ReportInterval to every stored record. ToList loads all documents before
        /// the loop starts writing. Returns false only when the collection is empty, and true
        /// otherwise, whatever each Update returns.
        /// </summary>
        public bool UpdateAllAgentReportInterval(long value)
        {
            using (var db = new LiteDatabase(dbName))
            {
                ILiteCollection<AgentConfigRecord> col = GetCollection(db);
                IEnumerable<AgentConfigRecord> result = col.FindAll().ToList();
                if (result == null || result.Count() == 0)
                {
                    return false;
                }

                foreach (AgentConfigRecord entity in result)
                {
                    entity.ReportInterval = value;
                    col.Update(entity);
                }

                return true;
            }
        }

        public AgentConfigRecord Get(string vSpaceServerId)
        {
            using (var db = new LiteDatabase(dbName))
            {
                // An empty collection returns null straight away. Otherwise FindOne returns the
                // first match or null, so if the id is duplicated only one record is seen.
                if (GetCollection(db).Count() == 0)
                {
                    return null;
                }
                return GetCollection(db).FindOne(x => x.VSpaceServerId == vSpaceServerId);
            }
        }

        public List<AgentConfigRecord> GetAll()
        {
            using (var db = new LiteDatabase(dbName))
            {
                IEnumerable<AgentConfigRecord> result = GetCollection(db).FindAll();
                NcLogger.Debug(logger, "-----------------------------");
                if (result != null)
                {
                    NcLogger.Debug(logger, " GetAll() count : " + result.Count().ToString());
                }
                NcLogger.Debug(logger, "-----------------------------");
                // When there are no records, callers get an empty list, never null.
                if (result == null || result.Count() == 0)
                {
                    return new List<AgentConfigRecord>();
                }

                return result.ToList();
            }
        }

        /// <summary>
        /// Update replaces the document whose Id equals record.Id and returns false if there is
        /// none. VSpaceServerId is only checked for emptiness here.
        /// </summary>
        public bool Update(AgentConfigRecord record)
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

        public bool Delete(string vSpaceServerId)
        {
            using (var db = new LiteDatabase(dbName))
            {
                // Removes every record with this id, so duplicates all go. Returns true when at
                // least one record was removed.
                int deleteCount = GetCollection(db).DeleteMany(x => x.VSpaceServerId == vSpaceServerId);
                if (deleteCount > 0)
                {
                    return true;
                }
            }
            return false;
        }

        private ILiteCollection<AgentConfigRecord> GetCollection(LiteDatabase db)
        {
            return db.GetCollection<AgentConfigRecord>(dbTableName);
        }

        private bool Insert(AgentConfigRecord record)
        {
            using (var db = new LiteDatabase(dbName))
            {
                ILiteCollection<AgentConfigRecord> col = GetCollection(db);
                // The id returned by Insert is converted to int, and the insert counts as a
                // success only if that id is positive.
                int result = (int)col.Insert(record);
                // Creates the VSpaceServerId index if it does not exist yet; later calls leave it
                // as it is.
                col.EnsureIndex(x => x.VSpaceServerId);
                if (result > 0)
                {
                    return true;
                }
            }
            return false;
        }

        private bool IsExist(string vSpaceServerId)
        {
            using (var db = new LiteDatabase(dbName))
            {
                if (GetCollection(db).FindOne(x => x.VSpaceServerId == vSpaceServerId) != null)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
