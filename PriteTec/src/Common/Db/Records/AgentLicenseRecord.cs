/*
 * Stored licence flag for one server id, with the timestamp of the record.
 */
namespace PriteTec.Common.Db.Records
{
    public class AgentLicenseRecord
    {
        public int Id { get; set; }
        public string VSpaceServerId { get; set; }
        public bool License { get; set; }
        public long TimeStamp { get; set; }
    }
}
