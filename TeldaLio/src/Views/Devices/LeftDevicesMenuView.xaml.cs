/*
 * Code-behind of the devices side menu. Its click handlers forward to a view model: either the
 * clicked element's own DataContext or the menu's. Its size-change handlers copy measured heights
 * into view-model properties, picked by each element's Tag string. All handlers read DataContext
 * at the moment they run, so the menu's view model must be set before the Add buttons are used.
 * The size handlers instead return early while it is still null.
 */
using System.Windows;
using TeldaLio.ViewModels.Devices.LeftMenu;

namespace TeldaLio.Views.Devices
{
    /// <summary>
    /// Side menu of the devices section. The heights of its fixed parts and list boxes are passed
    /// to the view model, which shares the free height among the three lists.
    /// </summary>
    public partial class LeftDevicesMenuView
    {
        /// <summary>
        /// The cast runs on every read. A DataContext of another type throws InvalidCastException,
        /// while a null DataContext gives null.
        /// </summary>
        private LeftDevicesMenuViewModel ViewModel => (LeftDevicesMenuViewModel)DataContext;

        /// <summary>
        /// The handler works from the sender's DataContext, so one handler serves any element whose
        /// DataContext is a DeviceMenuItemViewModel.
        /// </summary>
        private void MenuItemClick(object sender, RoutedEventArgs e)
        {
            ((DeviceMenuItemViewModel)((FrameworkElement)sender).DataContext).ChangeSelect();
        }

        private void DeleteItemClick(object sender, RoutedEventArgs e)
        {
            ((DeviceMenuItemViewModel)((FrameworkElement)sender).DataContext).Remove();
        }

        private void AddSubnetClick(object sender, RoutedEventArgs e)
        {
            ViewModel.AddSubnet();
        }

        private void AddGroupClick(object sender, RoutedEventArgs e)
        {
            ViewModel.AddGroup();
        }

        private void AddProfileClick(object sender, RoutedEventArgs e)
        {
            ViewModel.AddProfile();
        }

        /// <summary>
        /// The null check skips sizes reported before the DataContext is set.
        /// </summary>
        private void MenuSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (ViewModel != null)
                ViewModel.ActualMenuHeight = e.NewSize.Height;
        }

        /// <summary>
        /// Tag 1-5 numbers the fixed parts: All Devices, LAN and the three list headers.
        /// </summary>
        private void PermanentSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (ViewModel == null) return;
            // A missing Tag, or one outside "1" to "5", matches no case, so the height is dropped.
            // A Tag that is not a string throws on the cast.
            switch ((string)((FrameworkElement)sender).Tag)
            {
                case "1": ViewModel.MenuPermanentHeight1 = e.NewSize.Height; break;
                case "2": ViewModel.MenuPermanentHeight2 = e.NewSize.Height; break;
                case "3": ViewModel.MenuPermanentHeight3 = e.NewSize.Height; break;
                case "4": ViewModel.MenuPermanentHeight4 = e.NewSize.Height; break;
                case "5": ViewModel.MenuPermanentHeight5 = e.NewSize.Height; break;
            }
        }

        private void ListBoxSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (ViewModel == null) return;
            switch ((string)((FrameworkElement)sender).Tag)
            {
                case "1": ViewModel.ListBox1ActualHeight = e.NewSize.Height; break;
                case "2": ViewModel.ListBox2ActualHeight = e.NewSize.Height; break;
                case "3": ViewModel.ListBox3ActualHeight = e.NewSize.Height; break;
            }
        }

        public LeftDevicesMenuView()
        {
            InitializeComponent();
        }
    }
}
