/*
 * Holds the texts of a one-line entry dialog. It builds the dialog's text box view model from the
 * limit, starting text, help text, regex and optional validation function the caller passes.
 */
using System;
using System.Text.RegularExpressions;
using TeldaLio.ViewModels.Common;

namespace TeldaLio.ViewModels.Dialogs
{
    /// <summary>
    /// One-line text entry dialog (add or rename): captions and the validated text box.
    /// </summary>
    public class AddEditDialogViewModel : SimpleBaseViewModel
    {
        public string TitleText { get; }
        public string InfoText { get; }
        public string AcceptButtonText { get; }
        public string CancelButtonText { get; }

        public TextBoxWithValidationViewModel TextBoxWithValidationViewModel { get; }

        public AddEditDialogViewModel(int characterLimit, string titleText, string text, string helpString, string infoText,
            string acceptButtonText, string cancelButtonText, Regex regex, Func<string, bool> validationAction)
        {
            TitleText = titleText;
            InfoText = infoText;
            AcceptButtonText = acceptButtonText;
            CancelButtonText = cancelButtonText;
            // The starting text goes to the text box as its initial value.
            TextBoxWithValidationViewModel = new TextBoxWithValidationViewModel(characterLimit, text, helpString, regex, validationAction);
        }
    }
}
