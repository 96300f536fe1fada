/*
 * Code-behind for the premium features settings view. It only loads its markup. Applying these
 * settings is handled by the enclosing server settings view.
 */
using System.Windows;
using System.Windows.Controls;

using TeldaLio.ViewModels;
using TeldaLio.Views.Dialogs;
using TeldaLio.ViewModels.Servers;

using Microsoft.Win32;
using TeldaLio.ViewModels.Servers.Settings;

namespace TeldaLio.Views.Servers.Settings
{
    /// <summary>
    /// Interaction logic for ServerPremiumFeaturesSettingsView.xaml
    /// </summary>
    public partial class ServerPremiumFeaturesSettingsView : UserControl
    {
        public ServerPremiumFeaturesSettingsView()
        {
            InitializeComponent();
        }
    }
}
