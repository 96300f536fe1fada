/*
 * Code-behind for the server sessions list. Each button handler calls one parameterless
 * ServerSessionsListViewModel action on the bound DataContext. The constructor makes the
 * multi-view control visible once the markup has loaded.
 */
namespace TeldaLio.Views.Servers
{
    using System.Windows;
    using System.Windows.Controls;

    using TeldaLio.ViewModels.Servers;

    /// <summary>
    /// Interaction logic for ServerSessionsListView.xaml
    /// </summary>
    public partial class ServerSessionsListView : UserControl
    {
        /// <summary>
        /// Every handler here ignores sender and event data. The view model acts on its own current
        /// session selection. The cast throws if DataContext is unset or of another type.
        /// </summary>
        private void DetailsButtonClick(object sender, RoutedEventArgs e)
        {
            ((ServerSessionsListViewModel)this.DataContext).ShowSessionDetails();
        }

        private void TakeControlButtonClick(object sender, RoutedEventArgs e)
        {
            ((ServerSessionsListViewModel)this.DataContext).TakeSessionControl();
        }

        private void SendMessageButtonClick(object sender, RoutedEventArgs e)
        {
            ((ServerSessionsListViewModel)this.DataContext).SendMessageToSession();
        }

        private void RunCommandButtonClick(object sender, RoutedEventArgs e)
        {
            ((ServerSessionsListViewModel)this.DataContext).RunCommandInSession();
        }

        /// <summary>
        /// Unlike the other handlers, this one refreshes the whole list rather than acting on one
        /// session.
        /// </summary>
        private void RefreshAllSessionsButtonClick(object sender, RoutedEventArgs e)
        {
            ((ServerSessionsListViewModel)this.DataContext).RefreshAllSessions();
        }

        private void DisconnectButtonClick(object sender, RoutedEventArgs e)
        {
            ((ServerSessionsListViewModel)this.DataContext).DisconnectSession();
        }

        private void StopButtonClick(object sender, RoutedEventArgs e)
        {
            ((ServerSessionsListViewModel)this.DataContext).StopSession();
        }

        private void FindDeviceButtonClick(object sender, System.Windows.RoutedEventArgs e)
        {
            ((ServerSessionsListViewModel)this.DataContext).FindDeviceBySession();
        }

        private void StartMultiViewButtonClick(object sender, System.Windows.RoutedEventArgs e)
        {
            ((ServerSessionsListViewModel)this.DataContext).StartMultiView();
        }

        public ServerSessionsListView()
        {
            this.InitializeComponent();
            // This must follow InitializeComponent, which creates the named SessionMultiViewCtrl
            // element. Before that call the field is null.
            this.SessionMultiViewCtrl.Visibility = Visibility.Visible;
        }
    }
}
