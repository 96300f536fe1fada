/*
 * Holds the default column layouts for three grids (servers, devices and sessions) as public
 * static dictionaries keyed by header text. Each value either names a row property in BindingName
 * or supplies a CustomColumn delegate that takes a width and builds a DataGridTemplateColumn with
 * its own cell view. Columns.GetHeaders returns one of these dictionaries by reference for its
 * grid type and renumbers Position on its visible entries. Columns.RecalculateWidth and
 * RecalculatePosition also write Width and Position into these same shared objects, so those
 * changes stay in the defaults for the rest of the process. IsVisible sets the starting visibility
 * of a column, and IsVisibleInManageList marks the entries whose visibility can be managed in a
 * list.
 */
using TeldaLio.Views.Common;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using static TeldaLio.Utilites.TableHeaderDescription;

namespace TeldaLio.Utilites
{
    /// <summary>
    /// Default column sets per grid. The dictionary key also becomes the header text of generated
    /// text columns, so keys must be unique; a duplicate throws while the type initializes.
    /// </summary>
    public static class DefaultColunms
    {
        /// <summary>
        /// Server grid defaults. Entries without CustomColumn become read-only text columns bound
        /// to BindingName.
        /// </summary>
        public static Dictionary<string, TableHeaderDescription> S_ServerColumnHeadersDefault = new Dictionary<string, TableHeaderDescription>
        {
                { "Name",           new TableHeaderDescription{Name = "Name",  IsVisible = true, IsVisibleInManageList = true, CustomColumn = width => {
                    // Built on each call, so every grid gets its own column instance.
                    var templateColumn = new System.Windows.Controls.DataGridTemplateColumn();
                    // A template column is sortable only through SortMemberPath.
                    templateColumn.SortMemberPath = "Name";
                    // The header must equal the dictionary key "Name". Columns.RecalculateWidth
                    // and RecalculatePosition find the entry by reading column.Header as a string
                    // key, so any other text here would stop this column's width and position from
                    // being recorded. The Resources column below follows the same rule.
                    templateColumn.Header = "Name";
                    // Widths under 0.1 mean Auto. For example, 0 gives Auto and 150 gives 150
                    // pixels.
                    templateColumn.Width = width < 0.1? DataGridLength.Auto : new DataGridLength(width);
                    // Each cell is a ServerNameCellView that takes its data from the row's
                    // DataContext.
                    templateColumn.CellTemplate = new System.Windows.DataTemplate()
                    {

                        VisualTree = new System.Windows.FrameworkElementFactory(typeof(Views.Servers.ServerNameCellView))
                    };
                    // Resizing stays allowed so the width can be changed and saved.
                    templateColumn.CanUserResize = true;
                    // The Name entry sets no BindingName and no Width in its initializer. Its
                    // cells get their data only through the ServerNameCellView template, and
                    // header-click sorting works only through the SortMemberPath set above. The
                    // width comes in as the delegate's argument, so any value under 0.1, including
                    // the 0 default of a double, turns into Auto.
                    return templateColumn;}
                } },
                { "Resources",      new TableHeaderDescription{Name = "Resources", IsVisible = true, IsVisibleInManageList = true, Width = 80.0, CustomColumn = new TableHeaderDescription.TemplateColumnDelegate(width => {
                    // This column has no BindingName; the indicator binds to the row's Status
                    // instead.
                    FrameworkElementFactory isOnlineIndicatorViewFactory = new FrameworkElementFactory(typeof(IsOnlineIndicatorView));
                    // The binding path is relative to the row item.
                    isOnlineIndicatorViewFactory.SetBinding(IsOnlineIndicatorView.IndicatorValueProperty, new System.Windows.Data.Binding("Status"));
                    // It has no SortMemberPath, so this column cannot be sorted by clicking its
                    // header.
                    return new System.Windows.Controls.DataGridTemplateColumn() { Header = "Resources", Width = width < 0.1 ? DataGridLength.Auto : new DataGridLength(width), CellTemplate = new System.Windows.DataTemplate() { VisualTree = isOnlineIndicatorViewFactory }, CanUserResize = true };
                })}},
                { "IP",             new TableHeaderDescription{Name = "IP",  BindingName = "IP", Width = 200.0, IsVisible = false, IsVisibleInManageList = true}},
                { "Version",        new TableHeaderDescription{Name = "Version", BindingName = "Version", Width = 200, IsVisible = true, IsVisibleInManageList = true}},
                { "Open Sessions",  new TableHeaderDescription{Name = "Open Sessions", BindingName = "OpenSessions", Width = 150, IsVisible = true, IsVisibleInManageList = true}},
                { "CPU",            new TableHeaderDescription{Name = "CPU", BindingName = "CPULoad", Width = 100, IsVisible = true, IsVisibleInManageList = true}},
                { "L-firmware",     new TableHeaderDescription{Name = "L-firmware", BindingName = "LFirmware", Width = 200, IsVisible = true, IsVisibleInManageList = true}},
                { "M/MX-firmware",  new TableHeaderDescription{Name = "M/MX-firmware", BindingName = "MMXFirmware", Width = 200, IsVisible = true, IsVisibleInManageList = true}},
                { "RX-firmware",    new TableHeaderDescription{Name = "RX-firmware", BindingName = "RXFirmware", Width = 200, IsVisible = true, IsVisibleInManageList = true}},
                { "OS name",        new TableHeaderDescription{Name = "OS name", BindingName = "OSName", Width = 200, IsVisible = false, IsVisibleInManageList = true}},
                { "CPU model",      new TableHeaderDescription{Name = "CPU model", BindingName = "CPUModel", Width = 400, IsVisible = false, IsVisibleInManageList = true}},
                { "RAM size",       new TableHeaderDescription{Name = "RAM size", BindingName = "RAMSize", Width = 400, IsVisible = false, IsVisibleInManageList = true}},
                { "Memory utilization", new TableHeaderDescription{Name = "Memory utilization", BindingName = "MemoryUsage", Width = 200, IsVisible = false, IsVisibleInManageList = true}},
                { "Uptime",         new TableHeaderDescription{Name = "Uptime", BindingName = "Uptime", Width = 200, IsVisible = false, IsVisibleInManageList = true}},
                { "L300 sessions",  new TableHeaderDescription{Name = "L300 sessions", BindingName = "L300Count", Width = 200, IsVisible = false, IsVisibleInManageList = true}},
                { "L350 sessions",  new TableHeaderDescription{Name = "L350 sessions", BindingName = "L350Count", Width = 200, IsVisible = false, IsVisibleInManageList = true}},
                { "M300 sessions",  new TableHeaderDescription{Name = "M300 sessions", BindingName = "M300Count", Width = 200, IsVisible = false, IsVisibleInManageList = true}},
                { "MX100 sessions", new TableHeaderDescription{Name = "MX100 sessions", BindingName = "MX100Count", Width = 200, IsVisible = false, IsVisibleInManageList = true}},
                { "RX300 sessions", new TableHeaderDescription{Name = "RX300 sessions", BindingName = "RX300Count", Width = 200, IsVisible = false, IsVisibleInManageList = true}},
                { "Software Client sessions", new TableHeaderDescription{Name = "Software Client sessions", BindingName = "VSpaceClientCount", Width = 200, IsVisible = false, IsVisibleInManageList = true}},
                { "Disconnected sessions", new TableHeaderDescription{Name = "Disconnected sessions", BindingName = "DisconnectedSessions", Width = 200, IsVisible = false, IsVisibleInManageList = true}},
                { "Premium Features", new TableHeaderDescription{Name = "Premium Features", BindingName = "PremiumFeatures", Width = 200, IsVisible = false, IsVisibleInManageList = true}},
                { "IP address of NIC #1", new TableHeaderDescription{Name = "IP address of NIC #1", BindingName = "IP1", Width = 200, IsVisible = false, IsVisibleInManageList = true}},
                { "IP address of NIC #2", new TableHeaderDescription{Name = "IP address of NIC #2", BindingName = "IP2", Width = 200, IsVisible = false, IsVisibleInManageList = true}},
                { "IP address of NIC #3", new TableHeaderDescription{Name = "IP address of NIC #3", BindingName = "IP3", Width = 200, IsVisible = false, IsVisibleInManageList = true}},
                { "IP address of NIC #4", new TableHeaderDescription{Name = "IP address of NIC #4", BindingName = "IP4", Width = 200, IsVisible = false, IsVisibleInManageList = true}},
                { "Users", new TableHeaderDescription{Name = "Users", BindingName = "UsersCount", Width = 200, IsVisible = false, IsVisibleInManageList = true}}
        };

        /// <summary>
        /// Device grid defaults. Name is the only entry with IsVisibleInManageList false.
        /// </summary>
        public static Dictionary<string, TableHeaderDescription> S_DeviceColumnHeadersDefault = new Dictionary<string, TableHeaderDescription>
        {
                { "Name",           new TableHeaderDescription{Name = "Name",  BindingName = "DeviceName", Width = 200, IsVisible = true, IsVisibleInManageList = false}},
                { "User Name",      new TableHeaderDescription{Name = "User Name", BindingName = "UserName", Width = 150, IsVisible = true, IsVisibleInManageList = true}},
                { "Sessions",       new TableHeaderDescription{Name = "Sessions", BindingName = "Session", Width = 200, IsVisible = true, IsVisibleInManageList = true}},
                { "Serial Number",  new TableHeaderDescription{Name = "Serial Number", BindingName = "SerialNumber", Width = 200, IsVisible = false, IsVisibleInManageList = true}},
                { "Device State",   new TableHeaderDescription{Name = "Device State", BindingName = "DeviceState", Width = 200, IsVisible = false, IsVisibleInManageList = true}},
                { "Version",        new TableHeaderDescription{Name = "Version", BindingName = "Version", Width = 200, IsVisible = true, IsVisibleInManageList = true}},
                { "Device ID",      new TableHeaderDescription{Name = "Device ID", BindingName = "DeviceID", Width = 200, IsVisible = true, IsVisibleInManageList = true}},
                { "IP Address",     new TableHeaderDescription{Name = "IP Address", BindingName = "IPAddress", Width = 200, IsVisible = false, IsVisibleInManageList = true}},
                { "IP Type",        new TableHeaderDescription{Name = "IP Type", BindingName = "IPType", Width = 200, IsVisible = false, IsVisibleInManageList = true}},
                { "Gateway IP",     new TableHeaderDescription{Name = "Gateway IP", BindingName = "GatewayIP", Width = 200, IsVisible = false, IsVisibleInManageList = true}},
                { "MAC",            new TableHeaderDescription{Name = "MAC", BindingName = "MAC", Width = 200, IsVisible = false, IsVisibleInManageList = true}},
                { "Password",       new TableHeaderDescription{Name = "Password", BindingName = "Password", Width = 200, IsVisible = false, IsVisibleInManageList = true}},
                { "Connection State", new TableHeaderDescription{Name = "Connection State", BindingName = "ConnectionState", Width = 200, IsVisible = false, IsVisibleInManageList = true}},
                { "Computer Name",  new TableHeaderDescription{Name = "Computer Name", BindingName = "ComputerName", Width = 200, IsVisible = false, IsVisibleInManageList = true}},
                { "Server IP Address", new TableHeaderDescription{Name = "Server IP Address", BindingName = "ServerIPAddress", Width = 200, IsVisible = false, IsVisibleInManageList = true}},
        };

        /// <summary>
        /// Session grid defaults. Session is the only entry with IsVisibleInManageList false.
        /// </summary>
        public static Dictionary<string, TableHeaderDescription> S_SessionColumnHeadersDefault = new Dictionary<string, TableHeaderDescription>
        {
                { "Session",        new TableHeaderDescription{Name = "Session", BindingName = "SessionName", Width = 200, IsVisible = true, IsVisibleInManageList = false}},
                { "Device Name",    new TableHeaderDescription{Name = "Device Name", BindingName = "DeviceName", Width = 200, IsVisible = true, IsVisibleInManageList = true}},
                { "Device Model",   new TableHeaderDescription{Name = "Device Model", BindingName = "DeviceModel", Width = 200, IsVisible = true, IsVisibleInManageList = true}},
                { "User Name",      new TableHeaderDescription{Name = "User Name", BindingName = "UserName", Width = 200, IsVisible = true, IsVisibleInManageList = true}},
                { "Serial Number",  new TableHeaderDescription{Name = "Serial Number", BindingName = "SerialNumber", Width = 200, IsVisible = true, IsVisibleInManageList = true}},
                { "IP Address",     new TableHeaderDescription{Name = "IP Address", BindingName = "IPAddress", Width = 200, IsVisible = true, IsVisibleInManageList = true}},
                { "Start Time",     new TableHeaderDescription{Name = "Start Time", BindingName = "StartTime", Width = 200, IsVisible = false, IsVisibleInManageList = true}},
                { "Device USB",     new TableHeaderDescription{Name = "Device USB", BindingName = "DeviceUSB", Width = 200, IsVisible = false, IsVisibleInManageList = true}},
                { "MAC Address",    new TableHeaderDescription{Name = "MAC Address", BindingName = "MacAddress", Width = 200, IsVisible = false, IsVisibleInManageList = true}},
                { "Security Token", new TableHeaderDescription{Name = "Security Token", BindingName = "SecurityToken", Width = 200, IsVisible = false, IsVisibleInManageList = true}},
                { "State",          new TableHeaderDescription{Name = "State", BindingName = "State", Width = 200, IsVisible = false, IsVisibleInManageList = true}},
        };
    }
}
