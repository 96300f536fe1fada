/*
 * Code-behind for a new-profile header. Its save-as button calls SaveAsProfile on the
 * NewL300SettingsHeaderViewModel in DataContext, and the cast throws if DataContext has another
 * type.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using TeldaLio.ViewModels.Devices.Profile;

namespace TeldaLio.Views.Devices.Profile
{
    public partial class NewProfileHeaderView
    {
        private void SaveAsProfileButtonHandler(object sender, RoutedEventArgs args)
        {
            ((NewL300SettingsHeaderViewModel) DataContext).SaveAsProfile();
        }

        public NewProfileHeaderView()
        {
            InitializeComponent();
        }
    }
}
