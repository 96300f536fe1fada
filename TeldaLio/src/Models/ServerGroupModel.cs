using System.Collections.Generic;

namespace TeldaLio.Models
{
    /// <summary>
    /// A named server group of a profile, with its servers in order.
    /// </summary>
    public class ServerGroupModel
    {
        public string GroupName { get; }
        public List<ServerModel> Servers { get; }

        public ServerGroupModel(string groupName)
        {
            GroupName = groupName;
            Servers = new List<ServerModel>();
        }
    }
}
