using System;
using System.IO;
using System.Linq;
using System.Threading;
using Grapevine.Client;
using Grapevine.Server;
using Microsoft.Win32;
using PriteTec.Agent.Logic.Config;
using PriteTec.Agent.Logic.Model;
using PriteTec.Agent.Logic.Service;
using PriteTec.Agent.Logic.Service.Impl;
using PriteTec.Agent.WebClient;
using PriteTec.Common.Db;
using PriteTec.Common.Db.Records;
using PriteTec.Common.Utils;
using PriteTec.Server;
using PriteTec.Server.Services.Data;
using PriteTec.Tests.Server;
using Xunit;

namespace PriteTec.Tests.Agent
{
    /// <summary>
    /// The agent's jobs against the real server on 127.0.0.1:8667, where the registry's
    /// SpaceManagerAddress points.
    /// </summary>
    [Collection("server")]
    public class AgentTests : IDisposable
    {
        /// <summary>
        /// Written to the registry as "Agent ID". Expected back as vSpaceServerId in events and as
        /// the key of the stored license.
        /// </summary>
        private const string Id = "agent-test";
        private readonly ApiRestServer server;

        public AgentTests()
        {
            // Removes database files left by earlier runs, including pritetec_agent_data_new.db
            // used below, so record counts and Single() see only this test's data.
            foreach (var file in Directory.GetFiles(".", "pritetec_*.db"))
            {
                File.Delete(file);
            }
            // RegistryView.Registry64 reads and writes the 64-bit view even from a 32-bit process;
            // CreateSubKey opens the key if it already exists.
            var key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64).CreateSubKey(@"SYSTEM\CurrentControlSet\Control\Multiuser");
            key.SetValue("Agent ID", Id);
            key.SetValue("SpaceManagerAddress", "127.0.0.1");
            key.Flush();
            server = new ApiRestServer(new ServerSettings()) { Host = "127.0.0.1", Port = "8667" };
            server.Start();
        }

        public void Dispose()
        {
            server.Stop();
        }

        [Fact]
        public void MonitorEventIsStoredByTheServerAsMonitor()
        {
            string json = JsonUtil.Serialize(EventTaskService.NewInstance().GetMonitorEvent());
            Assert.Contains("\"eventType\":\"MONITOR\"", json);
            Assert.Contains("\"vSpaceServerId\":\"" + Id + "\"", json);
            Assert.Contains("\"totalPhysicalMemory\":", json);

            var response = new RestClient { Host = "127.0.0.1", Port = 8667 }.Execute(new RestRequest
            {
                Resource = "/hm/" + Id + "/events",
                HttpMethod = Grapevine.Shared.HttpMethod.POST,
                Payload = json
            });
            Assert.Contains("SUCCESS", response.GetContent());
            // The server must store the posted payload unchanged. Single() holds only because the
            // constructor cleared the database files.
            Assert.Equal(json, DataServiceFactory.CreateMonitorHistoryDataService().Records(10).Single().MonitorValue);
        }

        [Fact]
        public void AlertEventReachesEachLimitInclusively()
        {
            // Using the current session count as the limit tests the boundary: count equal to
            // limit gives ALERT. CPU, memory and disk limits of 1000 stay OK.
            int sessions = AccountService.newInstance().GetSessionCount();
            var config = new AgentConfigRecord { CpuUsage = 1000, MemoryUsage = 1000, DiskUsage = 1000, SessionCount = sessions };
            AgentConfigManager.GetInstance().SetAgentConfigRecord(config);
            var alert = EventTaskService.NewInstance().GetAlertEvent();
            Assert.Contains("\"eventType\":\"ALERT\"", JsonUtil.Serialize(alert));
            Assert.Equal(UsageStateValue.ALERT, alert.UsageState.SessionCount);
            Assert.Equal(UsageStateValue.OK, alert.UsageState.CpuUsage);
            Assert.Equal(UsageStateValue.OK, alert.UsageState.MemoryUsage);

            // The config object is changed after SetAgentConfigRecord without being set again, so
            // this half passes only if the manager keeps this same object. Limit one above the
            // count gives OK; a memory limit of 0 gives ALERT.
            config.SessionCount = sessions + 1;
            config.MemoryUsage = 0;
            alert = EventTaskService.NewInstance().GetAlertEvent();
            Assert.Equal(UsageStateValue.OK, alert.UsageState.SessionCount);
            Assert.Equal(UsageStateValue.ALERT, alert.UsageState.MemoryUsage);
        }

        [Fact]
        public void LocalHistoryKeepsOneDay()
        {
            // Times are Unix milliseconds; 86400000 is one day. One record is one minute past a
            // day old and the other one minute short of a day.
            var store = MonitorHistoryDbImpl.NewInstance("pritetec_agent_data_new.db", "PRITETEC_AGENT_HISTORY");
            long now = DateTimeConverter.GetCurrentUnixTime();
            store.Add(new MonitorRecord { TimeStamp = now - 86400000L - 60000, MonitorValue = "old" });
            store.Add(new MonitorRecord { TimeStamp = now - 86400000L + 60000, MonitorValue = "day" });
            var history = DataService.NewInstance();
            Assert.True(history.Save("{\"now\":1}"));
            Assert.False(history.Save(""));

            var records = history.GetRecords();
            // "old" is gone, and the rest come oldest first with the saved JSON last. An empty
            // string is refused by Save.
            Assert.Equal(new[] { "day", "{\"now\":1}" }, records.Select(r => r.MonitorValue).ToArray());
            // The store itself holds 2 of the 3 records added, so the old record was deleted from
            // the file, not just filtered out of GetRecords.
            Assert.Equal(2, store.GetAll().Count);

            Assert.True(history.Remove(records[0]));
            Assert.False(history.Remove(null));
            Assert.Single(history.GetRecords());
        }

        [Fact]
        public void SessionsAreListedWithTheirAppsAndLoggedOff()
        {
            // LoginSession writes four root logins to utmp and starts sleep on its own terminal.
            // Exactly two are expected to be counted: one of type terminal, one of type vspace.
            using (var login = new LoginSession())
            {
                var accounts = AccountService.newInstance().GetAccounts();
                Assert.Equal(2, AccountService.newInstance().GetSessionCount());
                var terminal = accounts.Single(a => a.Type == AccountType.terminal);
                Assert.Equal(AccountType.vspace, accounts.Single(a => a != terminal).Type);
                Assert.Equal(AccountState.active, terminal.State);
                Assert.Equal("root", terminal.Name);
                Assert.True(terminal.ProcessCount > 0);

                var apps = MonitorImplFactory.CreateAppMonitorService().GetAppInfos(terminal.AccountSession);
                Assert.Contains(apps, app => app.ProcessName == "sleep");

                // Half a second is given for the logoff to end the session. SleepRuns is then
                // false both when sleep has exited (its /proc stat can't be read) and when it is
                // no longer in the sleeping state.
                AccountService.newInstance().Logoff(terminal.AccountSession.SessionId);
                Thread.Sleep(500);
                Assert.False(login.SleepRuns);
            }
        }

        [Fact]
        public void ConfigManagerReadsTheRegistryAndComparesConfigs()
        {
            var manager = AgentConfigManager.GetInstance();
            Assert.Equal(Id, manager.GetvSpaceServerId());
            // The address comes from SpaceManagerAddress; the URL uses port 8666, not the test
            // server's 8667.
            Assert.Equal("http://127.0.0.1:8666", manager.GetvSpaceManagerUrl());

            var record = new AgentConfigRecord { CpuUsage = 70, SessionCount = 3, TimeStamp = 1 };
            // Clears any record left on the singleton by other tests. With no current config, a
            // null candidate needs no update and any record does.
            manager.SetAgentConfigRecord(null);
            Assert.False(manager.NeedToUpdateConfig(null));
            Assert.True(manager.NeedToUpdateConfig(record));
            manager.SetAgentConfigRecord(record);
            // Equal limits with a different TimeStamp need no update, so TimeStamp is left out of
            // the comparison; a changed SessionCount does need one.
            Assert.False(manager.NeedToUpdateConfig(new AgentConfigRecord { CpuUsage = 70, SessionCount = 3, TimeStamp = 2 }));
            Assert.True(manager.NeedToUpdateConfig(new AgentConfigRecord { CpuUsage = 70, SessionCount = 4 }));
        }

        [Fact]
        public void AgentConfigIsValidOnlyWithoutZeros()
        {
            // CpuUsage -1 still passes, so only zero values make the config invalid.
            var config = new AgentConfig { CpuUsage = -1, MemoryUsage = 1, DiskUsage = 1, SessionCount = 1, AlertInterval = 1, MonitorInterval = 1, ReportInterval = 1 };
            Assert.True(config.IsValidConfig());
            config.ReportInterval = 0;
            Assert.False(config.IsValidConfig());
        }

        [Fact]
        public void LicenceStateIsPostedToTheServer()
        {
            var client = new LicenseWebClient();
            Assert.True(client.Post(Id, true));
            Assert.True(DataServiceFactory.CreateAgentLicenseService().Get(Id).License);
            // An empty server id is refused.
            Assert.False(client.Post("", false));

            // With the server stopped the post fails and Post returns false rather than throwing.
            server.Stop();
            Assert.False(client.Post(Id, false));
        }
    }
}
