namespace PriteTec.Common.Db
{
    /// <summary>
    /// Base of the LiteDB stores: the database file and the collection each store works on.
    /// </summary>
    public abstract class AbsDbImpl
    {
        protected string dbName;
        protected string dbTableName;

        protected AbsDbImpl(string dbName, string tableName)
        {
            this.dbName = dbName;
            this.dbTableName = tableName;
        }
    }
}
