/*
 * Runs a real ApiRestServer on a free loopback port for each test and drives its /hm/ routes with
 * plain HTTP calls, checking the message code in each JSON reply. xUnit builds a new instance for
 * every test, so the constructor clears the database files and starts the server and the refusing
 * listener, and Dispose stops both. Requests reaching that listener land in a shared list that
 * ProxyAsked polls, because they arrive on the listener's own thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using Grapevine.Server;
using PriteTec.Server;
using PriteTec.Server.Configs;
using PriteTec.Server.Services.Data;
using PriteTec.Server.Services.Tasks;
using Xunit;

namespace PriteTec.Tests.Server
{
    /// <summary>
    /// The routes served by the real ApiRestServer on a loopback port; the GP licence proxy's port
    /// gets a listener that refuses, so the portal forwarding ends at the missing access token.
    /// </summary>
    [Collection("server")]
    public class ApiTests : IDisposable
    {
        /// <summary>
        /// Fixed, unlike the server's port, so the listener sits where the forwarding goes; if the
        /// port is taken, HttpListener.Start throws in the constructor.
        /// </summary>
        private const int LicenceProxyPort = 39568;
        private readonly ApiRestServer server;
        private readonly string url;
        private readonly List<string> proxyRequests = new List<string>();
        private readonly HttpListener licenceProxy;

        public ApiTests()
        {
            // Clearing the stored database files is what lets a first licence GET answer
            // ERROR_NO_DATA and the history hold a single record.
            foreach (var file in Directory.GetFiles(".", "pritetec_*.db"))
            {
                File.Delete(file);
            }
            int port = TestHttp.FreePort();
            server = new ApiRestServer(new ServerSettings()) { Host = "127.0.0.1", Port = port.ToString() };
            server.Start();
            url = "http://127.0.0.1:" + port + "/hm/";
            licenceProxy = TestHttp.Refusing(LicenceProxyPort, proxyRequests);
        }

        public void Dispose()
        {
            server.Stop();
            licenceProxy.Close();
        }

        /// <summary>
        /// Only the message code is returned; a reply with an error status would throw WebException
        /// from TestHttp.Call instead.
        /// </summary>
        private string Code(string method, string path, string body = null)
        {
            return (string)TestHttp.Call(method, url + path, body)["message"];
        }

        private bool ProxyAsked(string mode)
        {
            // Polls 50 times at 100 ms, about five seconds, since a forwarded request can reach
            // the listener after the route has replied.
            for (int i = 0; i < 50; i++)
            {
                lock (proxyRequests)
                {
                    if (proxyRequests.Any(r => r.Contains("mode=" + mode)))
                    {
                        return true;
                    }
                }
                Thread.Sleep(100);
            }
            return false;
        }

        [Fact]
        public void ConfigIsDefaultedStoredValidatedAndDeleted()
        {
            var created = TestHttp.Call("GET", url + "srv1/config");
            Assert.Equal("SUCCESS", (string)created["message"]);
            Assert.Equal(75, (int)created["data"]["cpuUsage"]);
            Assert.Equal(30, (int)created["data"]["sessionCount"]);

            string config = "{\"cpuUsage\":50,\"memoryUsage\":60,\"diskUsage\":70,\"sessionCount\":5,\"alertInterval\":60000,\"monitorInterval\":60000,\"reportInterval\":1}";
            Assert.Equal("SUCCESS", Code("PUT", "srv1/config", config));
            var stored = TestHttp.Call("GET", url + "srv1/config")["data"];
            Assert.Equal(50, (int)stored["cpuUsage"]);
            // The stored reportInterval is the agent interval from ReportConfigManager, not the 1
            // that was sent.
            Assert.Equal(ReportConfigManager.GetInstance().GetAgentReportInterval(), (long)stored["reportInterval"]);

            // Only monitorInterval differs, 60000 becoming 30000, and that alone is refused; the
            // empty body is still written as an empty stream.
            Assert.Equal("ERROR_INVALID_THRESHOLD", Code("POST", "srv1/config", config.Replace("\"monitorInterval\":60000", "\"monitorInterval\":30000")));
            Assert.Equal("ERROR_NO_PAYLOAD", Code("POST", "srv1/config", ""));

            Assert.Equal("SUCCESS", Code("DELETE", "srv1/config"));
            // The second delete finds nothing to remove.
            Assert.Equal("ERROR_PROCESS", Code("DELETE", "srv1/config"));
        }

        [Fact]
        public void InvalidStoredConfigIsRefused()
        {
            // Written straight to the data service, past the API's checks, so the GET shows stored
            // values are validated too.
            DataServiceFactory.CreateAgentConfigDataService().Add(new PriteTec.Common.Db.Records.AgentConfigRecord { VSpaceServerId = "bad", CpuUsage = 0 });
            Assert.Equal("ERROR_INVALID_THRESHOLD", Code("GET", "bad/config"));
        }

        [Fact]
        public void LicenceIsStoredReadAndDeleted()
        {
            Assert.Equal("ERROR_NO_DATA", Code("GET", "srv2/license"));
            Assert.Equal("SUCCESS", Code("POST", "srv2/license", "{\"license\":true}"));
            // The second POST replaces the first, so the GET reads false.
            Assert.Equal("SUCCESS", Code("POST", "srv2/license", "{\"license\":false}"));
            Assert.False((bool)TestHttp.Call("GET", url + "srv2/license")["data"]["license"]);
            Assert.Equal("SUCCESS", Code("DELETE", "srv2/license"));
            Assert.Equal("ERROR_NO_DATA", Code("GET", "srv2/license"));
        }

        [Fact]
        public void EventsAreStoredAcknowledgedForwardedOrRefused()
        {
            Assert.Equal("SUCCESS", Code("POST", "srv3/events", "{\"eventManifest\":{\"eventType\":\"MONITOR\"},\"cpu\":1}"));
            var stored = DataServiceFactory.CreateMonitorHistoryDataService().Records(10);
            Assert.Single(stored);
            Assert.Contains("\"cpu\":1", stored[0].MonitorValue);

            // Lowercase info is accepted like MONITOR, and ALERT also makes the server ask the
            // listener with mode=renew.
            Assert.Equal("SUCCESS", Code("POST", "srv3/events", "{\"eventManifest\":{\"eventType\":\"info\"}}"));
            Assert.Equal("SUCCESS", Code("POST", "srv3/events", "{\"eventManifest\":{\"eventType\":\"ALERT\"}}"));
            Assert.True(ProxyAsked("renew"));

            Assert.Equal("ERROR_INVAILD_REQUEST", Code("POST", "srv3/events", "{\"eventManifest\":{\"eventType\":\"OTHER\"}}"));
            Assert.Equal("ERROR_NO_SERVER_ID", Code("POST", "srv3/events", "{\"cpu\":1}"));
        }

        [Fact]
        public void ReportTickKeepsRecordsWithoutAccessToken()
        {
            DataServiceFactory.CreateMonitorHistoryDataService().Add("{\"v\":1}");
            // The equal interval and sleep leave time for a tick; the finally block stops the task
            // and resets the interval for later tests.
            ReportConfigManager.GetInstance().SetServerReportInterval(30001);
            ScheduledReportTask.GetInstance().Start();
            try
            {
                Thread.Sleep(30001);
                Assert.True(ProxyAsked("existing"));
                Assert.True(ProxyAsked("renew"));
            }
            finally
            {
                ScheduledReportTask.GetInstance().Stop(false);
                ReportConfigManager.GetInstance().SetServerReportInterval(0);
            }
            // Every licence call is refused, so the tick leaves the record in place.
            Assert.Single(DataServiceFactory.CreateMonitorHistoryDataService().Records(10));
        }

        [Fact]
        public void ManagerStartsAndStopsTheServiceParts()
        {
            // The test's server is stopped first; the manager's server answers on 8667, and once
            // stopped the same call throws WebException.
            server.Stop();
            Assert.True(MonitorServerManager.GetInstance().Start());
            try
            {
                Assert.Equal("ERROR_NO_DATA", (string)TestHttp.Call("GET", "http://127.0.0.1:8667/hm/srv5/license")["message"]);
            }
            finally
            {
                Assert.True(MonitorServerManager.GetInstance().Stop());
            }
            Assert.Throws<WebException>(() => TestHttp.Call("GET", "http://127.0.0.1:8667/hm/srv5/license"));
        }
    }
}
