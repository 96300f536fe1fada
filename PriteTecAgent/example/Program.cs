using System;
using Grapevine.Client;
using Grapevine.Shared;
using Newtonsoft.Json.Linq;
using PriteTec.Agent.Logic.Config;
using PriteTec.Agent.Logic.Service;
using PriteTec.Agent.WebClient;
using PriteTec.Common.Db.Records;
using PriteTec.Common.Utils;

/// <summary>
/// Does the agent host's part once against the running server: reads the server id and the
/// server's address from the registry, takes this agent's config from the server, builds a monitor
/// and an alert event, keeps the monitor event in the local history and posts it, and posts the
/// licence state given on the command line.
/// Usage: mono PriteTecAgentExample.exe true|false
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        bool license = args.Length > 0 && bool.Parse(args[0]);
        var configManager = AgentConfigManager.GetInstance();
        string id = configManager.GetvSpaceServerId();
        var client = new RestClient { Host = configManager.GetvSpaceManagerAddress(), Port = 8667 };
        Console.WriteLine("server id: " + id + ", server: " + client.Host);

        var configResponse = client.Execute(new RestRequest { Resource = "/hm/" + id + "/config" });
        var config = JObject.Parse(configResponse.GetContent())["data"].ToObject<AgentConfigRecord>();
        if (configManager.NeedToUpdateConfig(config))
        {
            configManager.SetAgentConfigRecord(config);
        }
        Console.WriteLine("config: " + JsonUtil.Serialize(configManager.GetAgentConfigRecord()));

        var events = EventTaskService.NewInstance();
        string monitorEvent = JsonUtil.Serialize(events.GetMonitorEvent());
        Console.WriteLine("monitor event: " + monitorEvent);
        Console.WriteLine("alert event: " + JsonUtil.Serialize(events.GetAlertEvent()));

        Console.WriteLine("saved in local history: " + DataService.NewInstance().Save(monitorEvent)
            + ", records kept: " + DataService.NewInstance().GetRecords().Count);
        var posted = client.Execute(new RestRequest
        {
            Resource = "/hm/" + id + "/events",
            HttpMethod = HttpMethod.POST,
            ContentType = ContentType.JSON,
            Payload = monitorEvent
        });
        Console.WriteLine("monitor event posted: " + posted.GetContent());

        Console.WriteLine("licence " + license + " posted: " + new LicenseWebClient().Post(id, license));
        return 0;
    }
}
