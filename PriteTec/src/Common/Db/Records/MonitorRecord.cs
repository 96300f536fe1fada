/*
 * One stored monitor sample: its value as a string and its timestamp.
 */
namespace PriteTec.Common.Db.Records
{
    public class MonitorRecord
    {
        public int Id { get; set; }
        public long TimeStamp { get; set; }
        public string MonitorValue { get; set; }
    }
}
