/*
 * Entry point that runs MonitorServerService under the Windows service controller.
 */
using System.ServiceProcess;

namespace PriteTec.Server
{
    class MonitorServerApp
    {
        static void Main(string[] args)
        {
            ServiceBase.Run(new MonitorServerService());
        }
    }
}
