/*
 * Code-behind for the breadcrumb bar: clicking an item casts the clicked element's DataContext to
 * the item view model and runs its Navigate action.
 */
using System.Windows;
using System.Windows.Controls;
using TeldaLio.Navigation.BreadCrumbs.ViewModels;

namespace TeldaLio.Navigation.BreadCrumbs.Views
{
    public partial class BreadCrumbsView : UserControl
    {
        public BreadCrumbsView()
        {
            InitializeComponent();
        }

        private void OnItemClick(object sender, RoutedEventArgs e)
        {
            ((BreadCrumbsMenuItemViewModel)((FrameworkElement)sender).DataContext).Navigate();
        }
    }
}
