using System.ComponentModel;
using System.Windows.Controls;
using TeldaLio.Properties;

namespace TeldaLio.Views.Devices
{
    public partial class CommonDevicesView
    {
        public void DeviceDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs mouseButtonEventArgs)
        {
            ((ViewModels.Devices.BaseDevicesViewModel)DataContext).DeviceDoubleClick();
        }

        /// <summary>
        /// The chosen sort column and direction are saved to settings. A column without a sort
        /// path leaves the stored column unchanged. This runs before the custom sort flips the
        /// column's direction, so it stores the direction before the click (none counts as
        /// descending, as in the flip); the restore on load flips it the same way.
        /// </summary>
        private void DevicesGrid_Sorting(object sender, DataGridSortingEventArgs e)
        {
            if (e.Column.SortMemberPath != null)
                Settings.Default.DeviceListSortingColumn = e.Column.SortMemberPath;
            Settings.Default.DeviceListSortingDirection = (int) (e.Column.SortDirection ?? ListSortDirection.Descending);
        }

        public CommonDevicesView()
        {
            InitializeComponent();
            // The grid is exposed through App for use outside this view.
            App.DeviceListDataGrid = DevicesGrid;
        }

    }
}
