/*
 * Dialog for running a command in selected sessions. The constructor builds the explanation text
 * from the caller's description of the sessions and focuses the input box. The OK, cancel and
 * browse buttons each forward their click to the matching SessionRunCommandDialogViewModel method,
 * which holds the behaviour.
 */
using System.Windows;
using System.Windows.Controls;
using TeldaLio.ViewModels.Dialogs;

namespace TeldaLio.Views.Dialogs
{
    /// <summary>
    /// Interaction logic for SessionRunCommandDialogView.xaml
    /// </summary>
    public partial class SessionRunCommandDialogView : BaseDialog.BaseDialogView
    {
        public SessionRunCommandDialogView(string selectedSessions)
        {
            // Viewmodel can't change View - only by bind ar trigger
            this.InitializeComponent();
            this.DataContext = new SessionRunCommandDialogViewModel();
            // The caller's selectedSessions text is placed into the sentence as given, followed by
            // a note that the file must already be on the server the sessions connect to.
            this.TextBlockRunCommandComment.Text = "Type the name of a program, folder, document or Internet resource, and vSpace Pro Server will open it in " + selectedSessions +
                                                   "\n\nSpecified file must reside on the Server where selected sessions are connected.";
            // Focus goes to the command box so the user can type straight away.
            this.TextBoxRunCommandText.Focus();
        }

        private void RunCommandInSession(object sender, RoutedEventArgs e)
        {
            ((SessionRunCommandDialogViewModel)this.DataContext).OnOkClick(sender, e);
        }
        
        private void DoNotRunCommandInSession(object sender, RoutedEventArgs e)
        {
            ((SessionRunCommandDialogViewModel)this.DataContext).OnCancelClick(sender, e);
        }

        /// <summary>
        /// Browsing for a file is handled entirely by the view model.
        /// </summary>
        private void BrowseForCommandToRunInSession(object sender, RoutedEventArgs e)
        {
            ((SessionRunCommandDialogViewModel)this.DataContext).OnBrowseClick(sender, e);
        }
    }
}
