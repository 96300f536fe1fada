/*
 * Forwards clicks on a server menu item to the left menu view model, using the item's Id to pick
 * which entry to activate.
 */
using System.Windows;
using System.Windows.Controls;
using TeldaLio.CustomControls;
using TeldaLio.ViewModels.Servers;

namespace TeldaLio.Views.Servers
{
    public partial class LeftServerMenuView : UserControl
    {
        public LeftServerMenuView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Throws InvalidCastException if the sender is not a ServerMenuItem or the DataContext is
        /// not this view model.
        /// </summary>
        private void MenuItemClick(object sender, RoutedEventArgs e)
        {
            ((LeftServerMenuViewModel)DataContext).ActivateMenuById(((ServerMenuItem)sender).Id);
        }
    }
}
