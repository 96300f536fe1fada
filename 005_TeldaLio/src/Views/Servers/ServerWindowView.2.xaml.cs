using System.Windows;
using System.Windows.Controls;
using TeldaLio.ViewModels.Servers;
using System.Windows.Threading;

namespace TeldaLio.Views.Servers
{
    public partial class ServerWindowView : UserControl
    {
        /// <summary>
        /// Found by name through ServerWindowViewModel.ViewType, so renaming or moving this type
        /// breaks that lookup.
        /// </summary>
        public ServerWindowView()
        {
            InitializeComponent();
        }
    }
}
