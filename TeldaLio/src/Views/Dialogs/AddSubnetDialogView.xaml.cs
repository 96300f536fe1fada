/*
 * Dialog for adding or editing a subnet as a first-to-last IP range. While the user types the
 * first address or picks a mask, the last address is filled in from them. On Add, IsDataValid runs
 * its checks in order, stops at the first failure and shows the reason through the view model's
 * ValidationMessage. Only after all checks pass does UpdateModel receive the two addresses and the
 * dialog close with true. Validation works against App.Core's list of search ranges and changes
 * the core's active ranges while it runs.
 */
using System;
using System.Text.RegularExpressions;
using System.Net;
using System.Linq;
using System.Windows;
using TeldaLio.Models;
using vSpaceConsoleCore;
using System.Collections.Generic;
using System.Windows.Controls;
using TeldaLio.ViewModels.Dialogs;

namespace TeldaLio.Views.Dialogs
{
    /// <summary>
    /// Interaction logic for AddSubnetDialog.xaml
    /// </summary>
    public partial class AddSubnetDialogView
    {
        /// <summary>
        /// Option to indicate that selectindex gets 0 only once
        /// </summary>
        private bool _netmaskSelected;

        /// <summary>
        /// Trimmed name of the subnet being edited, or empty when a new subnet is added.
        /// </summary>
        private string _initialSubnetName;

        public AddSubnetDialogView(SubnetWrapper subnetModel = null)
        {
            // Viewmodel can't change View - only by bind ar trigger
            this.InitializeComponent();
            this._initialSubnetName = subnetModel?.SubnetName?.TrimStart().TrimEnd() ?? string.Empty;
            var vm = new AddSubnetDialogViewModel(subnetModel);
            this.DataContext = vm;
            this.SubnetModel = vm.SubnetModel;
            // A zero address stands for no value, so a new subnet leaves the first input empty.
            if (this.SubnetModel.FirstIpAddress != 0) this.FirstIpAddressInput.SetByteArray(new IPAddress(this.SubnetModel.FirstIpAddress).GetAddressBytes());
            this.SetSecondIpInput();
            // Typing in the first address and changing the mask both run the same handler, so
            // either one recomputes the last address.
            this.FirstIpAddressInput.Changed += this.FirstIpAddressInputOnChanged;
            this.MaskComboBox.SelectionChanged += this.FirstIpAddressInputOnChanged;
        }

        public SubnetWrapper SubnetModel { get; set; }

        /// <summary>
        /// Writes the model's last address into the second input. The input's text-change handling
        /// is switched off during the write, so filling it from code does not count as user typing.
        /// </summary>
        private void SetSecondIpInput()
        {
            if (this.SubnetModel.LastIpAddress != 0)
            {
                IPAddress ipAddress = new IPAddress(this.SubnetModel.LastIpAddress);
                this.SecondIpAddressInput.ToogleTextChangeHandler(false);
                this.SecondIpAddressInput.SetByteArray(ipAddress.GetAddressBytes());
                this.SecondIpAddressInput.ToogleTextChangeHandler(true);
            }
        }

        // sets last IP automatically in case user changes netmask mask
        private void FirstIpAddressInputOnChanged(object sender, EventArgs e)
        {
            // The first change event after construction only sets the flag and is ignored. Every
            // later event recomputes the last address.
            if (!this._netmaskSelected)
            {
                this._netmaskSelected = true;
                return;
            }

            // should just set value when entering ip address
            var regex = new Regex(@"\b(([01]?\d?\d|2[0-4]\d|25[0-5])\.){3}([01]?\d?\d|2[0-4]\d|25[0-5])\b");
            // The four boxes are joined into a dotted quad, and the last address is computed only
            // when each octet is 0 to 255.
            if (regex.IsMatch(this.FirstIpAddressInput.FirstBox.Text + "." + this.FirstIpAddressInput.SecondBox.Text + "." + this.FirstIpAddressInput.ThirdBox.Text + "." + this.FirstIpAddressInput.FourthBox.Text))
            {
                var ipAddress = new IPAddress(this.FirstIpAddressInput.GetByteArray());
                var lastIP = ipAddress.GetLastHostAddress(((AddSubnetDialogViewModel)this.DataContext).NetMaskSelected.Key);
                var lastIpBytes = lastIP.GetAddressBytes();
                var secondIpBytes = this.SecondIpAddressInput.GetByteArray();
                // A nonzero last octet already in the second input wins. If it shows x.x.x.100,
                // the result ends in .100 whatever the mask produced.
                if (secondIpBytes[3] != 0)
                    lastIpBytes[3] = secondIpBytes[3];
                // If the computed address ends in 255 and the second input's last octet is 0, the
                // address is stepped down to end in 254.
                if (lastIpBytes[3] == 255)
                    lastIpBytes[3]--;
                var convertedIP = new IPAddress(lastIpBytes);

                // Stored in raw byte order, which is the layout SetSecondIpInput reads back
                // through new IPAddress(uint), so the same four octets return.
                this.SubnetModel.LastIpAddress = BitConverter.ToUInt32(convertedIP.GetAddressBytes().ToArray(), 0);
                this.SetSecondIpInput();
            }
        }

        private void CancelButtonClick(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private bool IsDataValid()
        {
            var vm = (AddSubnetDialogViewModel)this.DataContext;
            if (string.IsNullOrWhiteSpace(vm.SubnetName))
            {
                vm.ValidationMessage = $"Please, enter name.";
                return false;
            }

            if (string.IsNullOrEmpty(this.FirstIpAddressInput.FirstBox.Text)
                || string.IsNullOrEmpty(this.FirstIpAddressInput.SecondBox.Text)
                || string.IsNullOrEmpty(this.FirstIpAddressInput.ThirdBox.Text)
                || string.IsNullOrEmpty(this.FirstIpAddressInput.FourthBox.Text))
            {
                vm.ValidationMessage = $"Invalid first IP address.";
                return false;
            }

            var firstIP = new IPAddress(this.FirstIpAddressInput.GetByteArray());

            if (string.IsNullOrEmpty(this.SecondIpAddressInput.FirstBox.Text)
                || string.IsNullOrEmpty(this.SecondIpAddressInput.SecondBox.Text)
                || string.IsNullOrEmpty(this.SecondIpAddressInput.ThirdBox.Text)
                || string.IsNullOrEmpty(this.SecondIpAddressInput.FourthBox.Text))
            {
                vm.ValidationMessage = $"Invalid last IP address.";
                return false;
            }

            var lastIP = new IPAddress(this.SecondIpAddressInput.GetByteArray());

            var byteArray = firstIP.GetAddressBytes().Reverse().ToArray();
            var firstIpNumber = BitConverter.ToUInt32(byteArray, 0);
            byteArray = lastIP.GetAddressBytes().Reverse().ToArray();
            var lastIpNumber = BitConverter.ToUInt32(byteArray, 0);

            if (firstIpNumber >= lastIpNumber)
            {
                vm.ValidationMessage = $"First IP address is greater than or equal to last IP address.";
                return false;
            }

            IPAddress netMask;
            // The mask key's bytes are reversed and joined with dots. On a little-endian machine
            // 0xFFFFFF00 gives 0,255,255,255, which reversed reads 255.255.255.0.
            if (!IPAddress.TryParse(string.Join(".", BitConverter.GetBytes(vm.NetMaskSelected.Key).Reverse()), out netMask))
            {
                vm.ValidationMessage = $"Invalid netmask.";
                return false;
            }

            if (!firstIP.IsInSameSubnet(lastIP, netMask))
            {
                vm.ValidationMessage = $"IP addresses are not in the same subnet.";
                return false;
            }

            // Fetches all stored ranges, clears the core's active set, then re-adds each range
            // except the one with this dialog's Id, so an edited subnet is not tested against its
            // own old range.
            var subnetRangesList = new List<Tuple<uint, DeviceSearchRange>>();
            App.Core.DeviceSearchRanges(subnetRangesList, true);
            App.Core.DeviceSearchRangesCleanActive();

            foreach (var searchRangeTuple in subnetRangesList)
            {
                if (vm.Id != searchRangeTuple.Item1)
                    App.Core.DeviceSearchRangeAdd(searchRangeTuple.Item2.start_address_, searchRangeTuple.Item2.stop_address_);
            }

            // Raw byte order here, the same as the stored ranges, unlike the reversed numbers used
            // above for the ordering check.
            uint firstAddress = BitConverter.ToUInt32(new IPAddress(this.FirstIpAddressInput.GetByteArray()).GetAddressBytes(), 0);
            uint lastAddress = BitConverter.ToUInt32(new IPAddress(this.SecondIpAddressInput.GetByteArray()).GetAddressBytes(), 0);

            // A failed add is taken to mean an overlap. When the add succeeds, the new range stays
            // in the core's active set even if a later check fails.
            if (!App.Core.DeviceSearchRangeAdd(firstAddress, lastAddress))
            {
                vm.ValidationMessage = $"Subnet range is overlapped.";
                return false;
            }

            byte[] firstAddressBytes = this.FirstIpAddressInput.GetByteArray();
            byte[] secondAddressBytes = this.SecondIpAddressInput.GetByteArray();
            // Only the fourth octet is tested: 0 counts as a network address and 255 as broadcast.
            if (firstAddressBytes[3] == 0)
            {
                vm.ValidationMessage = $"First IP address is network address.";
                return false;
            }
            if (secondAddressBytes[3] == 0)
            {
                vm.ValidationMessage = $"Second IP address is network address.";
                return false;
            }
            if (firstAddressBytes[3] == 255)
            {
                vm.ValidationMessage = $"First IP address is broadcast.";
                return false;
            }
            if (secondAddressBytes[3] == 255)
            {
                vm.ValidationMessage = $"Second IP address is broadcast.";
                return false;
            }

            // The trimmed name is written back to the view model, so the reserved-name and
            // duplicate checks and the saved model all use it without surrounding spaces.
            vm.SubnetName = vm.SubnetName.TrimStart().TrimEnd();
            if (vm.SubnetName == "LAN" || vm.SubnetName == "All Devices")
            {
                vm.ValidationMessage = $"Reserved name. Please, enter different name.";
                return false;
            }

            // Names are compared exactly, and case matters. The subnet's own entry is skipped by
            // Id, so an unchanged name is allowed when editing.
            foreach (var searchRangeTuple in subnetRangesList)
            {
                if (vm.Id != searchRangeTuple.Item1)
                {
                    if (vm.SubnetName == searchRangeTuple.Item2.name_)
                    {
                        vm.ValidationMessage = $"The name already exists. Please, enter different name.";
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Add search ranges and close window
        /// </summary>
        private void AddButtonClick(object sender, RoutedEventArgs e)
        {
            if (this.IsDataValid())
            {
                // Converted in the same raw byte order as the ranges given to App.Core during
                // validation.
                var firstAddress = BitConverter.ToUInt32(new IPAddress(this.FirstIpAddressInput.GetByteArray()).GetAddressBytes(), 0);
                var lastAddress = BitConverter.ToUInt32(new IPAddress(this.SecondIpAddressInput.GetByteArray()).GetAddressBytes(), 0);
                var vm = (AddSubnetDialogViewModel)this.DataContext;
                vm.UpdateModel(firstAddress, lastAddress);
                
                this.DialogResult = true;
            }
        }
    }
}
