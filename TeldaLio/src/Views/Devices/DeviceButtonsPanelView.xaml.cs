/*
 * Lays out a device button bar and forwards its button clicks. On each size change it checks
 * whether the grid still has room for the label beside the button wrap panel. If it does, the
 * panel sits in grid row 0 beside the label; if not, it moves to row 1 below it. Each click
 * handler calls one method on the DeviceButtonsPanelViewModel held in DataContext, and the view
 * keeps no state of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace TeldaLio.Views.Devices
{
    public partial class DeviceButtonsPanelView
    {
        #region resize event
        private void MainGridOnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // This is the width kept free for the label when it shares a row with the buttons, and
            // later its MaxWidth in that layout.
            var neededWidth = 220;
            // Worked example with the edit button visible and a left margin of 20: 220 + 28 + 8 +
            // 20 = 276. With the button collapsed it would be 248.
            var neededLabelWidth = neededWidth + (EditButton.Visibility == Visibility.Collapsed ? 0 : 28) + 8 + LabelStackPanel.Margin.Left; // 28 - ширина кнопки, 8 - margin кнопки, gripper-а нет
            var buttonPanelActualWidth = WrapPanel.ActualWidth + WrapPanel.Margin.Left + WrapPanel.Margin.Right;
            var differenceWidth = MainGrid.ActualWidth - buttonPanelActualWidth;
            var labelActualWidth = LabelStackPanel.ActualWidth + LabelStackPanel.Margin.Left;

            // A label narrower than the reserve needs only its own width. For example, a label 200
            // wide plus a margin of 20 lowers 276 to 220.
            neededLabelWidth = labelActualWidth > neededLabelWidth ? neededLabelWidth : labelActualWidth;

            // With MainGrid at 900 and the button panel at 700, the width left is 200. That is not
            // more than 220, so the buttons move below the label.
            var widthIsEnough = differenceWidth > neededLabelWidth;
            var gridRow = (int) WrapPanel.GetValue(Grid.RowProperty);

            // The row checks make each branch run only when the row actually changes, so repeated
            // size events do not keep resetting the margin and MaxWidth. In row 1 the label gets a
            // top margin and can widen to 450.
            if (!widthIsEnough && gridRow != 1)
            {
                WrapPanel.SetValue(Grid.RowProperty, 1);
                LabelStackPanel.Margin = new Thickness(20, 14, 20, 0);
                LabelTextBlock.MaxWidth = 450;
                
            }
            else
            {
                // Moving back to row 0 caps the label at the same 220 that the width check
                // reserved, so it cannot grow into the buttons.
                if (widthIsEnough && gridRow != 0)
                {
                    WrapPanel.SetValue(Grid.RowProperty, 0);
                    LabelStackPanel.Margin = new Thickness(20, 0, 20, 0);
                    LabelTextBlock.MaxWidth = neededWidth;
                }
            }
        }
        #endregion

        #region button handlers
        /// <summary>
        /// Each handler below casts DataContext to DeviceButtonsPanelViewModel and calls one
        /// method. Another DataContext type throws InvalidCastException, and a null one throws
        /// NullReferenceException.
        /// </summary>
        private void EditDeviceGroupNameHandler(object sender, RoutedEventArgs arg)
        {
            ((ViewModels.Devices.DeviceButtonsPanelViewModel)DataContext).EditButtonClick();
        }
        private void RefreshAllDevicesHandler (object sender, RoutedEventArgs arg)
        {
            ((ViewModels.Devices.DeviceButtonsPanelViewModel)DataContext).RefreshAllDevices();
        }
        private void RefreshSelectedDevicesHandler(object sender, RoutedEventArgs arg)
        {
            ((ViewModels.Devices.DeviceButtonsPanelViewModel)DataContext).RefreshDevice();
        }
        private void AddDevicesToGroupHandler(object sender, RoutedEventArgs arg)
        {
            ((ViewModels.Devices.DeviceButtonsPanelViewModel)DataContext).AddToGroup();
        }
        private void RemoveDevicesFromGroupHandler(object sender, RoutedEventArgs arg)
        {
            ((ViewModels.Devices.DeviceButtonsPanelViewModel)DataContext).RemoveFromGroup();
        }
        private void GetDeviceSettingsHandler(object sender, RoutedEventArgs arg)
        {
            ((ViewModels.Devices.DeviceButtonsPanelViewModel)DataContext).GetDeviceSettings();
        }
        private void FindDeviceSessionHandler(object sender, RoutedEventArgs arg)
        {
            ((ViewModels.Devices.DeviceButtonsPanelViewModel)DataContext).FindSelectedItemSession();
        }
        private void RebootSelectedDevicesHandler(object sender, RoutedEventArgs arg)
        {
            ((ViewModels.Devices.DeviceButtonsPanelViewModel)DataContext).RebootDevices();
        }
        private void ShutdownSelectedDevicesHandler(object sender, RoutedEventArgs arg)
        {
            ((ViewModels.Devices.DeviceButtonsPanelViewModel)DataContext).ShutdownDevices();
        }
        private void ApplyProfileToAllOrSelectedDevicesHandler(object sender, RoutedEventArgs arg)
        {
            ((ViewModels.Devices.DeviceButtonsPanelViewModel)DataContext).ApplyProfile();
        }

        private void UpdateSelectedDevicesFirmwareHandler(object sender, RoutedEventArgs arg)
        {
            ((ViewModels.Devices.DeviceButtonsPanelViewModel)DataContext).UpdateFirmware();
        }

        private void DeleteSelectedDevicesHandler(object sender, RoutedEventArgs arg)
        {
            ((ViewModels.Devices.DeviceButtonsPanelViewModel)DataContext).RemoveDevices();
        }
        private void ExportListHandler(object sender, RoutedEventArgs arg)
        {
            ((ViewModels.Devices.DeviceButtonsPanelViewModel)DataContext).ExportList();
        }
        #endregion

        public DeviceButtonsPanelView()
        {
            InitializeComponent();
        }
    }
}
