/*
 * Serves one server's agent settings over REST at /hm/{id}/config. Each handler takes the id from
 * the third URL segment, answers with an ApiResponseModel JSON envelope and turns any exception
 * into ERROR_PROCESS. GET returns the stored record and, when none exists, stores and returns a
 * default one. POST and PUT save a record from the body after stamping it with the URL id and the
 * current agent report interval from ReportConfigManager. DELETE removes the record.
 */
using Grapevine.Interfaces.Server;
using Grapevine.Server;
using Grapevine.Server.Attributes;
using Grapevine.Shared;
using PriteTec.Common;
using PriteTec.Common.ApiModel;
using PriteTec.Common.Db.Records;
using PriteTec.Common.Utils;
using PriteTec.Server.Configs;
using PriteTec.Server.Services;
using PriteTec.Server.Services.Data;
using Newtonsoft.Json;
using System;
using System.Web;

namespace PriteTec.Server.Apis
{
    [RestResource]
    public class ApiRouteAgentConfig: AbsApiRoute
    {
        
        [RestRoute(HttpMethod = HttpMethod.GET, PathInfo = @"/hm/[a-zA-Z0-9_-]*/config/?")]
        public IHttpContext Get(IHttpContext context)
        {
            // Held outside the try so the catch can still send ERROR_PROCESS; it is null there
            // only if GetJsonResponse itself threw.
            IHttpResponse httpResponse = null;
            string responseJson = string.Empty;
            try
            {
                httpResponse = base.GetJsonResponse(context);

                // For /hm/srv-01/config, Url.Segments is "/", "hm/", "srv-01/", "config", so this
                // gives "srv-01"; because the route pattern uses *, /hm//config also matches, the
                // segment is "/" and the id becomes "", which the check below catches.
                string sid = context.Request.Url.Segments[2].Replace("/", "");

                if (string.IsNullOrEmpty(sid))
                {
                    NcLogger.Error(logger, context.Request.Url.ToString());
                    httpResponse.SendResponse(ApiResponseModel.GetJsonResponse(ApiResponseCode.ERROR_NO_SERVER_ID));
                    return context;
                }


                AgentConfigRecord record = DataServiceFactory.CreateAgentConfigDataService().Get(sid);
                if (record == null)
                {
                    // First request for an unknown id: a default record is built whose values pass
                    // IsValidAgentConfig (120000 > 5000, 300000 > 30000), with TimeStamp set 60000
                    // below the current Unix time.
                    AgentConfigRecord defaultRecord = new AgentConfigRecord()
                    {
                        VSpaceServerId = sid,
                        CpuUsage = 75, MemoryUsage = 75, DiskUsage = 75, SessionCount = 30,
                        AlertInterval = 1000 * 60 * 2,
                        MonitorInterval = 1000 * 60 * 5,
                        ReportInterval = 1000 * 60 * 5,
                        TimeStamp = DateTimeConverter.GetCurrentUnixTime() - 1000*60
                    };
                    DataServiceFactory.CreateAgentConfigDataService().Add(defaultRecord);


                    // The reply carries defaultRecord itself, so the caller gets usable settings
                    // on its first request.
                    responseJson = ApiResponseModel.GetJsonResponse(ApiResponseCode.SUCCESS, defaultRecord);
                    httpResponse.SendResponse(responseJson);
                    return context; 
                }

                // A stored record that fails validation is not sent; it is logged and the caller
                // gets ERROR_INVALID_THRESHOLD instead.
                if(!IsValidAgentConfig(record))
                {
                    NcLogger.Error(logger, record.ToStringExt());
                    httpResponse.SendResponse(ApiResponseModel.GetJsonResponse(ApiResponseCode.ERROR_INVALID_THRESHOLD));
                    return context;
                }

                responseJson = ApiResponseModel.GetJsonResponse(ApiResponseCode.SUCCESS, record);
                // An empty serialization is replaced by ERROR_PROCESS, so the client gets an error
                // code rather than an empty body.
                if (responseJson == null || responseJson.Length == 0)
                {
                    responseJson = ApiResponseModel.GetJsonResponse(ApiResponseCode.ERROR_PROCESS);
                }
                httpResponse.SendResponse(responseJson);

                return context;
            }
            catch (Exception e)
            {
                if (httpResponse != null)
                {
                    httpResponse.SendResponse(ApiResponseModel.GetJsonResponse(ApiResponseCode.ERROR_PROCESS));
                }
                NcLogger.Error(logger, e.StackTrace);
            }
            finally
            {
                // Runs on every exit, including the early returns; on those paths responseJson is
                // still the empty string set above, so an empty debug line is written.
                if(responseJson != null)
                {
                    NcLogger.Debug(logger, responseJson); 
                }
            }
            return context;

        }

        

        [RestRoute(HttpMethod = HttpMethod.POST, PathInfo = @"/hm/[a-zA-Z0-9_-]*/config/?")]
        public IHttpContext Post(IHttpContext context)
        {
            IHttpResponse httpResponse = null;
            Common.NcLogger.Debug(logger, "-------------------- HM THRESHOLD CHANGE STARTED ----------------------------");
            try
            {
                httpResponse = base.GetJsonResponse(context);

                string sid = context.Request.Url.Segments[2].Replace("/", "");
                string payloadString = context.Request.Payload;

                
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
                Common.NcLogger.Debug(logger, "sid : " + sid);
                Common.NcLogger.Debug(logger, "sid : " + sid);
                Common.NcLogger.Debug(logger, "payload : " + payloadString);
                Common.NcLogger.Debug(logger, "-------------------------------------------------");
                // The body is deserialized, then its id is replaced with the one from the URL and
                // its ReportInterval with the process-wide agent interval, so the client cannot
                // set either value.
                AgentConfigRecord record = JsonUtil.Deserialize<AgentConfigRecord>(payloadString);
                record.VSpaceServerId = sid;
                record.ReportInterval = ReportConfigManager.GetInstance().GetAgentReportInterval();

                // Validation sees the record after those overrides; for example a body with
                // MonitorInterval 30000 is rejected because the limit is strictly greater than
                // 30000.
                if(!IsValidAgentConfig(record))
                {
                    httpResponse.SendResponse(ApiResponseModel.GetJsonResponse(ApiResponseCode.ERROR_INVALID_THRESHOLD));
                    return context;
                } 

                // Add reports its outcome as a bool; false is answered with ERROR_PROCESS rather
                // than raised as an exception.
                bool addResult = DataServiceFactory.CreateAgentConfigDataService().Add(record);
                if (addResult)
                {

                    httpResponse.SendResponse(ApiResponseModel.GetJsonResponse(ApiResponseCode.SUCCESS));
                }
                else
                { 
                    httpResponse.SendResponse(ApiResponseModel.GetJsonResponse(ApiResponseCode.ERROR_PROCESS));
                }
                Common.NcLogger.Debug(logger, "ADD RESULT : " + addResult);
            }
            catch (Exception e)
            {
                NcLogger.Error(logger, e.StackTrace);
                if (httpResponse != null)
                {
                    httpResponse.SendResponse(ApiResponseModel.GetJsonResponse(ApiResponseCode.ERROR_PROCESS));
                }
                 
            }
            // Written after the try and catch, so it appears after a finished or failed write; the
            // early returns above skip it.
            Common.NcLogger.Debug(logger, "-------------------- HM THRESHOLD CHANGE ENDED ----------------------------");
            return context;
        }

        [RestRoute(HttpMethod = HttpMethod.PUT, PathInfo = @"/hm/[a-zA-Z0-9_-]*/config/?")]
        public IHttpContext Put(IHttpContext context)
        {
            // PUT is handled exactly as POST, so both go through the same validation and the same
            // Add call.
            return Post(context);
        }

        [RestRoute(HttpMethod = HttpMethod.DELETE, PathInfo = @"/hm/[a-zA-Z0-9_-]*/config/?")]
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

                // The data service's bool alone picks SUCCESS or ERROR_PROCESS; whether an id with
                // no record counts as a failure is decided there.
                bool deleteResult = DataServiceFactory.CreateAgentConfigDataService().Delete(sid);
                if (deleteResult)
                {
                    httpResponse.SendResponse(ApiResponseModel.GetJsonResponse(ApiResponseCode.SUCCESS));
                }
                else
                {
                    httpResponse.SendResponse(ApiResponseModel.GetJsonResponse(ApiResponseCode.ERROR_PROCESS));
                }

                return context;

            }
            catch (Exception e)
            {
                NcLogger.Error(logger, e.StackTrace);
                if (httpResponse != null)
                {
                    httpResponse.SendResponse(ApiResponseModel.GetJsonResponse(ApiResponseCode.ERROR_PROCESS));
                }
                
            }
            return context;
        }

       
    }
}
