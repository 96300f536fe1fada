using TeldaLio.Utilites.ExtentionMethods;
using TeldaLio.Utilites.Interfaces;
using System;
using System.Windows;
using System.Windows.Controls;

namespace TeldaLio.Utilites.AttachedProperties
{
    public class DataGridCustomColumns
    {
        public static readonly DependencyProperty AllowCustomColumnsProperty =
            DependencyProperty.RegisterAttached("AllowCustomColumns", typeof(Boolean), typeof(DataGridCustomColumns),
    new UIPropertyMetadata(false, OnAllowCustomColumnsChanged));

        public static bool GetAllowCustomColumns(DataGrid grid)
        {
            return (bool)grid.GetValue(AllowCustomColumnsProperty);
        }

        public static void SetAllowCustomColumns(DataGrid grid, bool value)
        {
            grid.SetValue(AllowCustomColumnsProperty, value);
        }

        static void OnAllowCustomColumnsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var dataGrid = d as DataGrid;
            if (dataGrid == null)
                return;

            var oldValue = (bool)e.OldValue;
            var newValue = (bool)e.NewValue;

            // The callback runs only when the value changes, so the else branch is the
            // true-to-false case, where auto-generation comes back and rebuilds stop.
            if (!oldValue && newValue)
            {
                dataGrid.AutoGenerateColumns = false;               
                // Only later data-context changes trigger a rebuild; a DataContext already set
                // when the property turns on gets no columns from here until it changes.
                dataGrid.DataContextChanged += HandleCustomColumns;
            }
            else
            {
                dataGrid.AutoGenerateColumns = true;
                dataGrid.DataContextChanged -= HandleCustomColumns;
            }
        }

        private static void HandleCustomColumns(object sender, DependencyPropertyChangedEventArgs e)
        {
            var datagrid = sender as DataGrid;
            // Columns are rebuilt only while the property is still true and the new context
            // implements IColumnsDefinitions; otherwise the existing columns stay as they are.
            if (datagrid == null || GetAllowCustomColumns(datagrid) == false) return;
            if (datagrid.DataContext is IColumnsDefinitions == false) return;
            datagrid.ReorderColumns();
          

        }

    }
}
