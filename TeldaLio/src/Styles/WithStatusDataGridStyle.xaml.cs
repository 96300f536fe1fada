/*
 * Handlers for a status data grid style. The status sort button finds its enclosing CustomDataGrid
 * and sorts it, and bring-into-view requests are marked handled.
 */
using TeldaLio.CustomControls;
using System.Windows;
using System.Windows.Controls;

namespace TeldaLio.Styles {
    public partial class WithStatusDataGridStyle : ResourceDictionary {

        private void SortByStatus(object sender, RoutedEventArgs e) {
            CustomDataGrid dataGrid = Utils.FindParent<CustomDataGrid>((Button)sender);
            dataGrid.SortByStatus();
            e.Handled = true;
        }

        public void DataGridDocumentsRequestBringIntoView(object sender, RequestBringIntoViewEventArgs e) {
            e.Handled = true;
        }
    }
}
