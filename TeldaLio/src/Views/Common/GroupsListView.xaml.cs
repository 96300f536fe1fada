/*
 * Forwards user actions from the list control to its GroupsListViewModel. Item clicks go through
 * the clicked element's IGroupsListViewItem, while toolbar buttons call the view model taken from
 * DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TeldaLio.Utilites.Interfaces;
using TeldaLio.ViewModels.Common;

namespace TeldaLio.Views.Common
{
    /// <summary>
    /// List of groups or servers over a GroupsListViewModel; the buttons only raise the view
    /// model's requests, and its owner does the work.
    /// </summary>
    public partial class GroupsListView : UserControl
    {
        /// <summary>
        /// DataContext is cast on each access, so it must be a GroupsListViewModel before any
        /// button is clicked.
        /// </summary>
        private GroupsListViewModel ViewModel => (GroupsListViewModel)DataContext;

        private void ItemClick(object sender, MouseButtonEventArgs e)
        {
            ((IGroupsListViewItem)((FrameworkElement)sender).DataContext).RequestSelectionChange();
            // Marking the event handled keeps the click from bubbling to parent handlers.
            e.Handled = true;
        }

        private void AddClick(object sender, RoutedEventArgs e)
        {
            ViewModel.OnAddItem();
        }

        private void RemoveClick(object sender, RoutedEventArgs e)
        {
            ViewModel.OnRemoveItem();
        }

        private void MoveUpClick(object sender, RoutedEventArgs e)
        {
            ViewModel.MoveUp();
        }

        private void MoveDownClick(object sender, RoutedEventArgs e)
        {
            ViewModel.MoveDown();
        }

        private void RefreshClick(object sender, RoutedEventArgs e)
        {
            ViewModel.Refresh();
        }

        public GroupsListView()
        {
            InitializeComponent();
        }
    }
}
