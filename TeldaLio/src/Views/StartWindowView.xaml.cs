/*
 * Start page view whose button handlers each cast the DataContext to the start view model and call
 * the matching action.
 */
using System.Windows;

namespace TeldaLio.Views
{
    public partial class StartWindowView
    {
        public StartWindowView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each handler assumes the DataContext is a StartWindowViewModel; any other type throws
        /// InvalidCastException.
        /// </summary>
        private void ConnectvSpaceManagerHandler(object sender, RoutedEventArgs arg)
        {
            ((ViewModels.StartWindowViewModel)DataContext).OnConnectClick();
        }

        private void ShowDisconnectDialogHandler(object sender, RoutedEventArgs arg)
        {
            ((ViewModels.StartWindowViewModel)DataContext).ShowDisconnectDialog();
        }

        private void ServersButtonClickHandler(object sender, RoutedEventArgs arg)
        {
            ((ViewModels.StartWindowViewModel)DataContext).OnServersButtonClick();
        }

        private void DevicesButtonClickHandler(object sender, RoutedEventArgs arg)
        {
            ((ViewModels.StartWindowViewModel)DataContext).OnDevicesButtonClick();
        }

        private void StartvSpaceManagerHandler(object sender, RoutedEventArgs arg)
        {
            ((ViewModels.StartWindowViewModel)DataContext).LaunchVSpaceManagerClick();
        }
    }
}
