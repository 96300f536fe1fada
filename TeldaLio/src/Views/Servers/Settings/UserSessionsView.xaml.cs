/*
 * Code-behind for the user sessions settings view. It only loads its markup.
 */
namespace TeldaLio.Views.Servers.Settings
{
    using System.Windows.Controls;
    using System.Windows.Markup;


    /// <summary>
    /// Interaction logic for UserSessionsView.xaml
    /// </summary>
    public partial class UserSessionsView : UserControl
    {
        public UserSessionsView()
        {
            this.InitializeComponent();
        }
    }
}
