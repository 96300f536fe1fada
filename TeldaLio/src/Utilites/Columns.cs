/*
 * Holds one grid type's column layout, a map from header text to TableHeaderDescription, and
 * stores it in the application settings. GetHeaders fills the layout lazily from that grid type's
 * defaults. RecalculateWidth and RecalculatePosition copy a grid's current widths and display
 * indexes into a header dictionary. When the object is finalized, it is binary-serialized,
 * Base64-encoded into the settings entry for its grid type, and saved.
 */
using TeldaLio.Properties;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows;
using System.Windows.Controls;

namespace TeldaLio.Utilites
{
    /// <summary>
    /// BinaryFormatter in the finalizer serializes this object, so the type must be marked
    /// serializable; both private fields are what gets stored.
    /// </summary>
    [Serializable]
    public class Columns
    {
        public Columns(GridType Type)
        {
            grid_type_ = Type;
        }

        public Dictionary<string, TableHeaderDescription> GetHeaders()
        {
            // Defaults are used only while no layout is held; once column_headers_ is set, neither
            // the defaults nor the renumbering below are applied again.
            if (column_headers_ == null)
            {
                switch (grid_type_)
                {
                    case GridType.SERVERS_GRID:
                        column_headers_ = DefaultColunms.S_ServerColumnHeadersDefault;
                        break;
                    case GridType.DEVICES_GRID:
                        column_headers_ = DefaultColunms.S_DeviceColumnHeadersDefault;
                        break;
                    case GridType.SESSIONS_GRID:
                        column_headers_ = DefaultColunms.S_SessionColumnHeadersDefault;
                        break;
                    default:
                        column_headers_ = new Dictionary<string, TableHeaderDescription>();
                        break;
                }

                // Visible columns are numbered from 0 in dictionary order, and hidden ones keep
                // their old Position; for A visible, B hidden and C visible, A gets 0 and C gets
                // 1.
                int visibleIndex = 0;
                foreach (var header in column_headers_)
                {
                    if (header.Value.IsVisible)
                        header.Value.Position = visibleIndex++;
                }
            }

            return column_headers_;
        }

        /// <summary>
        /// Stores the widths the grid shows now; the sender is the DataGrid being resized.
        /// </summary>
        public static void RecalculateWidth(object sender, Dictionary<string, TableHeaderDescription> headers)
        {
            // Only columns whose Header is a string already in the dictionary are updated, and the
            // cast fails if sender is not a DataGrid.
            foreach (DataGridColumn column in ((DataGrid)sender).Columns)
                if (column.Header is string key && headers.ContainsKey(key))
                    headers[key].Width = column.ActualWidth;
        }

        public static void RecalculatePosition(DataGridColumnEventArgs e, Dictionary<string, TableHeaderDescription> headers)
        {
            if (e.Column.Header is string key && headers.ContainsKey(key))
                headers[key].Position = e.Column.DisplayIndex;
        }

        public int ColumnsCount => column_headers_ == null ? 0 : column_headers_.Count;

        /// <summary>
        /// An unknown grid type writes no settings entry, but Save still runs.
        /// </summary>
        ~Columns()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                BinaryFormatter bf = new BinaryFormatter();
                bf.Serialize(stream, this);

                // Serialize leaves the stream at its end, so it is rewound before the bytes are
                // read back.
                stream.Position = 0;

                byte[] buffer = new byte[(int)stream.Length];
                stream.Read(buffer, 0, buffer.Length);

                switch (grid_type_)
                {
                    case GridType.SERVERS_GRID:
                        Settings.Default.ServerColumns = Convert.ToBase64String(buffer);
                        break;
                    case GridType.DEVICES_GRID:
                        Settings.Default.DeviceColumns = Convert.ToBase64String(buffer);
                        break;
                    case GridType.SESSIONS_GRID:
                        Settings.Default.SessionColumns = Convert.ToBase64String(buffer);
                        break;
                }

                Settings.Default.Save();
            }
        }

        private Dictionary<string, TableHeaderDescription> column_headers_;
        private GridType grid_type_ = GridType.UNKNOWN_GRID;
    }
}
