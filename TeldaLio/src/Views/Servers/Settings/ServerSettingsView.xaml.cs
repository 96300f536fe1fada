/*
 * Code-behind for the server settings tabs. Each apply button calls its own method on the
 * application-wide App.SelectedServerSettings object. Tab selection changes are reported through
 * an optional callback. Construction calls OnLoaded on that shared object, so it must be assigned
 * before this view is created.
 */
namespace TeldaLio.Views.Servers.Settings
{
    using System.Windows;
    using System.Windows.Controls;

    using TeldaLio.ViewModels.Servers;
    using TeldaLio.ViewModels.Servers.Settings;

    /// <summary>
    /// Interaction logic for ServerSettingsView.xaml
    /// </summary>
    public partial class ServerSettingsView : UserControl
    {
        public delegate void OnTabItemChanged(int tabItemIndex);

        /// <summary>
        /// Any listener may assign this callback. When it is null, tab changes are simply not
        /// reported.
        /// </summary>
        public OnTabItemChanged OnTabItemSelected { get; set; }           

        public ServerSettingsView()
        {
            this.InitializeComponent();

            // This runs on every construction, so creating the view twice calls OnLoaded twice on
            // the same shared settings object.
            App.SelectedServerSettings.OnLoaded();
        }

       private void OnSelected(object sender, RoutedEventArgs e)
       {
           // The null check skips events where the selection is cleared, which avoids reporting an
           // index of -1.
           if (((TabControl)sender).SelectedItem != null)
           {
               this.OnTabItemSelected?.Invoke(((TabControl)sender).SelectedIndex);
           }
       }            

        private void ApplyHostComputerSettings(object sender, RoutedEventArgs e)
        {
            App.SelectedServerSettings.ApplyHostComputerSettings();
        }

        private void ApplyUserSessionsSettings(object sender, RoutedEventArgs e)
        {
            App.SelectedServerSettings.ApplyUserSessionsSettings();
        }

        private void ApplyPeripheralSettings(object sender, RoutedEventArgs e)
        {
            App.SelectedServerSettings.ApplyPeripheralSettings();
        }

        /// <summary>
        /// Handles the Click event of the ApplyPremiumFeaturesSettings control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void ApplyPremiumFeaturesSettingsClick(object sender, RoutedEventArgs e)
        {
            // The as cast yields null when no tab is selected or the selected item is not a
            // TabItem. In that case the premium settings are not applied.
            TabItem item = this.PremiumFeaturesSettingsCtrl.PremiumFeaturesSettingsTab.SelectedItem as TabItem;
            if (item != null)
                App.SelectedServerSettings.ApplyPremiumFeaturesSettingsClick();
        }

        private void ApplyPerformanceProfilesSettings(object sender, RoutedEventArgs e)
        {
            App.SelectedServerSettings.ApplyPerformanceProfilesSettings();
        }

        private void RestoreTab(object sender, RoutedEventArgs e)
        {
            // Despite the handler's name, this resets the settings object's defaults rather than
            // one tab's controls.
            App.SelectedServerSettings.RestoreDefaults();
        }
    }
}
