using System;
using PriteTec.Common.Utils;

namespace PriteTec.Common
{
    public static class ObjectExtensions
    {
        /// <summary>
        /// The object as JSON for log lines; its ToString() when it cannot be serialized.
        /// </summary>
        public static string ToStringExt(this object value)
        {
            try
            {
                return JsonUtil.Serialize(value);
            }
            catch (Exception)
            {
                return value.ToString();
            }
        }
    }
}
