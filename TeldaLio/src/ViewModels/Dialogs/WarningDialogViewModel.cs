/*
 * Holds the bindable text for a warning dialog with a title, a message and up to two buttons,
 * raising change notifications through the base class's OnPropertyChanged. The right button is
 * collapsed while its text is null. The click handlers set the enclosing window's DialogResult to
 * true or false.
 */
using System;
using System.Windows;

namespace TeldaLio.ViewModels.Dialogs
{
    public class WarningDialogViewModel : SimpleBaseViewModel
    {
        private string _title;
        private string _warningText;
        private string _leftButtonText;
        private string _rightButtonText;
        private Visibility _rightButtonVisibility;

        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                OnPropertyChanged("Title");
            }
        }

        public string WarningText
        {
            get { return _warningText; }
            set
            {
                _warningText = value;
                OnPropertyChanged("WarningText");
            }
        }

        public string LeftButtonText
        {
            get { return _leftButtonText; }
            set
            {
                _leftButtonText = value;
                OnPropertyChanged("LeftButtonText");
            }
        }

        public string RightButtonText
        {
            get { return _rightButtonText; }
            set
            {
                _rightButtonText = value;
                OnPropertyChanged("RightButtonText");
                // RightButtonVisibility depends on this text, so bindings must re-read it too; for
                // example, setting the text from null to "Cancel" turns Collapsed into the stored
                // Visible.
                OnPropertyChanged("RightButtonVisibility");
            }
        }

        public Visibility RightButtonVisibility
        {
            // A null text always collapses the button, whatever value was stored.
            get { return _rightButtonText == null ? Visibility.Collapsed : _rightButtonVisibility; }
            set
            {
                _rightButtonVisibility = value;
                OnPropertyChanged("RightButtonVisibility");
            }
        }

        public void OnOkClick(object sender, EventArgs e)
        {
            Window window = Utils.FindParent<Window>((DependencyObject)sender);
            // If no Window is found above the sender, the click does nothing.
            if (window != null)
                window.DialogResult = true;
        }

        public void OnCancelClick(object sender, RoutedEventArgs e)
        {
            Window window = Utils.FindParent<Window>((DependencyObject)sender);
            if (window != null)
                window.DialogResult = false;
        }

        public WarningDialogViewModel()
        {
            // Defaults to Visible so that a right button with text shows without extra setup.
            _rightButtonVisibility = Visibility.Visible;
        }
    }
}
