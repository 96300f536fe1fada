/*
 * Code-behind for the Rx300 about control, with no logic beyond loading its XAML in the
 * constructor.
 */
using System.Windows;
using System.Windows.Controls;

namespace TeldaLio.Views.Devices.Profile.Rx300
{
    public partial class Rx300AboutView : UserControl
    {
        #region Automatic generated default contructor
        public Rx300AboutView()
        {
            InitializeComponent();
        }
        #endregion
    }
}
