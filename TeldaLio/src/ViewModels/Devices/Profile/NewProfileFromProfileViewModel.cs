/*
 * Builds the tabs for a new profile tied to a DeviceModel. The first six tabs are wired the same
 * way as in the existing-profile editor, and a network tab is added at index 6. The information
 * tab is captioned "Device Name" and gets no name pattern. It shows the device's details. A saved
 * name updates the header and breadcrumbs. A connections-tab request jumps to index 2. Server
 * group changes refresh the connections tab's groups.
 */
using TeldaLio.Models;
using TeldaLio.Utilites.CustomEventArgs;
using TeldaLio.Utilites.Interfaces;
using TeldaLio.ViewModels.Common;
using TeldaLio.Views.Devices.Profile;

namespace TeldaLio.ViewModels.Devices.Profile
{
    public class NewProfileFromProfileViewModel: BaseNewDeviceProfileViewModel
    {
        public NewProfileFromProfileViewModel(ProfileWrapper profileWrapper, DeviceModel deviceModel) : base(profileWrapper, deviceModel)
        {
            #region Information
            // No pattern is passed here, unlike the existing-profile editor, which passes a
            // character pattern.
            var infoViewModel = new ProfileInformationViewModel(profileWrapper, null) { ProfileCaption = "Device Name" };
            // Fills serial number, MAC, IP and firmware, and makes the device panel visible. The
            // panel stays collapsed unless this is called.
            infoViewModel.SetDeviceInfo(deviceModel);
            infoViewModel.ProfileNamechanged += (s, e) =>
            {
                ProfileHeaderViewModel.ProfileName = infoViewModel.ProfileNameValidationViewModel.Text;
                OnPropertyChanged("ProfileName");
                Navigator.FireUpdateBreadCrumbs();
                AddBreadCrumbInformation();
            };
            TabsDictionary[0] = infoViewModel;
            #endregion

            #region Connections
            ProfileConnectionOptionsViewModel connectionsvm = new ProfileConnectionOptionsViewModel(profileWrapper);
            // Index 2 holds the servers tab in this editor too.
            connectionsvm.RequestConnectionTabEvent += (s, e) =>
            {
                _activeTabIndex = 2;
                SelectedIndexChanger = _activeTabIndex;
            };
            TabsDictionary[1] = connectionsvm;
            #endregion

            #region Servers
            var serversvm = new ProfileServerGroupsViewModel(profileWrapper);
            // Forwards the edited group list so the auto-connect choice offers only current
            // groups.
            serversvm.OnServerGroupsCollectionChanged += (s, e) =>
            {
                connectionsvm.RefreshGroupsCollection(e.NewGroupsCollection);
            };
            TabsDictionary[2] = serversvm;
            #endregion

            #region Login
            ProfileLoginViewModel loginvm = new ProfileLoginViewModel(profileWrapper);
            TabsDictionary[3] = loginvm;
            #endregion

            #region Password
            ProfilePasswordViewModel pswvm = new ProfilePasswordViewModel(profileWrapper);
            TabsDictionary[4] = pswvm;
            #endregion

            #region Update
            ProfileUpdateViewModel updatevm = new ProfileUpdateViewModel(profileWrapper);
            TabsDictionary[5] = updatevm;
            #endregion

            #region Network
            // This tab exists only in this editor. Its IsModified and IsValid always return true.
            ProfileNetworkViewModel networkvm = new ProfileNetworkViewModel(profileWrapper);
            TabsDictionary[6] = networkvm;
            #endregion
        }
    }
}
