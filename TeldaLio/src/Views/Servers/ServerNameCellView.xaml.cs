/*
 * Code-behind for one server name cell. A mouse button event opens that row's server through its
 * view model.
 */
namespace TeldaLio.Views.Servers
{
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// Interaction logic for ServerNameCellView.xaml
    /// </summary>
    public partial class ServerNameCellView : UserControl
    {
        public ServerNameCellView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// DataContext must be the row's ServerViewModel, or the cast throws.
        /// </summary>
        private void ViewServer(object sender, MouseButtonEventArgs e)
        {
            ((ViewModels.Servers.ServerViewModel)this.DataContext).ViewServer();
        }
    }
}
