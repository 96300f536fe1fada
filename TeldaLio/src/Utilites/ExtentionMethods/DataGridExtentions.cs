/*
 * Rebuilds a DataGrid's columns from its IColumnsDefinitions data context. Visible headers are
 * taken in Position order; each becomes either a read-only text column bound to BindingName or the
 * column that the header's CustomColumn factory returns for its width. The view model's reorder
 * and resize handlers are then attached to the grid.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using static TeldaLio.Utilites.TableHeaderDescription;
using TeldaLio.Utilites.Interfaces;
using System.Windows.Data;

namespace TeldaLio.Utilites.ExtentionMethods
{
    public static class DataGridExtentions
    {
        public static void ReorderColumns(this DataGrid dataGrid)
        {
            // A null grid also returns here, because the null-conditional makes the type test
            // false.
            if (dataGrid?.DataContext is IColumnsDefinitions == false) return;

            dataGrid.Columns.Clear();
            
            IColumnsDefinitions viewModel = (IColumnsDefinitions)dataGrid.DataContext;
            foreach (var header in viewModel.ColumnHeaders.OrderBy(item => item.Value.Position))
            {

                if (header.Value.IsVisible == false) continue;

                if( header.Value.CustomColumn == null)
                {
                    DataGridTextColumn column = new DataGridTextColumn()
                    {
                        Header = header.Key,
                        Binding = new System.Windows.Data.Binding(header.Value.BindingName),
                        IsReadOnly = true,
                        DisplayIndex = header.Value.Position,
                        Width = header.Value.Width
                    };
                    dataGrid.Columns.Add(column);
                }
                else
                {
                    dataGrid.Columns.Add(header.Value.CustomColumn(header.Value.Width));
                }

                
            }
            // The grid is collapsed when no header is visible or the dictionary is empty.
            dataGrid.Visibility = dataGrid.Columns.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
            dataGrid.ColumnDisplayIndexChanged += viewModel.OnReorderColumns;
            dataGrid.PreviewMouseMove += viewModel.OnResizeColumns;
        }
    }

    
}
