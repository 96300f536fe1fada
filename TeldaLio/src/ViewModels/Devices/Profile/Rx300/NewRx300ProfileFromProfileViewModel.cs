/*
 * Builds the tab set for creating a new Rx300 device profile from an existing ProfileWrapper.
 * TabsDictionary keys 0 to 4 get the general, connection options, server groups, kiosk mode and
 * display tabs, and the last keys depend on the device. The tabs are wired together in the
 * constructor: a profile name change updates the header and the breadcrumbs, a server group change
 * rebuilds the connection options list, and an application mode change is passed to the display
 * tab. The general and kiosk mode tabs are also stored on App's static properties so other code
 * can reach them.
 */
using System.Text.RegularExpressions;
using TeldaLio.Models;
using TeldaLio.Utilites.CustomEventArgs;
using vSpaceConsoleCore;

namespace TeldaLio.ViewModels.Devices.Profile.Rx300
{
    public class NewRx300ProfileFromProfileViewModel : BaseNewDeviceProfileViewModel
    {
        public NewRx300ProfileFromProfileViewModel(ProfileWrapper profileWrapper, DeviceModel deviceModel) : base(profileWrapper, deviceModel)
        {
		    // The name pattern allows only letters, digits and hyphens, so "Room-12" passes and
		    // "Room 12" fails on the space.
		    var profileGeneralViewModel = new Rx300ProfileGeneralViewModel(profileWrapper, new Regex("^[0-9A-Za-z-]+$")) { ProfileCaption = "DEVICE NAME" };
            // The handler casts ProfileHeaderViewModel to NewL300SettingsHeaderViewModel, so it
            // throws InvalidCastException if the base class creates a different header type.
            profileGeneralViewModel.ProfileNamechanged += (s, e) =>
            {
                ((NewL300SettingsHeaderViewModel)ProfileHeaderViewModel).ProfileName = profileGeneralViewModel.ProfileNameValidationViewModel.Text;
                OnPropertyChanged("ProfileName");
                Navigator.FireUpdateBreadCrumbs();
                AddBreadCrumbInformation();
            };
            TabsDictionary[0] = profileGeneralViewModel;
            App.SelectedRx300ProfileGeneral = profileGeneralViewModel;

            var rx300ProfileConnectionOptionsView = new Rx300ProfileConnectionOptionsViewModel(profileWrapper);
            TabsDictionary[1] = rx300ProfileConnectionOptionsView;

            var rx300ProfileServerGroupsViewModel = new Rx300ProfileServerGroupsViewModel(profileWrapper);
            // Each edit to the server groups rebuilds the connection options list, so the
            // automatic-connection targets match the current groups.
            rx300ProfileServerGroupsViewModel.OnServerGroupsCollectionChanged += (s, e) =>
            {
                rx300ProfileConnectionOptionsView.RefreshGroupsCollection(e.NewGroupsCollection);
            };
            TabsDictionary[2] = rx300ProfileServerGroupsViewModel;

            App.SelectedRx300ProfileKioskMode = new Rx300ProfileKioskModeViewModel(profileWrapper);
            TabsDictionary[3] = App.SelectedRx300ProfileKioskMode;

            var profileDisplayViewModel = new Rx300ProfileDisplayViewModel(profileWrapper);
            // The display tab's OnThinModeChanged is subscribed as a method group and runs on
            // every application mode change from the general tab.
            profileGeneralViewModel.ApplicationModeChanged += profileDisplayViewModel.OnThinModeChanged;
            TabsDictionary[4] = profileDisplayViewModel;

            var rx300AboutViewModel = new Rx300AboutViewModel(profileWrapper, deviceModel);

            // A LEAF400 gets no audio tab, so About moves up to key 5 and key 6 is never set. That
            // gives six tabs (0 to 5) for a LEAF400 and seven tabs (0 to 6) for other devices.
            if (profileWrapper.DeviceId != (uint)DevicesModels.LEAF400)
            {
                var profileAudioViewModel = new Rx300ProfileAudioViewModel(profileWrapper);
                TabsDictionary[5] = profileAudioViewModel;
                TabsDictionary[6] = rx300AboutViewModel;
            }
            else
            {
                TabsDictionary[5] = rx300AboutViewModel;
            }
        }
    }
}
