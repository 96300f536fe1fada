/*
 * Base for the data services: it holds the database and table names and gives subclasses a
 * seven-day cutoff for purging history.
 */
using NLog;
using PriteTec.Common;
using PriteTec.Common.Utils;
using PriteTec.Common.Db.Records;

namespace PriteTec.Server.Services.Data {
    public class AbsDataService {
        /// <summary>
        /// ONE_DAY is 86,400,000 milliseconds, so SEVEN_DAYS is 604,800,000.
        /// </summary>
        protected const long ONE_DAY = 24 * 60 * 60 * 1000;
        protected const long SEVEN_DAYS = 7 * ONE_DAY;
        protected string dbName;
        protected string tableName;
        protected Logger logger = LogManager.GetCurrentClassLogger();

        public AbsDataService(string dbName, string tableName) {
            this.dbName = dbName;
            this.tableName = tableName;
        }

        protected long GetMinTimestmap() {
            return DateTimeConverter.GetCurrentUnixTime() - SEVEN_DAYS;
        }
     }
}
