/*
 * Reports an agent's license state to a server as a JSON POST, using the request and client
 * factories of AbsWebClient. Post checks the id, builds the request with its path and serialized
 * AgentLicenseRecord payload, runs it, and sets the isServerAlive flag from the outcome.
 */
using Grapevine.Client;
using Grapevine.Shared;
using PriteTec.Common;
using PriteTec.Common.Db.Records;
using PriteTec.Common.Utils;
using NLog;
using System;
using System.Net;

namespace PriteTec.Agent.WebClient
{
    public class LicenseWebClient : AbsWebClient
    {
        private Logger logger = LogManager.GetCurrentClassLogger();

        public bool Post(string vid, bool license)
        {
            // An empty or null id returns false and leaves isServerAlive unchanged.
            if (String.IsNullOrEmpty(vid))
            {
                NcLogger.Warn(logger, "vSpaceServerId is null or empty");
                return false;
            }
            try
            {
                var req = CreateCompleteRequest(vid, license);
                NcLogger.Debug(logger, "REQ : " + req.Payload);
                var client = CreateClient();
                var res = client.Execute(req);
                NcLogger.Debug(logger, "RES : " + res.GetContent());
                // Success only means Execute returned without throwing; the response content is
                // logged but not checked.
                isServerAlive = true;
                return true;
            }
            catch (Exception e)
            {
                // Any exception, including one from building or serializing the request, marks the
                // server not alive.
                isServerAlive = false;
                NcLogger.Error(logger, e.StackTrace);
            }

            return false;
        }

        private IRestRequest CreateCompleteRequest(string vid, bool license)
        {
            var request = this.CreateRequest(GetPath(vid), HttpMethod.POST);
            request.Payload = GetPayLoadValue(vid, license);
            return request;
        }

        private static string GetPath(string vid)
        {
            // For example, vid "abc" gives the path "/hm/abc/license".
            return "/hm/" + vid + "/license";
        }

        private string GetPayLoadValue(string vid, bool license)
        {
            return JsonUtil.Serialize(new AgentLicenseRecord()
            {
                VSpaceServerId = vid,
                License = license
            });
        }


    }
}
