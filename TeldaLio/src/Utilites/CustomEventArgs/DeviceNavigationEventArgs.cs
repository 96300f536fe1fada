/*
 * Event data pairing a menu item type with any navigation object, null by default.
 */
using System;
using static TeldaLio.Utilites.Enums;

namespace TeldaLio.Utilites.CustomEventArgs
{
    public class DeviceNavigationEventArgs : EventArgs
    {
        public object NavigationObject { get; set; } = null;
        public LeftDeviceMenuItemTypeAndUiState MenuType { get; set; }


    }
}
