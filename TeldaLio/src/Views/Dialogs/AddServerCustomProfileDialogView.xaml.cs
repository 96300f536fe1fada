/*
 * Dialog for adding a custom profile to a server. The view model built from the ServerModel holds
 * the chosen name and predefined profile, and the two properties read them back for the caller
 * after OK closes the dialog.
 */
using System.Windows;
using System.Windows.Controls;
using TeldaLio.Models;
using TeldaLio.ViewModels.Dialogs;

namespace TeldaLio.Views.Dialogs
{
    /// <summary>
    /// Needs to add new custom profile for selected server
    /// </summary>
    public partial class AddServerCustomProfileDialogView : BaseDialog.BaseDialogView
    {
        public AddServerCustomProfileDialogView(ServerModel serverModel)
        {
            InitializeComponent();
            this.DataContext = new AddServerCustomProfileDialogViewModel(serverModel);
        }

        public string NewCustomProfileName => ((AddServerCustomProfileDialogViewModel) this.DataContext).NewCustomProfileName;

        /// <summary>
        /// Throws if no predefined profile is selected, because SelectedPredefinedProfile is
        /// dereferenced directly.
        /// </summary>
        public uint PredefinedProfileId => ((AddServerCustomProfileDialogViewModel)this.DataContext).SelectedPredefinedProfile.Key;

        private void OnOkClick(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        private void OnCancelClick(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
