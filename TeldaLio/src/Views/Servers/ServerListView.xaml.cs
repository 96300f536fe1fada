/*
 * Code-behind for the server list view. It only loads its markup and adds no logic.
 */
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Controls;


using TeldaLio.ViewModels;
using TeldaLio.ViewModels.Servers;

namespace TeldaLio.Views.Servers
{
    public partial class ServerListView : UserControl
    {
        public ServerListView()
        {
            InitializeComponent();
        }
    }
}
