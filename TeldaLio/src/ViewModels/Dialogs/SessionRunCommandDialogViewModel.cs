/*
 * Keeps the command text for the run-command dialog and raises a change notification so the bound
 * text box follows edits and browsed paths.
 */
using System.Windows;
using Microsoft.Win32;

namespace TeldaLio.ViewModels.Dialogs
{
    /// <summary>
    /// Run-command dialog: RunCommandText is typed or picked with Browse.
    /// </summary>
    public class SessionRunCommandDialogViewModel : OkCancelDialogViewModel
    {
        private string _runCommandText;
        public string RunCommandText
        {
            get { return _runCommandText; }
            set
            {
                _runCommandText = value;
                OnPropertyChanged("RunCommandText");
            }
        }

        public void OnBrowseClick(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            // ShowDialog returns a nullable bool, and only true (a file was chosen) replaces the
            // text; cancelling keeps what was typed.
            if (dialog.ShowDialog() == true)
                RunCommandText = dialog.FileName;
        }
    }
}
