using System.Windows.Controls;
using TeldaLio.ViewModels.Servers;

namespace TeldaLio.Views.Servers
{
    public partial class ServerWindowView : UserControl
    {
        private ServerWindowViewModel _serverWindowViewModel;
        public ServerWindowViewModel ServerWindowViewModel
        {
            get
            {
                // Cached on the first read, so later DataContext changes are ignored. A null
                // DataContext is not kept and is read again next time.
                return _serverWindowViewModel
                       ?? (_serverWindowViewModel = (ServerWindowViewModel)DataContext);
            }
        }

        public ServerWindowView()
        {
            InitializeComponent();
        }
    }
}
