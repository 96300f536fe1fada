/*
 * One stored alert: its value as a string and its timestamp.
 */
namespace PriteTec.Common.Db.Records
{
    public class AlertRecord
    {
        public int Id { get; set; }
        public long TimeStamp { get; set; }
        public string AlertValue { get; set; }
    }
}
