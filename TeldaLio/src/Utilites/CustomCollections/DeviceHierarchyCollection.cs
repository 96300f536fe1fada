/*
 * Flat observable list of devices in which a multi-station unit appears as a head row followed
 * directly by one row per station. Units count as multi-station when they are an M300 or MX100, or
 * an RX300 flagged multi-station. Add builds the head and its station rows. Remove accepts only
 * heads and takes their stations out with them. A count of heads per device_id_ and a total head
 * count are kept alongside the list.
 */
using TeldaLio.Utilites.Interfaces;
using TeldaLio.ViewModels.Devices;
using TeldaLio.ViewModels.Servers;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using vSpaceConsoleCore;
using static TeldaLio.Utilites.Enums;

namespace TeldaLio.Utilites.CustomCollections
{
    public class DeviceHierarchyCollection : ObservableCollection<DeviceViewModel>
    {
        public int DevicesCount { get; private set; } = 0;
        public bool IsExistDeviceIdInDevices(uint DeviceId)
        {
            // A zero count means every device with that id was removed, since entries are
            // decremented but never deleted.
            return _deviceModels.ContainsKey(DeviceId) && _deviceModels[DeviceId] > 0;
        }

        public DeviceViewModel Add(DeviceInformation Info)
        {
            DeviceViewModel DeviceVM;
            bool multyStation = false;
            uint deviceId = Info.device_id_;

            // Only these three ids become multi-station, and the RX300 does so only when its own
            // flag is set.
            if (((Info.device_id_ == (uint)DevicesModels.M300) ||
                (Info.device_id_ == (uint)DevicesModels.MX100) ||
                ((Info.device_id_ == (uint)DevicesModels.RX300) && (Info.device_multiStation))))
            {
                multyStation = true;
            }

            if (_deviceModels.ContainsKey(deviceId))
                _deviceModels[deviceId]++;
            else
                _deviceModels[deviceId] = 1;

            if (multyStation)
            {
                // The head row copies identity and network fields but clears the server, session
                // and user data and uses head_number_ 0; those details go to a station row
                // instead.
                DeviceInformation wrapDeviceInfo = new DeviceInformation();
                wrapDeviceInfo.name_ = Info.name_;
                wrapDeviceInfo.model_ = Info.model_;
                wrapDeviceInfo.head_number_ = 0;

                // Server settings
                wrapDeviceInfo.server_computer_name_ = "";
                wrapDeviceInfo.server_ip_address_ = 0;

                wrapDeviceInfo.password_enabled_ = Info.password_enabled_;
                wrapDeviceInfo.mac_address_ = Info.mac_address_;
                wrapDeviceInfo.key_ = Info.key_;
                wrapDeviceInfo.gateway_ip_address_ = Info.gateway_ip_address_;
                wrapDeviceInfo.ip_address_ = Info.ip_address_;
                wrapDeviceInfo.device_id_ = Info.device_id_;
                wrapDeviceInfo.firmware_version_ = Info.firmware_version_;
                wrapDeviceInfo.state_ = Info.state_;
                wrapDeviceInfo.serial_number_ = Info.serial_number_;
                wrapDeviceInfo.session_name_ = "";
                wrapDeviceInfo.user_name_ = "";
                wrapDeviceInfo.ip_address_is_dynamic_ = Info.ip_address_is_dynamic_;
                wrapDeviceInfo.device_multiStation = true;
                DeviceVM = new DeviceViewModel(wrapDeviceInfo);

            }
            else
            {
                DeviceVM = new DeviceViewModel(Info);
            }

            DeviceVM.IsHead = true;
            base.Add(DeviceVM);

            if (multyStation)
            {

                // Station count: three for M300 and MX100, two for an RX300.
                uint countOfMonitors = 3;

                if (Info.device_id_ == (uint)DevicesModels.RX300)
                    countOfMonitors = 2;

                for (uint i = 1; i <= countOfMonitors; i++)
                {
                    DeviceInformation deviceInfo = new DeviceInformation();
                    deviceInfo.name_ = Info.name_ + "-" + i;
                    deviceInfo.model_ = Info.model_;
                    deviceInfo.head_number_ = i;
                    deviceInfo.password_enabled_ = Info.password_enabled_;
                    deviceInfo.mac_address_ = Info.mac_address_;
                    deviceInfo.key_ = Info.key_;
                    deviceInfo.gateway_ip_address_ = Info.gateway_ip_address_;
                    deviceInfo.ip_address_ = Info.ip_address_;
                    deviceInfo.device_id_ = Info.device_id_;
                    deviceInfo.firmware_version_ = Info.firmware_version_;
                    deviceInfo.state_ = Info.state_;
                    deviceInfo.serial_number_ = Info.serial_number_;
                    deviceInfo.device_multiStation = true;
                    // Only the station whose number equals the incoming head_number_ gets the
                    // server, session and user data; the others get empty strings and address 0.
                    if (i == Info.head_number_)
                    {
                        deviceInfo.server_computer_name_ = Info.server_computer_name_;
                        deviceInfo.server_ip_address_ = Info.server_ip_address_;
                        deviceInfo.session_name_ = Info.session_name_;
                        deviceInfo.user_name_ = Info.user_name_;
                    }
                    else
                    {
                        deviceInfo.server_computer_name_ = "";
                        deviceInfo.server_ip_address_ = 0;
                        deviceInfo.session_name_ = "";
                        deviceInfo.user_name_ = "";
                    }

                    deviceInfo.ip_address_is_dynamic_ = Info.ip_address_is_dynamic_;

                    DeviceViewModel monitorDVM = new DeviceViewModel(deviceInfo);
                    monitorDVM.IsHead = false;
                    monitorDVM.Parent = DeviceVM;
                    DeviceVM.Children.Add(monitorDVM);

                    // Station i goes right after the head at IndexOf(head)+i, so stations follow
                    // their head in order. For an RX300 named X with head_number_ 2 whose head
                    // sits at index 5, X-1 lands at 6 and X-2 at 7, and only X-2 carries the
                    // session.
                    int nestedIndex = IndexOf(DeviceVM);
                    this.Insert(nestedIndex + (int)i, monitorDVM);
                }
            }
            // DevicesCount counts heads only, never station rows.
            DevicesCount++;
            return DeviceVM;
        }

        public new void Remove(DeviceViewModel deviceViewModel)
        {
            // Station rows cannot be removed alone; calling this with one does nothing.
            if (!deviceViewModel.IsHead) return;
            var deviceInformation = deviceViewModel.Device;
            if (deviceInformation != null)
            {
                uint deviceId = deviceInformation.device_id_;
                if (_deviceModels.ContainsKey(deviceId)) _deviceModels[deviceId]--;
            }
            // Stations go first through the base Remove, then the head itself.
            foreach (var item in deviceViewModel.Children)
                base.Remove((DeviceViewModel)item);

            base.Remove(deviceViewModel);
            DevicesCount--;
        }

        /// <summary>
        /// Per device_id_ count of heads added minus heads removed.
        /// </summary>
        private Dictionary<uint, int> _deviceModels = new Dictionary<uint, int>();
    }
}
