/*
 * Builds the tab set for editing an existing Rx300 profile. It wires the tabs the same way as the
 * new-profile builder: name changes update the L300SettingsHeaderViewModel header and the
 * breadcrumbs, server group changes rebuild the connection options, and mode changes reach the
 * display tab. It differs in three ways: the name pattern, the "PROFILE NAME" caption, and the
 * lack of an About tab.
 */
using TeldaLio.Models;
using TeldaLio.Utilites.CustomEventArgs;
using vSpaceConsoleCore;
using System.Text.RegularExpressions;

namespace TeldaLio.ViewModels.Devices.Profile.Rx300
{
    public class Rx300DeviceProfileViewModel : BaseDeviceProfileViewModel
    {
        public Rx300DeviceProfileViewModel(ProfileWrapper profileWrapper) : base(profileWrapper)
        {
            // The pattern allows letters, digits, spaces, underscores, '#' and '-', so "Lab #2_a"
            // passes and "Lab.2" fails on the period.
            var profileGeneralViewModel = new Rx300ProfileGeneralViewModel(profileWrapper, new Regex("^[a-zA-Z0-9 _#-]+$")) { ProfileCaption = "PROFILE NAME" };
            profileGeneralViewModel.ProfileNamechanged += (s, e) => 
            {
                ((L300SettingsHeaderViewModel)ProfileHeaderViewModel).ProfileName = profileGeneralViewModel.ProfileNameValidationViewModel.Text;
                OnPropertyChanged("ProfileName");
                Navigator.FireUpdateBreadCrumbs();
                AddBreadCrumbInformation();
            };
            TabsDictionary[0] = profileGeneralViewModel;
            App.SelectedRx300ProfileGeneral = profileGeneralViewModel;

            var rx300ProfileConnectionOptionsView = new Rx300ProfileConnectionOptionsViewModel(profileWrapper);
            TabsDictionary[1] = rx300ProfileConnectionOptionsView;

            var rx300ProfileServerGroupsViewModel = new Rx300ProfileServerGroupsViewModel(profileWrapper);
            rx300ProfileServerGroupsViewModel.OnServerGroupsCollectionChanged += (s, e) =>
            {
                rx300ProfileConnectionOptionsView.RefreshGroupsCollection(e.NewGroupsCollection);
            };
            TabsDictionary[2] = rx300ProfileServerGroupsViewModel;

            App.SelectedRx300ProfileKioskMode = new Rx300ProfileKioskModeViewModel(profileWrapper);
            TabsDictionary[3] = App.SelectedRx300ProfileKioskMode;

            var profileDisplayViewModel = new Rx300ProfileDisplayViewModel(profileWrapper);
            profileGeneralViewModel.ApplicationModeChanged += profileDisplayViewModel.OnThinModeChanged;
            TabsDictionary[4] = profileDisplayViewModel;

            // The audio tab is added only for devices other than a LEAF400. A LEAF400 ends with
            // five tabs (0 to 4) and other devices with six (0 to 5).
            if (profileWrapper.DeviceId != (uint)DevicesModels.LEAF400)
            {
                var profileAudioViewModel = new Rx300ProfileAudioViewModel(profileWrapper);
                TabsDictionary[5] = profileAudioViewModel;
            }
        }
    }
}
