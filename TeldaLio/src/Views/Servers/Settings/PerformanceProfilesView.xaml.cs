namespace TeldaLio.Views.Servers.Settings
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for PerformanceProfilesView.xaml
    /// </summary>
    public partial class PerformanceProfilesView : UserControl
    {
        /// <summary>
        /// The constructor only loads the markup.
        /// </summary>
        public PerformanceProfilesView()
        {
            this.InitializeComponent();
        }        

        private void AddCustomProfileClick(object sender, System.Windows.RoutedEventArgs e)
        {
            ((ViewModels.Servers.Settings.PerformanceProfilesViewModel)this.DataContext).AddCustomProfile();
        }
    }
}
