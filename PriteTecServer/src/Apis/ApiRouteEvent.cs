/*
 * Receives agent events at /hm/{id}/events and routes each by the eventManifest.eventType value in
 * its JSON body. ALERT is forwarded to the portal on a separate thread, INFO is only acknowledged,
 * MONITOR is stored as history, and any other type is refused. Every branch answers with an
 * ApiResponseModel JSON envelope.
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
    public class ApiRouteEvent: AbsApiRoute
    {
         
        [RestRoute(HttpMethod = HttpMethod.POST, PathInfo = @"/hm/[a-zA-Z0-9_-]*/events/?")]
        public IHttpContext Post(IHttpContext context)
        {
            IHttpResponse httpResponse = null;
            try
            {
                httpResponse = base.GetJsonResponse(context);

                string vid = context.Request.Url.Segments[2].Replace("/", ""); 
                string payloadString = context.Request.Payload;
                // Empty when the body is missing, is not JSON or lacks eventManifest.eventType;
                // the check below then answers ERROR_NO_SERVER_ID for that case as well as for an
                // empty id.
                string eventType = GetEventTypeValue(payloadString);

                Common.NcLogger.Debug(logger, vid);
                Common.NcLogger.Debug(logger, payloadString);
                Common.NcLogger.Debug(logger, eventType);

                if (string.IsNullOrEmpty(vid) || string.IsNullOrEmpty(eventType))
                {
                    Common.NcLogger.Error(logger, "Vid or EventType is null : " + context.Request.Url.ToString());
                    httpResponse.SendResponse(ApiResponseModel.GetJsonResponse(ApiResponseCode.ERROR_NO_SERVER_ID));
                    return context;
                }
                
                // The type was upper-cased, so "alert", "Alert" and "ALERT" all land here. The
                // forward runs on its own thread, so SUCCESS is sent without waiting for the
                // portal call and its outcome never reaches the client.
                if ("ALERT" == eventType)
                {
                    new System.Threading.Thread(() =>
                    {
                        SendAlertEvent(payloadString);
                    }).Start();
                    
                    httpResponse.SendResponse(ApiResponseModel.GetJsonResponse(ApiResponseCode.SUCCESS));
                    return context;
                }
                else if ("INFO" == eventType)
                {
                    httpResponse.SendResponse(ApiResponseModel.GetJsonResponse(ApiResponseCode.SUCCESS));
                    return context;
                }
                else if ("MONITOR" == eventType)
                { 
                    // The raw payload string is passed on unparsed; how it is stored is up to the
                    // data service.
                    bool addResult = DataServiceFactory.CreateMonitorHistoryDataService().Add(payloadString);
                    if(addResult)
                    {
                        httpResponse.SendResponse(ApiResponseModel.GetJsonResponse(ApiResponseCode.SUCCESS));

                    }
                    else
                    {
                        httpResponse.SendResponse(ApiResponseModel.GetJsonResponse(ApiResponseCode.ERROR_PROCESS));
                    }

                    NcLogger.Debug(logger, "Add result :" + addResult);
                    return context;
                }
                // Reached for any type other than the three above, for example "WARN".
                httpResponse.SendResponse(ApiResponseModel.GetJsonResponse(ApiResponseCode.ERROR_INVAILD_REQUEST));
                return context;

                 

            }
            catch (Exception e)
            {
                if (httpResponse != null)
                {
                    httpResponse.SendResponse(ApiResponseModel.GetJsonResponse(ApiResponseCode.ERROR_PROCESS));
                }
                NcLogger.Debug(logger, e.StackTrace);
            }
            return context;
        }
        /// <summary>
        /// Logs the payload and passes it unchanged to a new PortalProxyService instance; it is
        /// called only from the ALERT branch's thread.
        /// </summary>
        private void SendAlertEvent(string payload)
        {
            Common.NcLogger.Debug(logger, "-------------------- ALERT ----------------------- ");
            Common.NcLogger.Debug(logger, "Send Alert Event : " + payload);
            Common.NcLogger.Debug(logger, "-------------------- ALERT ----------------------- "); 
            PortalProxyService.NewInstance().SendAlert(payload);
        }

    }
}
