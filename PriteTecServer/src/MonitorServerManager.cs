/*
 * Process-wide singleton that starts and stops the two parts of the server: a Grapevine REST
 * listener on port 8667 bound to all interfaces, and the timer-driven ScheduledReportTask. The
 * listener is created only while apiServer is null, and nothing resets it, so after Stop a later
 * Start only restarts the report task. PortalProxyService calls RestartReportTask when the portal
 * sends a new server report interval.
 */
using Grapevine.Server;
using PriteTec.Common;
using PriteTec.Server.Services.Tasks;
using NLog;
using System;

namespace PriteTec.Server
{
    public class MonitorServerManager
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();
        private static ApiRestServer apiServer = null;
        private static MonitorServerManager instance = new MonitorServerManager();

        public static MonitorServerManager GetInstance()
        {
            return instance;
        }

        // not allow creation
        private MonitorServerManager()
        {

        }
        
        public bool Start()
        {
            NcLogger.Debug(logger, "MonitorServerManager.Start() is started");

            try
            {   
              if( apiServer == null ) {
                apiServer = new ApiRestServer(new ServerSettings());
                apiServer.Port = "8667";
                apiServer.Host = "0.0.0.0";
                apiServer.Start();
              }
          
                NcLogger.Debug(logger, "MonitorServerManager.Start() is success");

                // start monitor and report
                ScheduledReportTask.GetInstance().Start();
                

                return true;
            }
            catch (Exception ex)
            {
                // A failure while creating or starting the listener is logged and reported as
                // false, and the report task is not started in that case.
                NcLogger.Error(logger, ex.StackTrace);
            }

            return false;
        }

        public bool Stop()
        {
            // The report task is stopped first, waiting up to ten seconds for an upload in
            // progress, before the listener is stopped.
            ScheduledReportTask.GetInstance().Stop(false);

            try
            {
              if( apiServer != null ) {
                apiServer.Stop();
              }

                return true;
            }
            catch( Exception ex )
            {
              NcLogger.Error(logger, ex.StackTrace);
            }

            return false;
        }

        public void RestartReportTask()
        {
            // Stop then Start makes a new interval from ReportConfigManager take effect, because
            // the timer reads it only when created. Called from inside a tick, the running flag is
            // still set, so Stop(false) sleeps the full ten seconds first.
            ScheduledReportTask.GetInstance().Stop(false);
            ScheduledReportTask.GetInstance().Start();
        }
    }
}
