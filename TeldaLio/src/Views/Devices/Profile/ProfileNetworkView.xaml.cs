/*
 * Fills five masked byte-entry controls from the view model's network addresses, which are held as
 * unsigned 32-bit integers. It then gives the view model a callback that reads the edited bytes
 * back into the same properties. The callback is set only after the control has loaded with a
 * ProfileNetworkViewModel as its DataContext, so the view model can't pull values from the view
 * before then.
 */
using System;
using System.Net;
using TeldaLio.ViewModels.Devices.Profile;
using System.Windows;
using System.Windows.Controls;

namespace TeldaLio.Views.Devices.Profile
{
    public partial class ProfileNetworkView : UserControl
    {
        /// <summary>
        /// For example, ip 0x0100A8C0 gives the bytes {192,168,0,1}; on little-endian hardware,
        /// BitConverter.ToUInt32 reads those bytes back as 0x0100A8C0, so the values round-trip.
        /// </summary>
        private void SetIpInputBytes(uint ip, PMaskedTextBox control)
        {
            IPAddress ipAddress = new IPAddress(ip);
            control.SetByteArray(ipAddress.GetAddressBytes());
        }

        public ProfileNetworkView()
        {
            InitializeComponent();

            // DataContext is not yet set during construction, so the copy waits for Loaded; a
            // repeated Loaded copies the values again and replaces the callback.
            Loaded += (s, e) => {
                if (DataContext is ProfileNetworkViewModel) {
                    ProfileNetworkViewModel vm = (DataContext as ProfileNetworkViewModel);
                    SetIpInputBytes(vm.NetworkIpAddress, NetworkIpAddressInput);
                    SetIpInputBytes(vm.NetworkSubnetMask, NetworkSubnetMaskInput);
                    SetIpInputBytes(vm.NetworkGateway, NetworkGateawayInput);
                    SetIpInputBytes(vm.NetworkDns1, NetworkDns1Input);
                    SetIpInputBytes(vm.NetworkDns2, NetworkDns2Input);

                    // ToUInt32 throws if a control returns fewer than four bytes.
                    vm.UpdateFromViewAction = () => {
                        vm.NetworkIpAddress = BitConverter.ToUInt32(NetworkIpAddressInput.GetByteArray(), 0);
                        vm.NetworkSubnetMask = BitConverter.ToUInt32(NetworkSubnetMaskInput.GetByteArray(), 0);
                        vm.NetworkGateway = BitConverter.ToUInt32(NetworkGateawayInput.GetByteArray(), 0);
                        vm.NetworkDns1 = BitConverter.ToUInt32(NetworkDns1Input.GetByteArray(), 0);
                        vm.NetworkDns2 = BitConverter.ToUInt32(NetworkDns2Input.GetByteArray(), 0);
                    };
                }
            };
        }
    }
}
