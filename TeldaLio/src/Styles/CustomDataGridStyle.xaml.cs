/*
 * Event handlers for a data grid style. Each handler walks up from the element that raised the
 * event to the enclosing CustomDataGrid, and to the column header where needed, then forwards the
 * action to the grid: column management, status sorting or column resizing.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using TeldaLio.CustomControls;

namespace TeldaLio.Styles {
    public partial class CustomDataGridStyle : ResourceDictionary {
        private void ThumbOnMouseEnter(object sender, MouseEventArgs e) {
            var header = Utils.FindParent<DataGridColumnHeader>((Thumb)sender);
            var dataGrid = Utils.FindParent<CustomDataGrid>(header);

            // Flags the grid while the pointer is over the resize thumb of the rightmost displayed
            // column. For example, with 5 columns only DisplayIndex 4 sets true.
            if (header.DisplayIndex == dataGrid.Columns.Count - 1) {
                dataGrid.IsLastColumnResizing = true;
            } else {
                dataGrid.IsLastColumnResizing = false;
            }
        }

        private void ThumbOnMouseLeave(object sender, MouseEventArgs e) {
            var dataGrid = Utils.FindParent<CustomDataGrid>((Thumb)sender);
            dataGrid.IsLastColumnResizing = false;
        }

        private void OnManageColumnListClick(object sender, RoutedEventArgs routedEventArgs) {
            var dataGrid = Utils.FindParent<CustomDataGrid>((Button)sender);
            dataGrid.ManageColumns();
        }

        private void SortByStatus(object sender, RoutedEventArgs e) {
            var dataGrid = Utils.FindParent<CustomDataGrid>((Button)sender);
            dataGrid.SortByStatus();
            e.Handled = true;
        }

        private void ColumnOnSizeChanged(object sender, SizeChangedEventArgs e) {
            var header = Utils.FindParent<DataGridColumnHeader>((Grid)sender);
            var dataGrid = Utils.FindParent<CustomDataGrid>((Grid)sender);

            // Uses the column's DisplayIndex when the header has a column, otherwise the header's
            // own DisplayIndex.
            dataGrid.OnColumnSizeChanged(header.Column?.DisplayIndex ?? header.DisplayIndex, e);
        }
    }
}
