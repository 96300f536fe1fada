/*
 * Generic warning and confirmation dialog whose title, text and button labels come from a
 * WarningDialogViewModel in DataContext. Static helpers build the view model, show the dialog
 * modally and, for a confirmation, turn the result into a bool. Button clicks go to the view model
 * together with their sender.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using TeldaLio.Views.Dialogs.BaseDialog;

namespace TeldaLio.Views.Dialogs
{
    public partial class WarningDialogView
    {
        private void OnOkClick(object sender, RoutedEventArgs e)
        {
            ((ViewModels.Dialogs.WarningDialogViewModel) DataContext).OnOkClick(sender, e);
        }

        private void OnCancelClick(object sender, RoutedEventArgs e)
        {
            ((ViewModels.Dialogs.WarningDialogViewModel) DataContext).OnCancelClick(sender, e);
        }

        /// <summary>
        /// A null or empty titleText falls back to "Warning". The right button is collapsed so only
        /// OK shows, and the dialog's result is ignored.
        /// </summary>
        public static void ShowWarningDialog(string message, string titleText = "")
        {
            var warningDialogViewModel = new ViewModels.Dialogs.WarningDialogViewModel
            {
                Title = string.IsNullOrEmpty(titleText) ? "Warning" : titleText,
                WarningText = message,
                LeftButtonText = "OK",
                RightButtonVisibility = Visibility.Collapsed
            };

            // The object initializer runs after the parameterless constructor, so this view model
            // replaces the default one that constructor sets.
            var warningDialog = new WarningDialogView {DataContext = warningDialogViewModel};
            warningDialog.ShowDialog();
        }

        public static bool ShowConfirmationDialog(string message)
        {
            var warningDialogViewModel = new ViewModels.Dialogs.WarningDialogViewModel
            {
                Title = "Confirmation",
                WarningText = message,
                LeftButtonText = "Yes",
                RightButtonText = "No"
            };

            var warningDialog = new WarningDialogView {DataContext = warningDialogViewModel};
            // A null result, from a dialog closed without a choice, is treated as No, just like
            // false.
            return warningDialog.ShowDialog() == true;
        }

        public WarningDialogView()
        {
            InitializeComponent();
            DataContext = new ViewModels.Dialogs.WarningDialogViewModel();
        }

        /// <summary>
        /// Unlike ShowWarningDialog, this constructor leaves RightButtonVisibility at the view
        /// model's default even when rightButtonText is null.
        /// </summary>
        public WarningDialogView(string title, string warningText, string leftButtonText, string rightButtonText = null)
        {
            InitializeComponent();
            DataContext = new ViewModels.Dialogs.WarningDialogViewModel
            {
                Title = title, 
                WarningText = warningText, 
                LeftButtonText = leftButtonText, 
                RightButtonText = rightButtonText
            };
        }
    }
}
