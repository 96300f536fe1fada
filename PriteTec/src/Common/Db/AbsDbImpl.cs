namespace PriteTec.Common.Db
{
    /// <summary>
    /// Base of the LiteDB stores: the database file and the collection each store works on. The file
    /// is opened shared (several instances and threads wait for its lock) and compares strings
    /// ordinally, as LiteDB 4 did.
    /// </summary>
    public abstract class AbsDbImpl
    {
        protected string dbName;
        protected string dbTableName;

        protected AbsDbImpl(string dbName, string tableName)
        {
            this.dbName = "Filename=" + dbName + ";Connection=shared;Collation=en-US/Ordinal";
            this.dbTableName = tableName;
        }
    }
}
