/*
 * Code-behind for the server dashboard. It forwards layout size changes and navigation clicks to
 * the ServerDashboardViewModel held in DataContext.
 */
using System.Windows;
using TeldaLio.ViewModels.Servers;
using System.Windows.Threading;

namespace TeldaLio.Views.Servers
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for ServerDashboardView.xaml
    /// </summary>
    public partial class ServerDashboardView : UserControl
    {
        public ServerDashboardView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Width updates run in order from three measured elements: the second column, the resized
        /// StackPanel itself, and the first block panel. Any other sender type, or a DataContext
        /// that is not the dashboard view model, makes a cast throw.
        /// </summary>
        private void BlockSizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            ((ViewModels.Servers.ServerDashboardViewModel)this.DataContext).CalculateFirstBlockModel1TextWidth(this.SecondColumn.ActualWidth);
            ((ViewModels.Servers.ServerDashboardViewModel)this.DataContext).CalculateSecondBlockModel2TextWidth(((StackPanel)sender).ActualWidth);
            ((ViewModels.Servers.ServerDashboardViewModel)this.DataContext).UpdateBlockDisplayModeBack(this.FirstBlockStackPanel.ActualWidth);
        }

        /// <summary>
        /// Both click handlers take no arguments from the event and rely on the view model's
        /// current selection.
        /// </summary>
        private void ShowServerSessions(object sender, System.Windows.RoutedEventArgs e)
        {
            ((ViewModels.Servers.ServerDashboardViewModel)this.DataContext).ShowServerSessions();
        }

        private void ViewServerExtensions(object sender, System.Windows.RoutedEventArgs e)
        {
            ((ViewModels.Servers.ServerDashboardViewModel)this.DataContext).ViewServerExtensions();
        }
    }
}
