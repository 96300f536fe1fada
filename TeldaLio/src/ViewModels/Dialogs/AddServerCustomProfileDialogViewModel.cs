using System.Collections.Generic;
using System.Linq;
using TeldaLio.Models;
using vSpaceConsoleCore;

namespace TeldaLio.ViewModels.Dialogs
{
    /// <summary>
    /// New custom performance profile for a server: its name and the predefined profile it starts
    /// from. The server is found in the manager's list by name and address.
    /// </summary>
    public class AddServerCustomProfileDialogViewModel : SimpleBaseViewModel
    {
        public string ServerName { get; }

        public List<KeyValuePair<uint, string>> PredefinedProfiles { get; } = new List<KeyValuePair<uint, string>>();

        public KeyValuePair<uint, string> SelectedPredefinedProfile { get; set; }

        public string NewCustomProfileName { get; set; }

        public AddServerCustomProfileDialogViewModel(ServerModel serverModel)
        {
            ServerName = serverModel.ServerName;

            List<ServerInformation> servers = new List<ServerInformation>();
            App.Core.ManagerServers(servers);
            ServerInformation server = servers.FirstOrDefault(s => s.computer_name_ == serverModel.ServerName && s.ip_address_ == serverModel.IpAdressStr);
            if (server != null)
            {
                List<PerformanceProfileInformation> profiles = new List<PerformanceProfileInformation>();
                App.Core.ServerPerformanceProfiles(server.id_, profiles);
                PredefinedProfiles.AddRange(profiles.Where(p => p.predefined_).Select(p => new KeyValuePair<uint, string>(p.id_, p.name_)));
            }
            SelectedPredefinedProfile = PredefinedProfiles.FirstOrDefault();
        }
    }
}
