/*
 * Code-behind for a device profile view that passes tab changes and the apply-settings action to
 * the view model held in DataContext.
 */
using System.Windows;
using System.Windows.Controls;

using TeldaLio.ViewModels.Devices.Profile;

namespace TeldaLio.Views.Devices.Profile
{
    public partial class DeviceProfileView : UserControl
    {
        private void TabSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs args)
        {
            // The hard cast throws if DataContext holds some other type, so this view needs a
            // BaseDeviceProfileViewModel to be set.
            BaseDeviceProfileViewModel viewModel = (BaseDeviceProfileViewModel)DataContext;
            TabControl tabs = (TabControl)sender;
            (tabs.SelectedItem as TabItem)?.Focus();
            // The index that SetSelectedIndex returns is written back to the tab control, so the
            // view model decides which tab ends up selected.
            tabs.SelectedIndex = viewModel.SetSelectedIndex(tabs.SelectedIndex);
            viewModel.AddBreadCrumbInformation();
        }

        private void ApplyDeviceSettingsHandler(object sender, RoutedEventArgs args)
        {
            BaseDeviceProfileViewModel viewModel = (BaseDeviceProfileViewModel)DataContext;
            viewModel.ApplySettings();
        }

        #region Automatic generated default contructor
        public DeviceProfileView()
        {
            InitializeComponent();
        }
        #endregion
    }
}
