using System.Windows.Controls;

namespace TeldaLio.Views.Devices.Profile.Rx300
{
    /// <summary>
    /// Hosts the login station control over the tab's AutomaticLoginViewModel.
    /// </summary>
    public partial class Rx300ProfileKioskModeView : UserControl
    {
        public Rx300ProfileKioskModeView()
        {
            InitializeComponent();
        }
    }
}
