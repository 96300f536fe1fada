using System.Windows;
using System.Windows.Controls;
using TeldaLio.ViewModels.Servers;
using System.Windows.Threading;

namespace TeldaLio.Views.Servers
{
    public partial class ServerDashboardView : UserControl
    {

        public ServerDashboardView()
        {
            InitializeComponent();
        }
    }
}
