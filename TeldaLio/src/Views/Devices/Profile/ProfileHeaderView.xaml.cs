/*
 * Code-behind for a profile header that only loads its XAML. It adds no handlers or state.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using TeldaLio.ViewModels.Devices.Profile;

namespace TeldaLio.Views.Devices.Profile
{
    public partial class ProfileHeaderView
    {
        public ProfileHeaderView()
        {
            InitializeComponent();
        }
    }
}
