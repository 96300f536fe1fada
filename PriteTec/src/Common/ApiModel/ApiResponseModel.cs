/*
 * Wraps a result code and optional data in one JSON answer body, serialized with camelCase keys.
 */
using PriteTec.Common.Utils;

namespace PriteTec.Common.ApiModel
{
    /// <summary>
    /// The body of every API answer: {"code":0,"message":"SUCCESS","data":{...}}.
    /// </summary>
    public class ApiResponseModel
    {
        public int Code { get; set; }
        public string Message { get; set; }
        public object Data { get; set; }

        /// <summary>
        /// Message is the enum name, so ERROR_NO_DATA gives code 3 with message "ERROR_NO_DATA";
        /// data left null is still written as null.
        /// </summary>
        public static string GetJsonResponse(ApiResponseCode code, object data = null)
        {
            return JsonUtil.Serialize(new ApiResponseModel { Code = (int)code, Message = code.ToString(), Data = data });
        }
    }
}
