/*
 * Code-behind that only loads the view's XAML.
 */
using System.Windows.Controls;

namespace TeldaLio.Views.Devices.Profile.Rx300
{
    public partial class Rx300ProfileServerGroupsView : UserControl
    {
        public Rx300ProfileServerGroupsView()
        {
            InitializeComponent();
        }
    }
}
