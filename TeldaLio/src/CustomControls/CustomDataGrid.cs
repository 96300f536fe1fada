/*
 * Extends the WPF DataGrid so its last visible column stretches to fill the width the other
 * columns leave. That column keeps a minimum width, which resizing it while IsLastColumnResizing
 * is set can change. The grid also copies its selection into a bindable list, scrolls to a chosen
 * item after loading, and adds a sort by the items' IsOnline value through a hidden column that is
 * never put in Columns. Width fitting runs from SizeChanged, from Loaded, from vertical scrollbar
 * visibility changes and from OnColumnSizeChanged, which outside code calls with a column index.
 * All of these share _minLastColumnWidth and its floor. Loaded also restores a saved sort column
 * and direction from application settings.
 */
using TeldaLio.Properties;
using TeldaLio.Utilites;
using TeldaLio.Utilites.ExtentionMethods;
using TeldaLio.Utilites.Interfaces;
using TeldaLio.Views.Dialogs;
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace TeldaLio.CustomControls
{
    public class CustomDataGrid : DataGrid
    {
        #region Dependencies        
        /// <summary>
        /// Floor for the last column's width. It is read in the constructor and again on Loaded,
        /// because values set in XAML are applied after the constructor runs.
        /// </summary>
        public static readonly DependencyProperty LastColumnWidthMinProperty =
           DependencyProperty.Register("LastColumnWidthMin", typeof(double), typeof(CustomDataGrid),
               new PropertyMetadata(150.0));

        public double LastColumnWidthMin
        {
            get { return (double)GetValue(LastColumnWidthMinProperty); }
            set { SetValue(LastColumnWidthMinProperty, value); }
        }

        /// <summary>
        /// Gets a new ArrayList copy of SelectedItems on every selection change, so a binding sees
        /// a fresh instance each time.
        /// </summary>
        public static readonly DependencyProperty SelectedItemsListProperty =
            DependencyProperty.Register("SelectedItemsList", typeof(IList), typeof(CustomDataGrid), new PropertyMetadata(null));

        public IList SelectedItemsList
        {
            get { return (IList)GetValue(SelectedItemsListProperty); }
            set { SetValue(SelectedItemsListProperty, value); }
        }

        public static readonly DependencyProperty ItemToScrollAfterLoadProperty =
            DependencyProperty.Register("ItemToScrollAfterLoad", typeof(object), typeof(CustomDataGrid), new PropertyMetadata(null, ItemToScrollAfterLoadChanged));

        public object ItemToScrollAfterLoad
        {
            get { return GetValue(ItemToScrollAfterLoadProperty); }
            set { SetValue(ItemToScrollAfterLoadProperty, value); }
        }

        /// <summary>
        /// Scrolls as soon as the value changes. ScrollToItem does nothing while no row can be
        /// found, so Loaded calls it again.
        /// </summary>
        private static void ItemToScrollAfterLoadChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs eventArgs)
        {
            CustomDataGrid dataGrid = (CustomDataGrid)dependencyObject;

            dataGrid.ScrollToItem();
        }

        /// <summary>
        /// Null while a regular column sort is active. Otherwise it holds the direction the next
        /// SortByStatus call applies: true or null gives ascending, false gives descending.
        /// </summary>
        public static readonly DependencyProperty StatusSortDirectionIsAscendingProperty =
            DependencyProperty.Register("StatusSortDirectionIsAscending", typeof(bool?), typeof(CustomDataGrid), new PropertyMetadata(null));

        public bool? StatusSortDirectionIsAscending
        {
            get { return (bool?)GetValue(StatusSortDirectionIsAscendingProperty); }
            set { SetValue(StatusSortDirectionIsAscendingProperty, value); }
        }

        /// <summary>
        /// Subtracted from ActualWidth in GetActualdataGridWidth when both row and column headers
        /// are shown.
        /// </summary>
        public static readonly DependencyProperty RowHeadrWidthProperty =
            DependencyProperty.Register("RowHeadrWidth", typeof(int), typeof(CustomDataGrid), new PropertyMetadata(60));

        public int RowHeadrWidth
        {
            get { return (int)GetValue(RowHeadrWidthProperty); }
            set { SetValue(RowHeadrWidthProperty, value); }
        }
        #endregion

        #region Public properties
        public ScrollViewer ScrollViewer { get; set; }

        /// <summary>
        /// Read in OnColumnSizeChanged to tell a user drag of the last column apart from other size
        /// changes.
        /// </summary>
        public bool IsLastColumnResizing { get; set; }
        #endregion

        /// <summary>
        /// Gives the last column the width the other columns leave, but not less than
        /// _minLastColumnWidth, and takes 16 off when the vertical scrollbar shows. Example: usable
        /// width 735, columns totalling 600 with the last at 100, no scrollbar: the space is 235,
        /// which is above a 150 minimum, so the width becomes 235; if the space were 120, the width
        /// would become 150.
        /// </summary>
        private void ResizeLastColumn(DataGridColumn lastColumn)
        {
            if (lastColumn != null)
            {
                int scrollbarWidth = 0;

                if (ScrollViewer == null)
                {
                    // Found lazily in the visual tree when Loaded has not set it yet.
                    ScrollViewer = Utils.FindVisualChild<ScrollViewer>(this);
                }

                if (ScrollViewer != null)
                {
                    scrollbarWidth = ScrollViewer.ComputedVerticalScrollBarVisibility == Visibility.Visible ? 16 : 0;
                }

                // Free width plus the last column's own width, that is, the width the column needs
                // to end flush with the grid's right edge.
                double columnSpaceNeeded = GetActualdataGridWidth() - Columns.Sum(x => x.ActualWidth) + lastColumn.ActualWidth;

                // Nothing changes when the other columns alone already fill or exceed the grid.
                if (columnSpaceNeeded > 0)
                {
                    lastColumn.Width = columnSpaceNeeded - _minLastColumnWidth > 0 ? columnSpaceNeeded - scrollbarWidth : _minLastColumnWidth - scrollbarWidth;
                }
            }
        }

        /// <summary>
        /// Matches on DisplayIndex rather than position in Columns, so reordered columns are
        /// handled. Returns null when there are no columns.
        /// </summary>
        private DataGridColumn GetLastColumn()
        {
            foreach (DataGridColumn column in Columns)
            {
                if (column.DisplayIndex == Columns.Count - 1)
                {
                    return column;
                }
            }

            return null;
        }

        /// <summary>
        /// Estimates the width columns can use: ActualWidth minus the left and right borders and 1
        /// for grid lines, and, when headers are All, also minus the row header width and 2 more.
        /// Example: 800 wide with a 1+1 border and RowHeadrWidth 60 gives 800-60-2-1-2 = 735.
        /// </summary>
        private double GetActualdataGridWidth()
        {
            int borderThickness = (int)(BorderThickness.Left + BorderThickness.Right);
            int gridLinesThickness = 1;

            if (HeadersVisibility == DataGridHeadersVisibility.All)
            {
                int columnHeaderSpace = 2;
                return ActualWidth - RowHeadrWidth - columnHeaderSpace - gridLinesThickness - borderThickness;
            }

            return ActualWidth - gridLinesThickness - borderThickness;
        }

        /// <summary>
        /// The offset is the item's index times the height of the first row found, so it assumes
        /// equal row heights. An item missing from the list gives index -1.
        /// </summary>
        private void ScrollToItem()
        {
            if (ItemToScrollAfterLoad != null)
            {
                DataGridRow row = Utils.FindVisualChild<DataGridRow>(this);

                if (row != null && ItemsSource is IList)
                {
                    int itemIndex = ((IList)ItemsSource).IndexOf(ItemToScrollAfterLoad);
                    ScrollViewer.ScrollToVerticalOffset(itemIndex * row.ActualHeight);
                }
            }
        }

        /// <summary>
        /// Ignores index -1. While the last column is being dragged smaller, the new width becomes
        /// the minimum if the columns already overflow, clamped to the floor. If a gap would open
        /// instead, the minimum is reset to the floor and the column is widened to close the gap. A
        /// growing drag records its width as the minimum. A change to any other column refits the
        /// last column.
        /// </summary>
        public void OnColumnSizeChanged(int columnIndex, SizeChangedEventArgs e)
        {
            if (columnIndex == -1 || Columns.Count < 1)
            {
                return;
            }

            DataGridColumn lastColumn = GetLastColumn();
            bool lastColumnSizeChanged = columnIndex == Columns.Count - 1;

            if (lastColumnSizeChanged)
            {
                if (IsLastColumnResizing)
                {
                    if (e.NewSize.Width < e.PreviousSize.Width)
                    {
                        // Free width with every column counted; a negative value means the columns
                        // already run past the edge. Example: 735 usable, columns totalling 700,
                        // no scrollbar: 35 spare.
                        double columnSpaceNeeded = GetActualdataGridWidth() - Columns.Sum(x => x.ActualWidth);

                        if (ScrollViewer != null)
                        {
                            int scrollbarWidth = ScrollViewer.ComputedVerticalScrollBarVisibility == Visibility.Visible ? 16 : 0;
                            columnSpaceNeeded -= scrollbarWidth;
                        }

                        if (columnSpaceNeeded < 0)
                        {
                            // The user shrank the column while the columns overflow, so its width
                            // becomes the minimum, but never below the LastColumnWidthMin floor.
                            _minLastColumnWidth = lastColumn.ActualWidth;

                            if (_minLastColumnWidth < _minLastColumnWidthHelper)
                            {
                                _minLastColumnWidth = _minLastColumnWidthHelper;
                                lastColumn.Width = _minLastColumnWidth;
                            }
                        }
                        else
                        {
                            _minLastColumnWidth = _minLastColumnWidthHelper;
                            // Widening the column below raises another, growing size change; this
                            // flag stops that change from being recorded as the minimum.
                            _skipLastColumnMinWidthUpdate = true;
                            // Closes the gap: with 35 spare and the column at 100, the width is
                            // set to 135.
                            lastColumn.Width = lastColumn.ActualWidth + columnSpaceNeeded;
                        }
                    }
                    else
                    {
                        if (!_skipLastColumnMinWidthUpdate)
                        {
                            // A growing drag raises the minimum to the width the user chose.
                            _minLastColumnWidth = lastColumn.ActualWidth;
                        }
                        else
                        {
                            _skipLastColumnMinWidthUpdate = false;
                        }
                    }
                }
                else if (Columns.Count == 1)
                {
                    // A single column that is not being dragged is simply refitted.
                    ResizeLastColumn(lastColumn);
                }
            }
            else
            {
                ResizeLastColumn(lastColumn);
            }         
        }

        /// <summary>
        /// Acts only when the DataContext offers column definitions. The dialog gets their headers,
        /// and ReorderColumns is called on the grid when the dialog is confirmed.
        /// </summary>
        public void ManageColumns()
        {
            if (DataContext is IColumnsDefinitions)
            {
                var dialog = new ColumnListManagmentDialogView(((IColumnsDefinitions)DataContext).ColumnHeaders);

                if (dialog.ShowDialog() == true)
                {
                    this.ReorderColumns();
                }
            }
        }

        #region Sorting
        /// <summary>
        /// Hidden column bound to IsOnline that is never added to Columns. It only carries the sort
        /// path and direction for SortByStatus.
        /// </summary>
        private DataGridTextColumn _statusSortingColumn;

        public CustomDataGrid()
        {
            _statusSortingColumn = new DataGridTextColumn()
            {
                Binding = new Binding("IsOnline"),
                IsReadOnly = true,
                Visibility = Visibility.Collapsed,
                CanUserSort = true
            };

            // Seeded with the default here; Loaded reads the property again once XAML values are
            // in place.
            _minLastColumnWidthHelper = LastColumnWidthMin;
            _minLastColumnWidth = LastColumnWidthMin;

            SizeChanged += (s, e) =>
            {
                if (Columns.Count > 0)
                {
                    ResizeLastColumn(GetLastColumn());
                }
            };

            SelectionChanged += (s, e) =>
            {
                SelectedItemsList = new ArrayList(SelectedItems);
            };

            // Starts as Collapsed so that Loaded refits the last column if the scrollbar turns out
            // to be visible.
            _verticalScrollbarVisibility = Visibility.Collapsed;

            Loaded += (s, e) =>
            {
                _minLastColumnWidthHelper = LastColumnWidthMin;
                _minLastColumnWidth = LastColumnWidthMin;

                // Looks up a named template part. If the template has no such part, the scrollbar
                // tracking below is skipped.
                ScrollViewer = (ScrollViewer)Template.FindName("DG_ScrollViewer", this);

                if (ScrollViewer != null)
                {
                    Visibility actualScrollbarVisibility = ScrollViewer.ComputedVerticalScrollBarVisibility;

                    if (actualScrollbarVisibility != _verticalScrollbarVisibility)
                    {
                        _verticalScrollbarVisibility = actualScrollbarVisibility;
                        ResizeLastColumn(GetLastColumn());
                    }

                    // Refits only when the vertical scrollbar's visibility flips, because its 16
                    // units come out of the last column.
                    ScrollViewer.ScrollChanged += (s2, e3) =>
                    {
                        Visibility newScrollbarVisibility = ScrollViewer.ComputedVerticalScrollBarVisibility;

                        if (newScrollbarVisibility != _verticalScrollbarVisibility)
                        {
                            _verticalScrollbarVisibility = newScrollbarVisibility;
                            ResizeLastColumn(GetLastColumn());
                        }
                    };
                }

                ResizeLastColumn(GetLastColumn());

                // Rows exist now, so a scroll requested before loading can take effect.
                ScrollToItem();

                // Restores the saved sort. The IsOnline test does not depend on col, so a saved
                // IsOnline sort runs on the first pass when there is at least one column.
                // Otherwise the column whose SortMemberPath matches is sorted. A saved direction
                // of 0 means ascending; any other value means descending.
                if (Settings.Default.DeviceListSortingColumn != "")
                {
                    foreach (DataGridColumn col in Columns)
                    {
                        if (Settings.Default.DeviceListSortingColumn == "IsOnline")
                        {
                            StatusSortDirectionIsAscending = Settings.Default.DeviceListSortingDirection == 0 ? true : false;
                            SortByStatus();
                            break;
                        }
                        else if (col.SortMemberPath == Settings.Default.DeviceListSortingColumn)
                        {
                            col.SortDirection = Settings.Default.DeviceListSortingDirection == 0 ? ListSortDirection.Ascending : ListSortDirection.Descending;
                            OnSorting(new DataGridSortingEventArgs(col));
                            break;
                        }
                    }
                }
            };

            // Tells the two kinds of sort apart. A normal column sort clears
            // StatusSortDirectionIsAscending. A status sort stores the opposite of the direction
            // just applied, so repeated SortByStatus calls alternate.
            Sorting += (s, e) =>
            {
                if (!_sortingByStatus)
                {
                    StatusSortDirectionIsAscending = null;
                }
                else
                {
                    StatusSortDirectionIsAscending = _statusSortingColumn.SortDirection != ListSortDirection.Ascending;
                }
            };

        }

        /// <summary>
        /// True only during the OnSorting call inside SortByStatus, so the Sorting handler can
        /// recognise a status sort.
        /// </summary>
        private bool _sortingByStatus;

        /// <summary>
        /// Sorts by IsOnline. It clears every visible column's sort direction, puts one
        /// SortDescription on the default view of ItemsSource (when that is a ListCollectionView)
        /// and on Items, then raises sorting with the hidden column. Example: a null
        /// StatusSortDirectionIsAscending applies ascending, the handler then stores false, and the
        /// next call sorts descending.
        /// </summary>
        public void SortByStatus()
        {
            _statusSortingColumn.SortDirection = StatusSortDirectionIsAscending == false ? ListSortDirection.Descending : ListSortDirection.Ascending;

            foreach (DataGridColumn column in this.Columns)
            {
                column.SortDirection = null; //Reset column sorting
            }

            ListCollectionView lcv = CollectionViewSource.GetDefaultView(ItemsSource) as ListCollectionView;
            // The cast always has a value because SortDirection was set a few lines above.
            SortDescription sortDescription = new SortDescription(_statusSortingColumn.SortMemberPath, (ListSortDirection)_statusSortingColumn.SortDirection);

            if (lcv != null)
            {
                lcv.SortDescriptions.Clear();
                lcv.SortDescriptions.Add(sortDescription);
                lcv.Refresh();
            }
                

            this.Items?.SortDescriptions.Clear();
            this.Items?.SortDescriptions.Add(sortDescription);
            this.Items?.Refresh();

            _sortingByStatus = true;
            OnSorting(new DataGridSortingEventArgs(_statusSortingColumn));
            _sortingByStatus = false;
        }
        #endregion

        #region Last column resizing
        /// <summary>
        /// Set after the code widens the last column itself, so the growth that follows is not
        /// taken as a user-chosen minimum. That next growth clears it.
        /// </summary>
        private bool _skipLastColumnMinWidthUpdate;
        /// <summary>
        /// Floor taken from LastColumnWidthMin; the minimum falls back to it when reset or clamped.
        /// </summary>
        private double _minLastColumnWidthHelper;
        /// <summary>
        /// Current minimum for the last column, changed by drags while IsLastColumnResizing is set.
        /// </summary>
        private double _minLastColumnWidth;
        /// <summary>
        /// Last seen vertical scrollbar visibility, so the last column is refitted only when it
        /// changes.
        /// </summary>
        private Visibility _verticalScrollbarVisibility;
        #endregion
    }
}
