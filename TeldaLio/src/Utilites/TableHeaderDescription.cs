/*
 * Describes one DataGrid column: name, binding path, width, visibility flags and Position, which
 * HeaderPositionComparer orders with -1 last. CustomColumn, when set, builds a template column for
 * a given width.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Controls;

namespace TeldaLio.Utilites
{
    [Serializable]
    public class TableHeaderDescription
    {
        public string Name { get; set; }
        public string BindingName { get; set; }
        public double Width { get; set; }
        public bool IsVisible { get; set; }
        public bool IsVisibleInManageList { get; set; }

        public int Position { get; set; }
        public delegate DataGridTemplateColumn TemplateColumnDelegate(double width);
        public TemplateColumnDelegate CustomColumn { get; set; }
    }
}
