/*
 * Fetches an access token from a license proxy on localhost port 39568. It sends GET
 * /localapi/atoken with mode=renew or mode=existing and reads the token field of the JSON reply.
 * GetAccessToken runs synchronously through a Grapevine RestClient, and
 * GetAccessTokenWithHttpClient runs asynchronously through HttpClient, building its URL with
 * UriBuilderExt. PortalProxyService uses the first for alerts and the second for monitor batches.
 * Both turn every failure into string.Empty rather than throwing, so callers test only for an
 * empty result.
 */
using Grapevine.Client;
using Grapevine.Shared;
using PriteTec.Common;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace PriteTec.Server.Services {
    /// <summary>
    /// GPLicenseProxyService.exe Local API에 접근해서 access toker을 받아온다.
    /// 
    /// GET http://localhost:39568/localapi/atoken?mode=existing(or renew)
    /// response contains "token" and "licence" fields.
    /// </summary>
    public class GpLicenseProxyService {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        static Grapevine.Client.RestClient CreateClient() {
            return new Grapevine.Client.RestClient {
                Host = "localhost",
                Port = 39568,
                Scheme = UriScheme.Http
            };
        }

        /// <summary>
        /// The renew flag only chooses the mode query value: true asks the proxy for a new token,
        /// false for the current one.
        /// </summary>
        static RestRequest CreateAccessTokenRequest(bool renew) {
            var request = new RestRequest();
            request.Resource = "/localapi/atoken";
            request.HttpMethod = Grapevine.Shared.HttpMethod.GET;

            if( renew ) {
                request.QueryString.Add("mode", "renew");
            } else {
                request.QueryString.Add("mode", "existing");
            }

            return request;
        }

        /// <summary>
        /// http://localhost:39568/localapi/atoken?mode=renew/existing
        /// </summary>
        /// <param name="renew"></param>
        /// <returns></returns>
        public static string GetAccessToken(bool renew) {
            try {
                var request = CreateAccessTokenRequest(renew);
                var response = CreateClient().Execute(request);

                // A Grapevine error ends here with an empty result, and the body is not read.
                if( response.ReturnedError ) {
                    NcLogger.Error(logger, response.Error);
                    return string.Empty;
                }

                var json = response.GetContent();
                NcLogger.Debug(logger, "TOKEN API RESULT 1 : " + (string.IsNullOrEmpty(json) ? "empty" : "received"));
                // A reply without a token field makes the indexer return null, so ToString throws
                // and the catch below turns it into an empty string. A body that is not JSON fails
                // in Parse the same way.
                return JObject.Parse(json)["token"].ToString();
            }
            catch( Exception ex ) {
                NcLogger.Error(logger, ex.StackTrace);
            }

            return string.Empty;
        }

        /// <summary>
        /// This is the same endpoint that CreateClient and CreateAccessTokenRequest build, written
        /// out as a full URL for the HttpClient path.
        /// </summary>
        private static string tokenApiUrl = "http://localhost:39568/localapi/atoken";

        public static async Task<string> GetAccessTokenWithHttpClient(bool renew) {
            try {
                var builder = new UriBuilderExt(tokenApiUrl);
                if( renew ) {
                    builder.AddParameter("mode", "renew");
                } else {
                    builder.AddParameter("mode", "existing");
                }
                var requestUri = builder.Uri;
                
                using( var client = new HttpClient() ) {
                    // Any status code goes on to parsing. A body without a token field ends in the
                    // catch and returns empty.
                    using( HttpResponseMessage httpresponse = await client.GetAsync(requestUri) ) {
                        using( HttpContent content = httpresponse.Content ) {
                            
                            var json = await content.ReadAsStringAsync();
                            NcLogger.Debug(logger, "TOKEN API RESULT 2 : " + (string.IsNullOrEmpty(json) ? "empty" : "received"));
                            return JObject.Parse(json)["token"].ToString();
                        }
                    }
                }

            }
            catch( Exception ex ) {
                NcLogger.Error(logger, ex.StackTrace);
            }

            return string.Empty;
        }
    }
}
