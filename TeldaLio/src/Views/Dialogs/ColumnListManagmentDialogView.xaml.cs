/*
 * Code-behind for a column management dialog. It wraps the given header dictionary, keyed by
 * string, in a view model and passes the Apply click straight to that view model's OnApplyClick.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using TeldaLio.ViewModels.Dialogs;
using TeldaLio.Utilites;

namespace TeldaLio.Views.Dialogs
{
    /// <summary>
    /// Interaction logic for ColumnListManagmentDialogView.xaml
    /// </summary>
    public partial class ColumnListManagmentDialogView : BaseDialog.BaseDialogView
    {
        public ColumnListManagmentDialogView(Dictionary<string, TableHeaderDescription> headers)
        {
            InitializeComponent();
            DataContext = new ColumnListManagmentDialogViewModel(headers);
        }

        private void OnApplyClick(object sender, RoutedEventArgs e)
        {
            (DataContext as ColumnListManagmentDialogViewModel).OnApplyClick(sender, e);
        }
    }
}
