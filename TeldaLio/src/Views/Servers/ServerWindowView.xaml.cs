/*
 * Server window view that exposes its DataContext as a typed view model through a lazily cached
 * property.
 */
using System.Windows;
using System.Windows.Controls;
using TeldaLio.ViewModels.Servers;
using System.Windows.Threading;

namespace TeldaLio.Views.Servers
{
    public partial class ServerWindowView : UserControl
    {
        private ServerWindowViewModel _serverWindowViewModel;
        public ServerWindowViewModel ServerWindowViewModel
        {
            get
            {
                // Caches on first non-null read, so later DataContext changes are not seen; a null
                // DataContext is not cached and is read again.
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
