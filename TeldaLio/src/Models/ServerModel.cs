namespace TeldaLio.Models
{
    /// <summary>
    /// A server in a profile's server group: its name and address text. Two models are equal when
    /// both match.
    /// </summary>
    public class ServerModel
    {
        public string ServerName { get; }
        public string IpAdressStr { get; }

        public ServerModel(string serverName, string ipAdressStr)
        {
            ServerName = serverName;
            IpAdressStr = ipAdressStr;
        }

        public override bool Equals(object obj)
        {
            var other = obj as ServerModel;
            return other != null && other.ServerName == ServerName && other.IpAdressStr == IpAdressStr;
        }

        public override int GetHashCode()
        {
            return (ServerName ?? "").GetHashCode() ^ (IpAdressStr ?? "").GetHashCode();
        }
    }
}
