/*
 * Sends monitoring data to the portal after getting an access token from GpLicenseProxyService.
 * SendAlert posts one alert synchronously with a freshly renewed token. SendMonitorValues posts a
 * batch as a JSON array and, on success code 10000, applies the reporting intervals the portal
 * returns. The agent interval goes into the agent config database, and a changed server interval
 * is stored in ReportConfigManager and restarts ScheduledReportTask. The static renewToken flag
 * carries token state between calls: a token-expired or token-invalid reply sets it, and the next
 * batch then asks for a renewed token.
 */
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading.Tasks;
using Grapevine.Client;
using PriteTec.Common;
using PriteTec.Server.Configs;
using PriteTec.Server.Services.Data;
using Newtonsoft.Json.Linq;
using NLog;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;

namespace PriteTec.Server.Services {
    public class PortalProxyService {
        private static Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Shared by all instances. It is cleared after each token fetch that returns a value, and
        /// only SendMonitorValues reads it.
        /// </summary>
        private static bool renewToken = false;

        public static PortalProxyService NewInstance() {
            return new PortalProxyService();
        }

        private bool CanSend(List<string> values) {
            if( values == null || values.Count == 0 ) {
                return false;
            }

            // This only reports that some network interface is up, not that the portal can be
            // reached.
            bool isNetwork = NetworkInterface.GetIsNetworkAvailable();
            if( !isNetwork ) {
                NcLogger.Warn(logger, "Network is offlined");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Joins the values verbatim inside brackets without escaping, so each must already be
        /// valid JSON. For example, {"a":1} and {"b":2} become [{"a":1},{"b":2}]. An empty list
        /// gives an empty string, but callers have already rejected that case through CanSend.
        /// </summary>
        private string jsonString(List<string> values) {
            if( values == null || values.Count == 0 ) {
                return string.Empty;
            }

            StringBuilder sb = new StringBuilder(8192);
            sb.Append("[");

            for( int i = 0; i < values.Count; i++ ) {
                sb.Append(values[i]);
                if( i < values.Count - 1 ) {
                    sb.Append(",");
                }
            }

            sb.Append("]");

            return sb.ToString();
        }

        private bool CanSendAlert(string value) {
            if( string.IsNullOrEmpty(value) ) {
                return false;
            }
            // The value is wrapped in a one-element list only to reuse the network check in
            // CanSend.
            var values = new List<string>() { value };
            if( !CanSend(values) ) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// POST {POST_URL} HTTP/1.1
        /// x-garrovia-access-token: {RETURNED_ACCESS_TOKEN}
        /// 
        /// [
        /// {... 반복}
        /// ]
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool SendAlert(string value) {
            if( !CanSendAlert(value) ) {
                NcLogger.Debug(logger, "Can not send alert message !!");
                return false;
            }

            // Alerts always request a renewed token, whatever renewToken holds.
            var accessToken = GpLicenseProxyService.GetAccessToken(true);
            if( string.IsNullOrEmpty(accessToken) ) {
                NcLogger.Error(logger, "AccessToken is empty !!");
                return false;
            }

            renewToken = false;

            var client = PortalClientFactory.CreatePortalClient();
            var request = PortalClientFactory.CreatePostAlertRequest(accessToken);

            // The value is sent as given, not wrapped in an array.
            request.Payload = value;

            try {
                // A Grapevine error is logged and reported as false. Otherwise the reply body is
                // logged but not parsed, and any reply counts as sent.
                var response = client.Execute(request);
                if( response.ReturnedError ) {
                    NcLogger.Error(logger, response.Error);
                    return false;
                }

                NcLogger.Debug(logger, "ALERT RESULT : " + response.GetContent());

                return true;
            }
            catch( Exception ex ) {
                NcLogger.Error(logger, ex.StackTrace);
            }

            return false;
        }

        /// <summary>
        /// x-garrovia-access-token;
        /// POST [{}{}{}] => Array Json String
        /// </summary>
        /// <param name="values"></param>
        /// <returns></returns>
        public async Task<bool> SendMonitorValues(List<string> values) {
            if( !CanSend(values) ) {
                NcLogger.Debug(logger, "Can not send alert message !!");
                return false;
            }

            // The first attempt honours renewToken. An empty token triggers one retry that forces
            // renewal before the method gives up.
            var accessToken = await GpLicenseProxyService.GetAccessTokenWithHttpClient(renewToken);
            if( string.IsNullOrEmpty(accessToken) ) {
                NcLogger.Error(logger, "AccessToken is empty !!");
                accessToken = await GpLicenseProxyService.GetAccessTokenWithHttpClient(true);
                if( string.IsNullOrEmpty(accessToken) ){
                    NcLogger.Error(logger, "AccessToken is empty 2 !");
                    return false;
                }
            }
            renewToken = false;

            var jsonString = this.jsonString(values);
            NcLogger.Debug(logger, "-------------------------------------------------------------");
            NcLogger.Debug(logger, " VERSION : " + Assembly.GetExecutingAssembly().GetName().Version?.ToString());
            NcLogger.Debug(logger, "-------------------------------------------------------------");
            NcLogger.Debug(logger, " URL : " + PortalClientFactory.GetHttpClientForBatchUrl());
            NcLogger.Debug(logger, "-------------------------------------------------------------");
            // Only the token's length is logged, not the token.
            NcLogger.Debug(logger, " TOKEN LENGTH : " + accessToken.Length.ToString());
            NcLogger.Debug(logger, "-------------------------------------------------------------");
            // The full request body goes to the debug log.
            NcLogger.Debug(logger, " REQ VALUE : " + jsonString);
            NcLogger.Debug(logger, "-------------------------------------------------------------");

            try
            {
                var url = PortalClientFactory.GetHttpClientForBatchUrl();

                NcLogger.Debug(logger, " DEBUG 1 : " + url);
                
                // The using declarations dispose the response, client and content when the method
                // exits, in reverse order of declaration.
                using var httpcontent = new StringContent(jsonString, Encoding.UTF8, "application/json");
                using var httpClient = PortalClientFactory.CreateHttpClientWithToken(accessToken);
                using var batchResponse = await httpClient.PostAsync(url, httpcontent);

                // The body is read before the status check so it can be parsed on success. A
                // non-success status returns false, and the batch stays queued.
                string json = await batchResponse.Content.ReadAsStringAsync();
                if (!batchResponse.IsSuccessStatusCode)
                {
                    NcLogger.Error(logger, batchResponse.ToStringExt());
                    NcLogger.Error(logger, batchResponse.ReasonPhrase.ToString());
                    return false;
                }

                NcLogger.Debug(logger, "UPLOAD API RESULT : " + json);

                JObject jobj = JObject.Parse(json);
                // A missing code field converts to 0 and falls through to the failure branch.
                int code = Convert.ToInt32(jobj["code"]);
                // Setting renewToken does not retry the send now. The method still returns false,
                // the tick stops, and the next tick fetches a renewed token.
                if (code == 11005 /*Token expired*/ || code == 11003 /*token invalid*/ )
                {
                    renewToken = true;
                }

                if (code == 10000)
                {
                    // The reply's data array must have at least two entries. With fewer, the
                    // indexer throws, and the catch below turns that into false.
                    var key1 = (string)jobj["data"][0]["key"];
                    var key2 = (string)jobj["data"][1]["key"];

                    // set default 5 mintues
                    var monitorValue = 300000L;
                    // Like monitorValue, this defaults to 300000 ms (five minutes) and keeps that
                    // value when neither entry carries the matching key.
                    var serverValue = 300000L;

                    // Either entry may carry either key. For data [{serverReportingFrequency,
                    // 600000}, {agentReportingFrequency, 120000}], monitorValue becomes 120000 and
                    // serverValue 600000. A value that is not a whole number makes long.Parse
                    // throw.
                    if ("agentReportingFrequency" == key1)
                    {
                        monitorValue = long.Parse((string)jobj["data"][0]["value"]);
                    }
                    else if( "agentReportingFrequency" == key2 )
                    {
                        monitorValue = long.Parse((string)jobj["data"][1]["value"]);
                    }

                    if ("serverReportingFrequency" == key1 )
                    {
                        serverValue = long.Parse((string)jobj["data"][0]["value"]);
                    }
                    else if( "serverReportingFrequency" == key2 )
                    {
                        serverValue = long.Parse((string)jobj["data"][1]["value"]);
                    }                        

                    // UpdateAgentReportInterval rejects values of 30000 or less, and its result is
                    // only logged.
                    var updateResult = DataServiceFactory.CreateAgentConfigDataService().UpdateAgentReportInterval(monitorValue);
                    var curServerValue = ReportConfigManager.GetInstance().GetServerReportInterval();

                    // The task is restarted only on an actual change, because a restart disposes
                    // the timer and creates a new one.
                    if (curServerValue != serverValue)
                    {
                        ReportConfigManager.GetInstance().SetServerReportInterval(serverValue);
                        MonitorServerManager.GetInstance().RestartReportTask();
                    }
                    else
                    {
                        NcLogger.Debug(logger, "------------------------------------------------------");
                        NcLogger.Debug(logger, "No change ");
                    }

                    NcLogger.Debug(logger, "------------------------------------------------------");
                    NcLogger.Debug(logger, "A value and result  : " + monitorValue.ToString() + " : " + updateResult.ToString());
                    NcLogger.Debug(logger, "S orignial : " + curServerValue.ToString() + " , server value : " + serverValue.ToString());
                    NcLogger.Debug(logger, "------------------------------------------------------");
                    

                    return true;
                }
                else
                {
                  // Any other code, including the token codes above, counts as a failed send, so
                  // the batch is not deleted.
                  NcLogger.Warn(logger, "SEND MONITOR VALUE RESULT : " + json);
                  return (false);
                }


            }
            catch (Exception ex)
            {
                NcLogger.Error(logger, "------------------------------------------------------");
                NcLogger.Error(logger, ex.StackTrace);
                NcLogger.Error(logger, "------------------------------------------------------");
            }
      
            return false;
        }


    }
}
