/*
 * Code-behind for a profile picker built for a list of device model ids. Ok and Cancel only set
 * DialogResult, so the selection is read afterwards through SelectedProfile and
 * SelectedSettingsState. Both properties are evaluated against the view model on each read. The
 * combo box handler shows the profile's config version only when it is non-zero.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using TeldaLio.Models;
using TeldaLio.ViewModels.Dialogs;

namespace TeldaLio.Views.Dialogs
{
    /// <summary>
    /// Interaction logic for ProfilesListDialogView.xaml
    /// </summary>
    public partial class ProfilesListDialogView : BaseDialog.BaseDialogView
    {
        public ProfileWrapper SelectedProfile => ((ProfilesListDialogViewModel)DataContext).SelectedProfileItem;

        /// <summary>
        /// Evaluated by the view model on every read rather than stored in this window.
        /// </summary>
        public byte SelectedSettingsState => ((ProfilesListDialogViewModel)DataContext).GetSelectedSettingsState();

        public ProfilesListDialogView(List<uint> DeviceModelIds)
        {
            InitializeComponent();
            DataContext = new ProfilesListDialogViewModel(DeviceModelIds);
        }

        private void OnOkClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void OnCancelClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void SelectUnselectAll(object sender, RoutedEventArgs e)
        {
            ((ProfilesListDialogViewModel)DataContext).SelectUnselectAll();
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A ConfigVersion of 0 hides both the label and the value. Any other number, say 3, is
            // written as "3", and both become visible. SelectedProfile is read from the view model
            // at event time.
            if (SelectedProfile.ConfigVersion == 0)
            {
                ConfigVersionTextBlock.Visibility = Visibility.Collapsed;
                ConfigVersionTextBlockValue.Visibility = Visibility.Collapsed;
            }
            else
            {
                ConfigVersionTextBlockValue.Text = SelectedProfile.ConfigVersion.ToString();
                ConfigVersionTextBlock.Visibility = Visibility.Visible;
                ConfigVersionTextBlockValue.Visibility = Visibility.Visible;
            }
        }
    }
}
