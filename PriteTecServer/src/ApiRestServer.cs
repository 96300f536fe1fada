/*
 * Grapevine RestServer subclass that MonitorServerManager creates with default ServerSettings and
 * then binds to port 8667 on all interfaces. Its four lifecycle hooks only write debug log lines.
 */
using Grapevine.Server;
using PriteTec.Common;
using NLog;

namespace PriteTec.Server {
    public class ApiRestServer : RestServer {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        public ApiRestServer(IServerSettings options)
            : base(options) {

            // The hooks are assigned in the constructor so they are in place before the first
            // Start call.
            this.OnBeforeStart = OnBeforeStartImpl;
            this.OnAfterStart = OnAfterStartImpl;
            this.OnBeforeStop = OnBeforeStopImpl;
            this.OnAfterStop = OnAfterStopImpl;
        }

        public void OnBeforeStartImpl() {
            NcLogger.Debug(logger, "Api Server Before Start");
        }

        public void OnAfterStartImpl() {
            NcLogger.Debug(logger, "Api Server After Started");
        }

        public void OnBeforeStopImpl() {
            NcLogger.Debug(logger, "Api Server Before Stop" );
        }

        public void OnAfterStopImpl() {
          NcLogger.Debug(logger, "Api Server After Stop" );
        }
    }
}
