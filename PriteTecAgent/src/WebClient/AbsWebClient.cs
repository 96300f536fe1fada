using Grapevine.Client;
using Grapevine.Shared;
using PriteTec.Agent.Logic.Config;

namespace PriteTec.Agent.WebClient
{
    /// <summary>
    /// Base of the agent's clients of the server (MonitorServerManager's API on port 8667 at the
    /// registry's SpaceManagerAddress).
    /// </summary>
    public abstract class AbsWebClient
    {
        private const int SERVER_PORT = 8667;

        /// <summary>
        /// Whether the last call reached the server.
        /// </summary>
        protected bool isServerAlive = false;

        protected IRestRequest CreateRequest(string path, HttpMethod httpMethod)
        {
            return new RestRequest
            {
                Resource = path,
                HttpMethod = httpMethod,
                ContentType = ContentType.JSON
            };
        }

        protected RestClient CreateClient()
        {
            return new RestClient
            {
                Host = AgentConfigManager.GetInstance().GetvSpaceManagerAddress(),
                Port = SERVER_PORT
            };
        }
    }
}
