using System.Collections.Generic;
using System.Linq;
using TeldaLio.Models;
using vSpaceConsoleCore;

namespace TeldaLio.ViewModels.Dialogs
{
    /// <summary>
    /// Name and net mask of the subnet being added (null model) or edited. The addresses live in
    /// the view's IP inputs.
    /// </summary>
    public class AddSubnetDialogViewModel : SimpleBaseViewModel
    {
        private const uint DefaultNetMask = 0xFFFFFF00;

        public SubnetWrapper SubnetModel { get; }

        public uint Id => (uint)SubnetModel.Id;

        public string TitleText => SubnetModel.Id == 0 ? "Add Subnet" : "Edit Subnet";

        public string AcceptButtonText => SubnetModel.Id == 0 ? "Add" : "Save";

        private string _subnetName;
        public string SubnetName
        {
            get { return _subnetName; }
            set
            {
                _subnetName = value;
                OnPropertyChanged("SubnetName");
            }
        }

        private string _validationMessage;
        public string ValidationMessage
        {
            get { return _validationMessage; }
            set
            {
                _validationMessage = value;
                OnPropertyChanged("ValidationMessage");
            }
        }

        /// <summary>
        /// Masks with the network bits high (0xFFFFFF00 for /24) and their display text.
        /// </summary>
        public List<KeyValuePair<uint, string>> NetMasks { get; }

        public KeyValuePair<uint, string> NetMaskSelected { get; set; }

        public AddSubnetDialogViewModel(SubnetWrapper subnetModel)
        {
            SubnetModel = subnetModel ?? new SubnetWrapper(0, new DeviceSearchRange { name_ = string.Empty });
            SubnetName = SubnetModel.SubnetName;
            NetMasks = IpAddressHelper.GetMaskUintList().Select(x => new KeyValuePair<uint, string>(x, IpAddressHelper.GetMaskDisplayStr(x))).ToList();
            uint mask = SubnetModel.Netmask != 0 ? SubnetModel.Netmask : DefaultNetMask;
            NetMaskSelected = NetMasks.FirstOrDefault(x => x.Key == mask);
        }

        /// <summary>
        /// Writes the checked values into the model; a new subnet is stored at once, an edited
        /// one is stored by its page.
        /// </summary>
        public void UpdateModel(uint firstAddress, uint lastAddress)
        {
            SubnetModel.SubnetName = SubnetName;
            SubnetModel.FirstIpAddress = firstAddress;
            SubnetModel.LastIpAddress = lastAddress;
            SubnetModel.Netmask = NetMaskSelected.Key;

            if (SubnetModel.Id == 0)
                SubnetModel.SaveDeviceSearchRange(SubnetName);
        }
    }
}
