/*
 * Key/value pair for one setting; ReportResult.GetValue searches a list of these by Key.
 */
namespace PriteTec.Server.Services.Model {
    public class ConfigValue {
        string key;
        string value;
        public string Key {
            get { return key; }
            set { key = value; }
        }
        public string Value {
            get { return value; }
            set { this.value = value; }
        }
    }
}
