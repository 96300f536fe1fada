/*
 * Code-behind whose only handler asks the view model for the connection tab when the manage-groups
 * button is clicked.
 */
using System.Windows;
using System.Windows.Controls;
using TeldaLio.ViewModels.Devices.Profile;

namespace TeldaLio.Views.Devices.Profile
{
    public partial class ProfileConnectionOptionsView : UserControl
    {
        /// <summary>
        /// The as-cast with ?. makes the click do nothing when DataContext is null or another type.
        /// </summary>
        private void ManageGroupsButtonClick(object sender, RoutedEventArgs e)
        {
            (DataContext as ProfileConnectionOptionsViewModel)?.RequestConnectionTab();
        }

        #region Automatic generated default contructor

        public ProfileConnectionOptionsView()
        {
            InitializeComponent();
        }
        #endregion

    }
}
