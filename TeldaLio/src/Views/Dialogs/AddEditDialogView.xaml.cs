/*
 * Shows a one-field text dialog for adding or editing a value. The constructor passes every
 * display and validation setting to an AddEditDialogViewModel, and Confirm reads the entered text
 * back from that view model's nested text-box view model. An optional callback can keep the dialog
 * open.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using TeldaLio.ViewModels.Dialogs;

namespace TeldaLio.Views.Dialogs
{
    /// <summary>
    /// Interaction logic for AddEditDialog.xaml
    /// </summary>
    public partial class AddEditDialogView
    {
        /// <summary>
        /// Optional check run on OK with the entered text; when it returns false the dialog stays
        /// open.
        /// </summary>
        private readonly Func<string, bool> _okClickAction;
        
        public string Value { get; set; }

        public AddEditDialogView(int characterLimit
            , string titleText
            , string text = ""
            , string infoText = ""
            , string helpString = ""
            , string acceptButtonText = "OK"
            , string cancelButtonText = "Cancel"
            , Regex regex = null                    // Allowed symbols
            , Func<string, bool> validationAction = null
            , Func<string, bool> okClickAction = null)
        {
            // Viewmodel can't change View - only by bind ar trigger
            this.InitializeComponent();
            _okClickAction = okClickAction;
            // The view model receives helpString before infoText, the reverse of this
            // constructor's parameter order.
            this.DataContext = new AddEditDialogViewModel(characterLimit, titleText, text, helpString, infoText, acceptButtonText, cancelButtonText, regex, validationAction);
        }

        private void Confirm(object sender, RoutedEventArgs e)
        {
            this.Value = ((AddEditDialogViewModel)this.DataContext).TextBoxWithValidationViewModel.Text;
            if (_okClickAction == null || _okClickAction(this.Value))
            {
                // Empty text gives false, which closes the dialog as cancelled even though the
                // callback accepted it.
                this.DialogResult = !string.IsNullOrEmpty(this.Value);
            }
        }

        private void Cancel(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
