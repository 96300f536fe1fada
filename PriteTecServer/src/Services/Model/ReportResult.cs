/*
 * Holds a result code and a list of ConfigValue settings, with a lookup by key.
 */
using System.Collections.Generic;

namespace PriteTec.Server.Services.Model {
    public class ReportResult {

        int code;
        List<ConfigValue> data;

        public int Code {
            get { return code; }
            set { code = value; }
        }

        public List<ConfigValue> Data {
            get { return data; }
            set { data = value; }
        }

        /// <summary>
        /// Returns the first entry whose Key matches exactly. It returns an empty string when the
        /// list is null or the key is absent, so an absent key cannot be told apart from an empty
        /// value.
        /// </summary>
        public string GetValue(string key) {
            if (data == null) {
                return string.Empty;
            }
            foreach(var conf in data) {
                if (key == conf.Key) {
                    return conf.Value;
                }
            }

            return string.Empty;
        }
    }
}
