/*
 * Code-behind for the server extension list view. It only loads its markup and has no handlers.
 */
using System.Windows;
using System.Windows.Controls;

namespace TeldaLio.Views.Servers.Extentions
{
    /// <summary>
    /// Interaction logic for ServerExtensionView.xaml
    /// </summary>
    public partial class ServerExtensionView : UserControl
    {
        public ServerExtensionView()
        {
            InitializeComponent();
        }
    }
}
