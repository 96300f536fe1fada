/*
 * Handlers for a hierarchical grid style. Checking or unchecking a checkbox writes IsExpanded on
 * the row's ICustomHierarchySort data context, and bring-into-view requests from the grid are
 * marked handled so they go no further.
 */
using System.Windows;
using TeldaLio.Utilites.Interfaces;
using System.Windows.Controls;

namespace TeldaLio.Styles {
    public partial class HierarcyDataGridStyle : ResourceDictionary {
        public void IsExpandedOnChecked(object sender, RoutedEventArgs e) {
            ((ICustomHierarchySort)((CheckBox)sender).DataContext).IsExpanded = true;
        }

        public void IsExpandedOnUnChecked(object sender, RoutedEventArgs e) {
            ((ICustomHierarchySort)((CheckBox)sender).DataContext).IsExpanded = false;
        }

        public void DataGridDocumentsRequestBringIntoView(object sender, RequestBringIntoViewEventArgs e) {
            e.Handled = true;
        }
    }
}
