/*
 * Builds the HTTP clients and requests used to talk to the portal. The host is read from the
 * registry through PortalApiServerUrlReader on every call rather than cached. The alert path uses
 * Grapevine clients and requests, while the monitor batch path uses a plain HttpClient and a full
 * HTTPS URL. Both put the access token in the x-garrovia-access-token header.
 */
using Grapevine.Client;
using Grapevine.Shared;
using PriteTec.Server.Configs;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;


namespace PriteTec.Server.Services {
    public class PortalClientFactory {
        /// <summary>
        /// Scheme and port are fixed to HTTPS on 443; only the host comes from configuration, and a
        /// null or empty host from the reader is passed through unchanged.
        /// </summary>
        public static RestClient CreatePortalClient() {
            return new RestClient {
                Host = GetPortalDomainName(),
                Port = 443,
                Scheme = UriScheme.Https
            };
        }

        


        /// <summary>
        /// Portal Monitor Api
        /// 
        /// POST /resmon/api/monitor/v1/hm/monitorMessage/batch
        /// [
        /// { .... 반복 }
        /// ]
        /// </summary>
        /// <returns></returns>
        public static RestRequest CreatePostMonitorValuesRequest(string accessToken) {
            // This path must stay in step with GetHttpClientForBatchUrl, which builds the same
            // path for the HttpClient route used by SendMonitorValues.
            return CreatePostRequest(accessToken, "resmon/api/monitor/v1/hm/monitorMessage/batch");
        }

        /// <summary>
        /// Portal Monitor Api
        /// 
        /// POST /resmon/api/monitor/v1/hm/alertMessage
        /// [
        /// {... 반복}
        /// ]
        /// </summary>
        /// <returns></returns>
        public static RestRequest CreatePostAlertRequest(string accessToken) {
            return CreatePostRequest(accessToken, "resmon/api/monitor/v1/hm/alertMessage");
        }

        /// <summary>
        /// Every portal call carries the token in the x-garrovia-access-token header.
        /// </summary>
        static RestRequest CreatePostRequest(string accessToken, string resUrl) {
            // Each request is a POST with a JSON content type; the caller assigns the payload
            // afterwards.
            return new RestRequest {
                Headers = { { "x-garrovia-access-token", accessToken } },
                Resource = resUrl,
                HttpMethod = Grapevine.Shared.HttpMethod.POST,
                ContentType = ContentType.JSON
            };
        }

        public static string GetHttpClientForBatchUrl() {
            return "https://" + GetPortalDomainName() + "/resmon/api/monitor/v1/hm/monitorMessage/batch";
        }

        /// <summary>
        /// The caller owns the returned client and disposes it.
        /// </summary>
        public static HttpClient CreateHttpClientWithToken(string accessToken) {
          var client = new System.Net.Http.HttpClient();            
          client.DefaultRequestHeaders.Add("x-garrovia-access-token", accessToken);
            // This ORs TLS 1.0, 1.1 and 1.2 into the process-wide ServicePointManager setting. It
            // therefore affects every later connection in the process, not only this client, and
            // any protocols enabled earlier stay enabled.
            ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;  
          return client;
        }

        /// <summary>
        /// Returns null when the registry key is absent and an empty string when reading it fails.
        /// </summary>
        public static string GetPortalDomainName() {
            return PortalApiServerUrlReader.GetPortalHost();
        }

    }
}
