namespace TeldaLio.Views.Servers.Settings
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for PerformanceProfilesView.xaml
    /// </summary>
    public partial class PerformanceProfilesView : UserControl
    {
        /// <summary>
        /// There are no handlers or state here; the constructor only loads the markup.
        /// </summary>
        public PerformanceProfilesView()
        {
            this.InitializeComponent();
        }        
    }
}
