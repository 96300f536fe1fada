using System.Windows;

namespace TeldaLio.ViewModels.Dialogs
{
    /// <summary>
    /// Closes the dialog that holds the clicked button with a true (OK) or false (Cancel) result.
    /// </summary>
    public class OkCancelDialogViewModel : SimpleBaseViewModel
    {
        public void OnOkClick(object sender, RoutedEventArgs e)
        {
            Window window = Utils.FindParent<Window>((DependencyObject)sender);
            if (window != null)
                window.DialogResult = true;
        }

        public void OnCancelClick(object sender, RoutedEventArgs e)
        {
            Window window = Utils.FindParent<Window>((DependencyObject)sender);
            if (window != null)
                window.DialogResult = false;
        }
    }
}
