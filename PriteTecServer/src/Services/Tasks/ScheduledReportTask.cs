/*
 * Singleton that periodically drains queued monitor values to the portal. A System.Timers.Timer
 * fires OnTick at the server report interval. Each tick reads up to ten records, posts them as one
 * batch through PortalProxyService and deletes them only after a successful send, repeating until
 * the queue is empty or a send fails. A static running flag keeps ticks from overlapping and lets
 * Stop wait for an upload in progress.
 */
using PriteTec.Common;
using PriteTec.Common.Db.Records;
using NLog;
using PriteTec.Server.Services.Data;
using PriteTec.Server.Configs;
using System;
using System.Net.NetworkInformation;
using System.Timers;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Grapevine.Client;
using System.Net.Http;
using PriteTec.Common.Utils;

namespace PriteTec.Server.Services.Tasks {
    public class ScheduledReportTask {
        private static Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Replaced on every Start; Stop disposes it but keeps the reference.
        /// </summary>
        private static Timer timer;
        /// <summary>
        /// True while OnTick is draining the queue. Elapsed is raised on pool threads, so without
        /// this flag a slow upload would overlap the next tick.
        /// </summary>
        private static bool running = false;   // work is not started
        private static ScheduledReportTask instance = new ScheduledReportTask();
        /// <summary>
        /// Batch size per POST. A queue of 25 records goes out as 10, 10 and 5 within one tick.
        /// </summary>
        private static readonly int RequestMaxCount = 10;

        public static ScheduledReportTask GetInstance() {
            return instance;
        }

        public void Start() {
            NcLogger.Debug(logger, "Start() called");

            // create
            timer = new Timer();

            // The interval, in milliseconds, is read once here. A later change takes effect only
            // through Stop and Start, as RestartReportTask does.
            timer.Interval = ReportConfigManager.GetInstance().GetServerReportInterval();
            timer.Elapsed += new ElapsedEventHandler(OnTick);
            timer.Start();

            NcLogger.Debug(logger, "Start() timer.interval : " + timer.Interval.ToString());
        }

        public void Stop(bool interrupt) {
            NcLogger.Debug(logger, "Stop called : " + interrupt.ToString());

            // With interrupt true there is no wait. Otherwise it polls five times two seconds
            // apart, for at most ten seconds, and then disposes the timer even if a tick is still
            // running.
            if (!interrupt) {
                // waiting fo 10 seconds.
                for (int i = 5; i > 0; i--) {
                    if (!running) {
                        break;
                    }

                    System.Threading.Thread.Sleep(2 * 1000);
                }
            }

            if (timer != null) {
                timer.Dispose();
            }

            // The flag is cleared even if a tick is still executing.
            running = false;
        }

        /// <summary>
        /// This handler is async void, so nothing awaits the tick, and the try block below must
        /// catch every failure after the network check.
        /// </summary>
        private async void OnTick(Object sender, ElapsedEventArgs args) {
            NcLogger.Debug(logger, "OnTick called");

            // check network
            bool isNetwork = NetworkInterface.GetIsNetworkAvailable();
            if (!isNetwork) {
                NcLogger.Info(logger, "Network is offlined");
                return;
            }

            // A tick that arrives while a previous one is still draining is dropped, not queued.
            if (running) {
                return;
            }

            try {
                // set running status
                running = true;

                // Each pass reads up to RequestMaxCount records, and Records purges entries older
                // than seven days first.
                while(true) {
                    // read monitor values
                    var records = DataServiceFactory.CreateMonitorHistoryDataService().Records(RequestMaxCount);
                    if (records == null || records.Count == 0) {
                        break;
                    }

                    var values = new List<string>();
                    foreach (var record in records) {
                        values.Add(record.MonitorValue);
                    }

                    // batch update
                    if (!await PortalProxyService.NewInstance().SendMonitorValues(values)) {
                        break;
                    }

                    // remove on success;
                    foreach (var record in records ) {
                        // Each record is deleted by Id, and only after the whole batch was
                        // accepted.
                        DataServiceFactory.CreateMonitorHistoryDataService().Delete(record);
                    }

                }
            }
            catch (Exception ex) {
                NcLogger.Error(logger, ex.StackTrace);
            }
            finally
            {
                running = false;
            }
        }
    }
}
