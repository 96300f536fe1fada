/*
 * Stores, returns and removes a per-server license record at /hm/{id}/license, following the same
 * pattern as the config routes. The id comes from the third URL segment, every reply is an
 * ApiResponseModel JSON envelope, and any exception becomes ERROR_PROCESS. Unlike the config
 * handlers, the record is stored without a threshold check.
 */
using Grapevine.Interfaces.Server;
using Grapevine.Server;
using Grapevine.Server.Attributes;
using Grapevine.Shared;
using PriteTec.Common;
using PriteTec.Common.ApiModel;
using PriteTec.Common.Db.Records;
using PriteTec.Common.Utils;
using PriteTec.Server.Services.Data;
using System;
using System.Web;

namespace PriteTec.Server.Apis
{
    [RestResource]
    public class ApiRouteLicense : AbsApiRoute
    {
        [RestRoute(HttpMethod = HttpMethod.GET, PathInfo = @"/hm/[a-zA-Z0-9_-]*/license/?")]
        public IHttpContext Get(IHttpContext context)
        {

            // Set outside the try so the catch can answer once the JSON response has been
            // prepared.
            IHttpResponse httpResponse = null;
            try
            {
                httpResponse = base.GetJsonResponse(context);

                string sid = context.Request.Url.Segments[2].Replace("/", "");
                // This handler has no empty-id check: the id, even "", goes straight to the data
                // service, and a null result is answered with ERROR_NO_DATA rather than a default
                // record.
                AgentLicenseRecord record = DataServiceFactory.CreateAgentLicenseService().Get(sid);

                if (record != null)
                {
                    httpResponse.SendResponse(ApiResponseModel.GetJsonResponse(ApiResponseCode.SUCCESS, record));
                }
                else
                {
                    httpResponse.SendResponse(ApiResponseModel.GetJsonResponse(ApiResponseCode.ERROR_NO_DATA));
                }
            }
            catch (Exception e)
            {
                if (httpResponse != null)
                {
                    httpResponse.SendResponse(ApiResponseModel.GetJsonResponse(ApiResponseCode.ERROR_PROCESS));
                }
                NcLogger.Error(logger, e.StackTrace);
            }
            return context;

        }
        [RestRoute(HttpMethod = HttpMethod.POST, PathInfo = @"/hm/[a-zA-Z0-9_-]*/license/?")]
        public IHttpContext Post(IHttpContext context)
        {
            IHttpResponse httpResponse = null;
            try
            {
                httpResponse = base.GetJsonResponse(context);

                string sid = context.Request.Url.Segments[2].Replace("/", "");

                string payloadString = context.Request.Payload;
                // The id and the body must both be non-empty before any parsing; the id is checked
                // first, so a request missing both gets ERROR_NO_SERVER_ID.
                if (string.IsNullOrEmpty(sid))
                {
                    httpResponse.SendResponse(ApiResponseModel.GetJsonResponse(ApiResponseCode.ERROR_NO_SERVER_ID));
                    return context;
                }
                if (string.IsNullOrEmpty(payloadString))
                {
                    httpResponse.SendResponse(ApiResponseModel.GetJsonResponse(ApiResponseCode.ERROR_NO_PAYLOAD));
                    return context;
                }
                 
                Common.NcLogger.Debug(logger, "------------------------------------------------");
                Common.NcLogger.Debug(logger, "SID : " + sid);
                Common.NcLogger.Debug(logger, "PAYLOAD : " + payloadString);
                Common.NcLogger.Debug(logger, "-------------------------------------------------");
                // The id from the URL overwrites any id in the body, so the saved record carries
                // the path's server id.
                AgentLicenseRecord record = JsonUtil.Deserialize<AgentLicenseRecord>(payloadString);
                record.VSpaceServerId = sid;
                // Add's bool picks the reply: true gives SUCCESS, false gives ERROR_PROCESS.
                bool addResult = DataServiceFactory.CreateAgentLicenseService().Add(record);
                if (addResult)
                {

                    httpResponse.SendResponse(ApiResponseModel.GetJsonResponse(ApiResponseCode.SUCCESS));
                }
                else
                {
                    httpResponse.SendResponse(ApiResponseModel.GetJsonResponse(ApiResponseCode.ERROR_PROCESS));
                }

                // Logged after the reply has been sent, so the response is already out when the
                // record is written to the log.
                Common.NcLogger.Debug(logger, "RECORD : " + record.ToStringExt());
                Common.NcLogger.Debug(logger, "ADD RESULT : " + addResult);
            }
            catch (Exception e)
            {
                if (httpResponse != null)
                {
                    httpResponse.SendResponse(ApiResponseModel.GetJsonResponse(ApiResponseCode.ERROR_PROCESS));
                }
                NcLogger.Error(logger, e.StackTrace);
            }
            return context;

        }

        [RestRoute(HttpMethod = HttpMethod.DELETE, PathInfo = @"/hm/[a-zA-Z0-9_-]*/license/?")]
        public IHttpContext Delete(IHttpContext context)
        {

            IHttpResponse httpResponse = null;
            try
            {
                httpResponse = base.GetJsonResponse(context);

                string sid = context.Request.Url.Segments[2].Replace("/", "");

                if (string.IsNullOrEmpty(sid))
                {
                    httpResponse.SendResponse(ApiResponseModel.GetJsonResponse(ApiResponseCode.ERROR_NO_SERVER_ID));
                    return context;
                }

                // Removes the license for this id; the data service's bool alone picks SUCCESS or
                // ERROR_PROCESS.
                bool deleteResult = DataServiceFactory.CreateAgentLicenseService().Delete(sid);
                if (deleteResult)
                {
                    httpResponse.SendResponse(ApiResponseModel.GetJsonResponse(ApiResponseCode.SUCCESS));
                }
                else
                {
                    httpResponse.SendResponse(ApiResponseModel.GetJsonResponse(ApiResponseCode.ERROR_PROCESS));
                }
            }
            catch (Exception e)
            {
                if (httpResponse != null)
                {
                    httpResponse.SendResponse(ApiResponseModel.GetJsonResponse(ApiResponseCode.ERROR_PROCESS));
                }
                NcLogger.Error(logger, e.StackTrace);
            }
            return context;
        }
    }
}
