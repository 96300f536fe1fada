/*
 * Code-behind for a progress dialog that starts the view model's work once the window has loaded.
 * It lets the user open the collected report in a nested modal dialog, and it closes only when the
 * view model agrees to cancel.
 */
using System.Windows;
using System.Windows.Controls;
using TeldaLio.ViewModels.Dialogs;
using TeldaLio.ViewModels;

namespace TeldaLio.Views.Dialogs
{
    /// <summary>
    /// Interaction logic for ProgressDialogView.xaml
    /// </summary>
    public partial class ProgressDialogView : BaseDialog.BaseDialogView
    {
        public void SetProgressBarVisibility(Visibility Value)
        {
            TheProgressBar.Visibility = Value;
        }

        public ProgressDialogView()
        {
            InitializeComponent();
            DataContext = new ProgressDialogViewModel();
            // StartWork runs from Loaded rather than from the constructor, so the window is on
            // screen before the work begins.
            Loaded += (s, e) => { ((ProgressDialogViewModel)DataContext).StartWork(); };
        }

        private void ShowReportClick(object sender, RoutedEventArgs e)
        {
            ReportDialogView ReportDialog = new ReportDialogView(
                ((ProgressDialogViewModel)DataContext).Report)
            {
                Title = "Reports"
            };

            ReportDialog.ShowDialog();
        }

        private void CancelButtonClick(object sender, RoutedEventArgs e)
        {
            // Cancel returning false leaves the dialog open.
            if (((ProgressDialogViewModel)DataContext).Cancel())
            {
                Close();
            }
        }
    }
}
