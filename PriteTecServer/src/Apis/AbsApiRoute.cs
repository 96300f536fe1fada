/*
 * Shared helpers for the REST route classes: handlers call GetJsonResponse first so their replies
 * go out as JSON, the config handlers check records with IsValidAgentConfig, and the event handler
 * reads its type from the body with GetEventTypeValue.
 */
using Grapevine.Interfaces.Server;
using Grapevine.Shared;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PriteTec.Server.Apis
{
    public abstract class AbsApiRoute
    {
        protected NLog.Logger logger = LogManager.GetCurrentClassLogger();
        protected IHttpResponse GetJsonResponse(IHttpContext context)
        {
            context.Response.ContentType = ContentType.JSON;
            return context.Response;
        }

        protected bool IsValidAgentConfig(PriteTec.Common.Db.Records.AgentConfigRecord record)
        {
            if (record == null)
            {
                return false;
            }
            // All four thresholds must be positive, AlertInterval must exceed 5000 and
            // MonitorInterval must exceed 30000; ReportInterval is not checked.
            if (record.CpuUsage <= 0 || record.MemoryUsage <= 0 || record.DiskUsage <= 0 || record.SessionCount <= 0
                || record.AlertInterval <= 1000 * 5 || record.MonitorInterval <= 1000 * 30
                )
            {
                return false;
            }
            return true;
        }

        protected string GetEventTypeValue(string rawValue)
        {
            try
            {
                // For {"eventManifest":{"eventType":"alert"}} this yields "ALERT"; invalid JSON, a
                // missing key or a null value throws and ends as an empty string.
                return ((JValue)JObject.Parse(rawValue)["eventManifest"]["eventType"]).Value.ToString().ToUpper();
            }
            catch (Exception exception)
            {
                Common.NcLogger.Error(logger, exception.StackTrace);
            }

            return string.Empty;
        }




    }
}
