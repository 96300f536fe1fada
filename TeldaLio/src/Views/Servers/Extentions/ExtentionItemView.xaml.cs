/*
 * Code-behind for one extension item in the server view. It shows a fixed maintenance-purchase
 * warning in a dialog titled "vSpace Console". It forwards settings clicks to the item's view
 * model.
 */
namespace TeldaLio.Views.Servers.Extentions
{
    using System.Windows;
    using System.Windows.Controls;

    using TeldaLio.Views.Dialogs;

    /// <summary>
    /// Interaction logic for ExtentionItemView.xaml
    /// </summary>
    public partial class ExtentionItemView : UserControl
    {
        public ExtentionItemView()
        {
            this.InitializeComponent();
        }

        private void HowToByeButtonClick(object sender, RoutedEventArgs e)
        {
            // The message and title are constant, so this handler reads no state from the item or
            // its view model.
            WarningDialogView.ShowWarningDialog("Please, contact your GarroVia reseller or login to your GarroVia Management Portal to purchase the GarroVia Annual Maintenance Program (AMP).", "vSpace Console");
        }

        /// <summary>
        /// The cast throws if DataContext is not an ExtensionItemViewModel, for example before
        /// binding sets it.
        /// </summary>
        private void SettingsButtonClick(object sender, RoutedEventArgs e)
        {
            ((ViewModels.Servers.Extentions.ExtensionItemViewModel)this.DataContext).SettingsButtonClick();
        }
    }
}
