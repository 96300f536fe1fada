/*
 * Code-behind for the profile login control, with no logic beyond loading its XAML in the
 * constructor.
 */
using System.Windows;
using System.Windows.Controls;

using TeldaLio.ViewModels.Devices.Profile;

namespace TeldaLio.Views.Devices.Profile
{
     public partial class ProfileLoginView : UserControl
    {
        #region Automatic generated default contructor

        public ProfileLoginView()
        {
            InitializeComponent();
        }
        #endregion
    }
}
