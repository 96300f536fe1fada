/*
 * Contract for grid column layout: header descriptions keyed by string, a position reset, and
 * handlers for mouse resizing and column reordering.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;

namespace TeldaLio.Utilites.Interfaces
{
    interface IColumnsDefinitions
    {
        Dictionary<string, TableHeaderDescription> ColumnHeaders { get; }

        void ResetHeaderPositions();

        void OnResizeColumns(object sender, MouseEventArgs e);

        void OnReorderColumns(object sender, DataGridColumnEventArgs e);
    }

}
