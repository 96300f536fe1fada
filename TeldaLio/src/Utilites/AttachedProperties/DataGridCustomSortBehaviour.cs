/*
 * Attached properties that make a DataGrid sort a column with a custom comparer instead of its
 * built-in sort. Setting AllowCustomSort or SortStringByLength to true hooks the grid's Sorting
 * event. The handler then cancels the default sort, flips the column's direction and assigns a
 * CustomDeviceSorter or StringByLengthSorter as the default view's CustomSort. The grid's default
 * view must be a ListCollectionView, otherwise sorting throws.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace TeldaLio.Utilites.AttachedProperties
{
    public class DataGridCustomSortBehaviour
    {
        /// <summary>
        /// Defaults to false. The change callback subscribes or unsubscribes the Sorting handler.
        /// </summary>
        public static readonly DependencyProperty AllowCustomSortProperty =
        DependencyProperty.RegisterAttached("AllowCustomSort",
        typeof(bool), typeof(DataGridCustomSortBehaviour),
            new UIPropertyMetadata(false, OnAllowCustomSortChanged));

        public static readonly DependencyProperty SortStringByLengthProperty =
            DependencyProperty.RegisterAttached("SortStringByLength",
            typeof(bool), typeof(DataGridCustomSortBehaviour),
                new UIPropertyMetadata(false, OnSortStringByLengthChanged));

        public static bool GetAllowCustomSort(DataGrid grid)
        {
            return (bool)grid.GetValue(AllowCustomSortProperty);
        }

        public static void SetAllowCustomSort(DataGrid grid, bool value)
        {
            grid.SetValue(AllowCustomSortProperty, value);
        }

        public static bool GetSortStringByLength(DataGrid grid)
        {
            return (bool)grid.GetValue(SortStringByLengthProperty);
        }

        public static void SetSortStringByLength(DataGrid grid, bool value)
        {
            grid.SetValue(SortStringByLengthProperty, value);
        }

        private static void OnAllowCustomSortChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var dataGrid = d as DataGrid;
            if (dataGrid == null) return;

            bool oldValue = (bool)e.OldValue;
            bool newValue = (bool)e.NewValue;

            // Subscribes only on a false-to-true change. Any other change, including
            // true-to-false, unsubscribes, and removing a handler that was never added does
            // nothing.
            if (!oldValue && newValue)
            {
                dataGrid.Sorting += HandleCustomSorting;
            }
            else
            {
                dataGrid.Sorting -= HandleCustomSorting;
            }
        }

        private static void HandleCustomSorting(object sender, DataGridSortingEventArgs e)
        {
            var dataGrid = sender as DataGrid;
            // Rechecks the flag so the handler does nothing if it fires while the property is off.
            if (dataGrid == null || !GetAllowCustomSort(dataGrid)) return;

            var listColView = CollectionViewSource.GetDefaultView(dataGrid.ItemsSource) as ListCollectionView;
            if (listColView == null)
                throw new Exception("The DataGrid's ItemsSource property must be of type, ListCollectionView");

            // Marking the event handled stops the DataGrid from applying its own
            // SortDescriptions-based sort.
            e.Handled = true;

            // The direction toggles from the column's current state. A column with no direction or
            // Descending sorts Ascending, and one already Ascending sorts Descending.
            ListSortDirection direction = e.Column.SortDirection != ListSortDirection.Ascending ?
                ListSortDirection.Ascending : ListSortDirection.Descending;

            var sorter = new CustomDeviceSorter(direction, e.Column);
            // Setting SortDirection updates the header arrow, and the next click reads it to
            // decide the direction. Other columns lose theirs, as the view is sorted by one only.
            foreach (var column in dataGrid.Columns) column.SortDirection = null;
            e.Column.SortDirection = direction;

            // Assigning CustomSort makes the view re-sort with the comparer right away.
            listColView.CustomSort = sorter;
        }

        private static void OnSortStringByLengthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var dataGrid = d as DataGrid;
            if (dataGrid == null) return;

            bool oldValue = (bool)e.OldValue;
            bool newValue = (bool)e.NewValue;

            if (!oldValue && newValue)
            {
                dataGrid.Sorting += SortStringByLength;
            }
            else
            {
                dataGrid.Sorting -= SortStringByLength;
            }
        }

        /// <summary>
        /// Follows the same flow as HandleCustomSorting but orders with a StringByLengthSorter. If
        /// both properties are on, both handlers run, and whichever runs last sets the final
        /// CustomSort.
        /// </summary>
        private static void SortStringByLength(object sender, DataGridSortingEventArgs e)
        {
            var dataGrid = sender as DataGrid;
            if (dataGrid == null || !GetSortStringByLength(dataGrid)) return;

            var listColView = CollectionViewSource.GetDefaultView(dataGrid.ItemsSource) as ListCollectionView;
            if (listColView == null)
                throw new Exception("The DataGrid's ItemsSource property must be of type, ListCollectionView");

            e.Handled = true;

            ListSortDirection direction = e.Column.SortDirection != ListSortDirection.Ascending ?
                ListSortDirection.Ascending : ListSortDirection.Descending;

            var sorter = new StringByLengthSorter(direction, e.Column);
            foreach (var column in dataGrid.Columns) column.SortDirection = null;
            e.Column.SortDirection = direction;

            listColView.CustomSort = sorter;
        }
    }
}
