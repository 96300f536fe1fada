/*
 * Tests the LiteDB-backed stores, each opened by NewInstance with a file and a collection name.
 * Config and license stores keep one row per server id. Monitor and alert history cap query sizes,
 * and Clear removes only records strictly older than the given stamp. Monitor history must also
 * take concurrent adds.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using PriteTec.Common.Db;
using PriteTec.Common.Db.Records;
using PriteTec.Server.Services.Data.Impl;
using Xunit;

namespace PriteTec.Tests.Common
{
    public class StoreTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own GUID-named file,
        /// which Dispose deletes.
        /// </summary>
        private readonly string dbFile = Path.Combine(Path.GetTempPath(), "pritetec-test-" + Guid.NewGuid() + ".db");

        public void Dispose()
        {
            File.Delete(dbFile);
        }

        [Fact]
        public void AgentConfigAddOrUpdateKeepsOneRowPerServerAndDeletesById()
        {
            var store = AgentConfigDbImpl.NewInstance(dbFile, "CONFIG");
            // An empty store has no rows to update, so this returns false.
            Assert.False(store.UpdateAllAgentReportInterval(1000));

            Assert.True(store.AddOrUpdate(new AgentConfigRecord { VSpaceServerId = "a", CpuUsage = 70 }));
            Assert.True(store.AddOrUpdate(new AgentConfigRecord { VSpaceServerId = "a", CpuUsage = 80 }));
            Assert.True(store.AddOrUpdate(new AgentConfigRecord { VSpaceServerId = "b", CpuUsage = 90 }));
            // "A" makes a third row next to "a", so ids are matched case-sensitively. An empty id
            // is refused.
            Assert.True(store.AddOrUpdate(new AgentConfigRecord { VSpaceServerId = "A", CpuUsage = 60 }));
            Assert.False(store.AddOrUpdate(new AgentConfigRecord { VSpaceServerId = "" }));

            Assert.Equal(3, store.GetAll().Count);
            // The second add for "a" replaced 70 with 80 instead of adding a row.
            Assert.Equal(80, store.Get("a").CpuUsage);

            // One call sets the interval on every row.
            Assert.True(store.UpdateAllAgentReportInterval(60000));
            Assert.Equal(60000, store.Get("b").ReportInterval);

            Assert.True(store.Delete("a"));
            // Deleting a missing id returns false.
            Assert.False(store.Delete("a"));
            Assert.Null(store.Get("a"));
            Assert.NotNull(store.Get("b"));
        }

        [Fact]
        public void AgentLicenseAddOrUpdateKeepsOneRowPerServerAndDeletesById()
        {
            var store = AgentLicenseDbImpl.NewInstance(dbFile, "LICENSE");
            Assert.True(store.AddOrUpdate(new AgentLicenseRecord { VSpaceServerId = "a", License = false }));
            Assert.True(store.AddOrUpdate(new AgentLicenseRecord { VSpaceServerId = "a", License = true }));

            Assert.Single(store.GetAll());
            Assert.True(store.Get("a").License);
            // The store sets TimeStamp itself, because the record was added without one.
            Assert.True(store.Get("a").TimeStamp > 0);

            Assert.True(store.Delete("a"));
            Assert.Null(store.Get("a"));
        }

        [Fact]
        public void MonitorHistoryLimitsRecordsAndClearsStrictlyOlder()
        {
            var store = MonitorHistoryDbImpl.NewInstance(dbFile, "MONITOR");
            // Adds four records, stamped 998 through 1001.
            for (long stamp = 998; stamp <= 1001; stamp++)
            {
                Assert.True(store.Add(new MonitorRecord { TimeStamp = stamp, MonitorValue = "v" + stamp }));
            }

            // GetRecords(n) returns at most n records; 0 gives none.
            Assert.Equal(2, store.GetRecords(2).Count);
            Assert.Empty(store.GetRecords(0));

            // Clear(1000) removes 998 and 999 and returns that count; 1000 is kept. The rest come
            // back in stamp order.
            Assert.Equal(2, store.Clear(1000));
            var left = store.GetAll();
            Assert.Equal(new long[] { 1000, 1001 }, left.ConvertAll(r => r.TimeStamp).ToArray());

            Assert.True(store.Delete(left[0].Id));
            Assert.Single(store.GetAll());
        }

        [Fact]
        public void MonitorHistoryTakesTwoThreadsAtOnce()
        {
            var store = MonitorHistoryDbImpl.NewInstance(dbFile, "MONITOR");
            // LiteDB 5.0.21 maps a type unsafely on its first concurrent use; the first add maps it.
            Assert.True(store.Add(new MonitorRecord { TimeStamp = 0, MonitorValue = "v" }));
            // Two threads each add 50 records and read one record back after each add. With the
            // first add that makes 101 records, none lost.
            var results = new bool[2][];
            Parallel.For(0, 2, thread =>
            {
                results[thread] = Enumerable.Range(0, 50).Select(i => store.Add(new MonitorRecord { TimeStamp = i, MonitorValue = "v" }) && store.GetRecords(1).Count == 1).ToArray();
            });
            Assert.All(results.SelectMany(r => r), Assert.True);
            Assert.Equal(101, store.GetAll().Count);
        }

        [Fact]
        public void AlertHistoryLimitsRecordsAndClearsStrictlyOlder()
        {
            var store = AlertHistoryDbImpl.NewInstance(dbFile, "ALERT");
            Assert.True(store.Add(new AlertRecord { TimeStamp = 5, AlertValue = "x" }));
            Assert.True(store.Add(new AlertRecord { TimeStamp = 6, AlertValue = "y" }));

            Assert.Single(store.GetRecords(1));
            // Stamp 5 is not older than 5, so nothing is removed; Clear(6) then removes it and
            // leaves "y".
            Assert.Equal(0, store.Clear(5));
            Assert.Equal(1, store.Clear(6));
            Assert.Equal("y", store.GetAll()[0].AlertValue);
        }
    }
}
