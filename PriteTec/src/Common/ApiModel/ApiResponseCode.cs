/*
 * Result codes for API answers; 0 means success, and each name doubles as the answer's message
 * text.
 */
namespace PriteTec.Common.ApiModel
{
    public enum ApiResponseCode
    {
        SUCCESS = 0,
        ERROR_NO_SERVER_ID = 1,
        ERROR_NO_PAYLOAD = 2,
        ERROR_NO_DATA = 3,
        ERROR_INVALID_THRESHOLD = 4,
        ERROR_PROCESS = 5,
        ERROR_INVAILD_REQUEST = 6
    }
}
