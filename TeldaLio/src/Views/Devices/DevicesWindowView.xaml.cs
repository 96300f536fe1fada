/*
 * Code-behind for the devices window. It passes mouse enter and leave on the device search
 * progress bar to the InfoToolTipVm of the DevicesWindowViewModel in DataContext, so that view
 * model sees both the start and the end of each hover.
 */
using System.Windows.Controls;
using System.Windows.Media.Animation;
using TeldaLio.ViewModels.Devices;

namespace TeldaLio.Views.Devices
{
    public partial class DevicesWindowView
    {
        #region device search progress bar visibility handlers
        private void DeviceSearchProgressBarMouseEnterHandler(object sender, System.Windows.RoutedEventArgs args)
        {
            ((DevicesWindowViewModel)DataContext).InfoToolTipVm.OnMouseEnter();
        }

        private void DeviceSearchProgressBarMouseLeaveHandler(object sender, System.Windows.RoutedEventArgs args)
        {
            ((DevicesWindowViewModel)DataContext).InfoToolTipVm.OnMouseLeave();
        }
        #endregion

        public DevicesWindowView()
        {
            InitializeComponent();
        }
    }
}
