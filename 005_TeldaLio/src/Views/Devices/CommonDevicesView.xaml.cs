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
        /// path, or a null direction, leaves the stored value unchanged.
        /// </summary>
        private void DevicesGrid_Sorting(object sender, DataGridSortingEventArgs e)
        {
            if (e.Column.SortMemberPath != null)
                Settings.Default.DeviceListSortingColumn = e.Column.SortMemberPath;
            if (e.Column.SortDirection != null) Settings.Default.DeviceListSortingDirection = (int) e.Column.SortDirection;
        }

        public CommonDevicesView()
        {
            InitializeComponent();
            // The grid is exposed through App for use outside this view.
            App.DeviceListDataGrid = DevicesGrid;
        }

    }
}
