/*
 * Builds the six settings tabs for editing an existing profile. Each tab is a view model over the
 * same ProfileWrapper, stored in TabsDictionary at indexes 0 to 5. Event handlers link the tabs.
 * After a name is written, the header and breadcrumbs follow it. The connections tab can ask to
 * jump to the tab at index 2. Server group changes are pushed into the connections tab's group
 * list. The jump target is a fixed number, so it depends on the servers tab staying at index 2.
 */
using TeldaLio.Models;
using TeldaLio.Utilites.CustomEventArgs;
using TeldaLio.Utilites.Interfaces;
using TeldaLio.ViewModels.Common;
using System.Text.RegularExpressions;

namespace TeldaLio.ViewModels.Devices.Profile
{
    public class DeviceProfileViewModel: BaseDeviceProfileViewModel
    {
        public DeviceProfileViewModel(ProfileWrapper profileWrapper) : base(profileWrapper)
        {
            #region Information
            // Names may hold letters, digits, space, underscore, '#', '.' and '-'; the '-' comes
            // last so it is not read as a range.
            var infoViewModel = new ProfileInformationViewModel(profileWrapper, new Regex("^[a-zA-Z0-9 _#.-]+$")) { ProfileCaption = "Profile Name" };
            // Raised from the information tab's WriteChanges. The header takes the text box
            // contents as typed, while the wrapper stores the trimmed name.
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
            // Index 2 is the servers tab added below. Setting SelectedIndexChanger moves the view
            // to it.
            connectionsvm.RequestConnectionTabEvent += (s, e) =>
            {
                _activeTabIndex = 2;
                SelectedIndexChanger = _activeTabIndex;
            };
            TabsDictionary[1] = connectionsvm;
            #endregion

            #region Servers
            var serversvm = new ProfileServerGroupsViewModel(profileWrapper);
            // Keeps the connections tab's group list and selection in step with server groups as
            // they are edited.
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
        }
    }
}
