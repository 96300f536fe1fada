/*
 * Adapts one device record from the core for the device grid and for tree-style grouping. The core
 * values pass raw fields through, and the grid column properties turn them into display text, such
 * as "Online" for any non-zero state. The hierarchy members let a head row own child rows.
 * Expanding or collapsing a head sets IsVisible on each child, and Priority and ChildIndex supply
 * the serial number and head number as sort keys.
 */
using System.Collections.Generic;
using System.Net;
using TeldaLio.Utilites.Interfaces;
using vSpaceConsoleCore;

namespace TeldaLio.ViewModels.Devices
{
    /// <summary>
    /// One row of the device grid, wrapping the core's DeviceInformation. A multi-station device
    /// is a head row whose Children are its monitor rows.
    /// </summary>
    public class DeviceViewModel : SimpleBaseViewModel, ICustomHierarchySort
    {
        public DeviceInformation Device { get; }

        public DeviceViewModel(DeviceInformation info)
        {
            Device = info;
            // Children starts as an empty list, so HasExpander and IsExpanded can read it before
            // any child is added.
            Children = new List<ICustomHierarchySort>();
        }

        #region core values

        public ulong SerialNo => Device.serial_number_;
        public uint IpAddress => Device.ip_address_;
        public uint DeviceId => Device.device_id_;
        public bool IsOnline => Device.state_ != 0;

        public OperationResult Reboot()
        {
            // The reboot request is addressed by serial number, and the core's OperationResult is
            // returned unchanged.
            return App.Core.DeviceReboot(SerialNo);
        }

        #endregion

        #region grid columns

        public string DeviceName => Device.name_;
        public string UserName => Device.user_name_;
        public string Session => Device.session_name_;
        public string SerialNumber => Device.serial_number_.ToString();
        public string DeviceState => IsOnline ? "Online" : "Offline";
        public string Version => Device.firmware_version_;
        public string DeviceID => Device.model_;
        /// <summary>
        /// IPAddress(long) takes the low byte of the uint as the first octet on little-endian
        /// machines, so 0x0100007F becomes 127.0.0.1.
        /// </summary>
        public string IPAddress => new IPAddress(Device.ip_address_).ToString();
        public string IPType => Device.ip_address_is_dynamic_ != 0 ? "Dynamic" : "Static";
        public string GatewayIP => new IPAddress(Device.gateway_ip_address_).ToString();
        public string MAC => Device.mac_address_;
        public string Password => Device.password_enabled_ != 0 ? "Enabled" : "Disabled";
        public string ConnectionState => string.IsNullOrEmpty(Device.server_computer_name_) ? "Not connected" : "Connected";
        public string ComputerName => Device.server_computer_name_;
        /// <summary>
        /// A zero server address gives an empty cell instead of 0.0.0.0.
        /// </summary>
        public string ServerIPAddress => Device.server_ip_address_ == 0 ? string.Empty : new IPAddress(Device.server_ip_address_).ToString();

        #endregion

        #region ICustomHierarchySort

        public bool IsHead { get; set; }

        public bool HasExpander => Children.Count > 0;

        private bool _isExpanded = true;
        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                _isExpanded = value;
                // Collapsing sets each child's IsVisible to false and expanding sets it back to
                // true, while the head's own visibility is left alone.
                foreach (var child in Children)
                    child.IsVisible = value;
                OnPropertyChanged("IsExpanded");
            }
        }

        private bool _isVisible = true;
        public bool IsVisible
        {
            get { return _isVisible; }
            set
            {
                _isVisible = value;
                OnPropertyChanged("IsVisible");
            }
        }

        public ICustomHierarchySort Parent { get; set; }

        public List<ICustomHierarchySort> Children { get; set; }

        public ulong Priority => Device.serial_number_;

        public int ChildIndex => (int)Device.head_number_;

        #endregion
    }
}
