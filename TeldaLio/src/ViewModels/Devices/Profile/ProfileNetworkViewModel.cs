/*
 * Holds DHCP or static network settings: IP address, subnet mask, gateway and two DNS servers,
 * each stored as a uint. The view can set UpdateFromViewAction so it pushes edited values in
 * before the tab is checked. IsModified and IsValid both call it and always return true.
 * WriteChanges passes every value to the wrapper.
 */
using System;
using System.Windows;
using TeldaLio.Models;
using TeldaLio.Views.Dialogs;

namespace TeldaLio.ViewModels.Devices.Profile
{
    public class ProfileNetworkViewModel : ProfileOptionTab
    {
        private ProfileWrapper _profileWrapper;

        /// <summary>
        /// Set from outside; when null, the checks run without refreshing from the view.
        /// </summary>
        public Action UpdateFromViewAction;

        private bool _isDHCPSettings;
        public bool IsDHCPSettings
        {
            get { return _isDHCPSettings; }
            set { _isDHCPSettings = value; }
        }
        
        /// <summary>
        /// Inverse of the same backing field as IsDHCPSettings. Neither setter raises a change
        /// notice.
        /// </summary>
        public bool IsNotDHCPSettings
        {
            get { return !_isDHCPSettings; }
            set { _isDHCPSettings = !value; }
        }

        public uint NetworkIpAddress { get; set; }

        public uint NetworkSubnetMask { get; set; }

        public uint NetworkGateway { get; set; }

        public uint NetworkDns1 { get; set; }

        public uint NetworkDns2 { get; set; }

        protected override void WriteChanges()
        {
            // The static fields are saved even when DHCP is chosen.
            _profileWrapper.SaveNetworkOptions(IsDHCPSettings, NetworkIpAddress, NetworkSubnetMask, NetworkGateway, NetworkDns1, NetworkDns2);
        }

        public override bool IsModified()
        {
            UpdateFromViewAction?.Invoke();
            return true;
        }

        public override bool IsValid()
        {
            UpdateFromViewAction?.Invoke();
            return true;
        }

        public ProfileNetworkViewModel(ProfileWrapper profileWrapper)
        {
            _profileWrapper = profileWrapper;
            TabCaption = (string)Application.Current.Resources["ProfileNetwork"];

            IsDHCPSettings = profileWrapper.IsDHCPSettings;
            NetworkIpAddress = (uint)profileWrapper.NetworkIpAddress;
            NetworkSubnetMask = (uint)profileWrapper.NetworkSubnetMask;
            NetworkGateway = (uint)profileWrapper.NetworkGateway;
            NetworkDns1 = (uint)profileWrapper.NetworkDns1;
            NetworkDns2 = (uint)profileWrapper.NetworkDns2;
        }
    }
}
