/*
 * Code-behind for a report message list dialog whose single button closes the window.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using TeldaLio.ViewModels.Dialogs;


namespace TeldaLio.Views.Dialogs
{
    /// <summary>
    /// Interaction logic for ReportDialogView.xaml
    /// </summary>
    public partial class ReportDialogView : BaseDialog.BaseDialogView
	{
        public ReportDialogView(List<string> reportMessages)
		{
            InitializeComponent();
			DataContext = new ReportDialogViewModel( reportMessages);
		}

        private void OnButtonOnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Resetting SelectedIndex to -1 undoes every selection, so rows never stay highlighted.
        /// The reset raises SelectionChanged once more, but setting -1 again then changes nothing.
        /// </summary>
        private void SelectorOnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ((ListView)sender).SelectedIndex = -1;
        }
    }
}
