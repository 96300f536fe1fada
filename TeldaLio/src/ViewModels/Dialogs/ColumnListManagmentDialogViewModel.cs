/*
 * Lets the grid's columns be shown or hidden and keeps every header's Position in step with that
 * choice; the dialog changes the caller's header dictionary in place, and only Apply writes
 * anything.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using TeldaLio.Utilites;

namespace TeldaLio.ViewModels.Dialogs
{
    /// <summary>
    /// Lists the grid's manageable columns with a visibility tick each. Apply writes the ticks back
    /// and renumbers the visible columns 0, 1, 2… in their current order, newly shown ones last;
    /// hidden ones get -1.
    /// </summary>
    public class ColumnListManagmentDialogViewModel : OkCancelDialogViewModel
    {
        public class ColumnItem
        {
            public string Name { get; set; }
            public bool IsVisible { get; set; }
        }

        private readonly Dictionary<string, TableHeaderDescription> _headers;

        public List<ColumnItem> ColumnList { get; }

        public ColumnListManagmentDialogViewModel(Dictionary<string, TableHeaderDescription> headers)
        {
            _headers = headers;
            ColumnList = headers.Where(h => h.Value.IsVisibleInManageList)
                .OrderBy(h => h.Value.IsVisible ? 0 : 1).ThenBy(h => h.Value.Position)
                .Select(h => new ColumnItem { Name = h.Key, IsVisible = h.Value.IsVisible }).ToList();
        }

        public void OnApplyClick(object sender, RoutedEventArgs e)
        {
            // The old order is taken before the ticks are written, so columns that stay visible
            // keep their relative places; columns left out of the manage list keep their
            // visibility but are still numbered.
            List<TableHeaderDescription> order = _headers.Values.Where(h => h.IsVisible).OrderBy(h => h, new HeaderPositionComparer()).ToList();

            foreach (ColumnItem item in ColumnList)
                _headers[item.Name].IsVisible = item.IsVisible;

            order.AddRange(_headers.Values.Where(h => h.IsVisible && !order.Contains(h)));
            int position = 0;
            // Example: A at 0, B at 1, C hidden; unticking A and ticking C gives the order A, B, C
            // and the positions A -1, B 0, C 1, because a column that is now hidden takes no
            // number.
            foreach (TableHeaderDescription header in order)
                header.Position = header.IsVisible ? position++ : -1;
            foreach (TableHeaderDescription header in _headers.Values.Where(h => !h.IsVisible))
                header.Position = -1;

            OnOkClick(sender, e);
        }
    }
}
