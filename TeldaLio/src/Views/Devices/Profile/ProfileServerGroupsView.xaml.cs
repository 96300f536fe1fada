/*
 * Connects four server-group buttons to view model methods that move servers into or out of a
 * group and move a server up or down within it.
 */
using System.Windows;
using System.Windows.Controls;

using TeldaLio.ViewModels.Devices.Profile;

namespace TeldaLio.Views.Devices.Profile
{
    public partial class ProfileServerGroupsView : UserControl
    {
        /// <summary>
        /// Each handler casts DataContext directly, so clicking a button before a
        /// ProfileServerGroupsViewModel is set throws instead of doing nothing.
        /// </summary>
        private void MoveServersToGroup(object sender, RoutedEventArgs e)
        {
            ((ProfileServerGroupsViewModel)DataContext).MoveServersToGroup();
        }

        private void RemoveServersFromGroup(object sender, RoutedEventArgs e)
        {
            ((ProfileServerGroupsViewModel)DataContext).RemoveServersFromGroup();
        }

        private void MoveUp(object sender, RoutedEventArgs e)
        {
            ((ProfileServerGroupsViewModel)DataContext).MoveServerUpInGroup();
        }

        private void MoveDown(object sender, RoutedEventArgs e)
        {
            ((ProfileServerGroupsViewModel)DataContext).MoveServerDownInGroup();
        }

        public ProfileServerGroupsView()
        {
            InitializeComponent();
        }
    }
}
