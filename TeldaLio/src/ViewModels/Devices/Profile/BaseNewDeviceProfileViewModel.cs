/*
 * Extends the profile page for a profile that is still being created for a device model. It swaps
 * in a header whose "save as" event opens a name dialog, saves the wrapper as a new named profile
 * and navigates to it. A successful apply returns to the all-devices page instead of showing a
 * message.
 */
using System.Collections.Generic;
using System.Windows;
using TeldaLio.Models;
using TeldaLio.Navigation;
using TeldaLio.Navigation.BreadCrumbs.ViewModels;
using TeldaLio.Utilites.Interfaces;
using TeldaLio.Views.Dialogs;

namespace TeldaLio.ViewModels.Devices.Profile
{
    public abstract class BaseNewDeviceProfileViewModel : BaseDeviceProfileViewModel
    {
        public DeviceModel DeviceModel { get; set; }

        protected void SaveAsProfile()
        {
            var dialog = new AddEditDialogView(20, "Save As Profile", string.Empty, string.Empty, "Enter Profile Name", "Save", "Cancel", null, null, null);

            if (dialog.ShowDialog() == true)
            {
                // A null result means nothing was saved, so no navigation happens.
                var profile = _profileWrapper.SaveAsNewProfile(dialog.Value);
                if (profile != null)
                    Navigator.ParentNavigator.NavigateTo(NavigationFactory.PageType.Profile, profile.Id, false, new object[] { profile });
            }
        }

        /// <summary>
        /// The message is ignored; success always navigates to the all-devices page.
        /// </summary>
        protected override void ShowSaveResultMesage(string Message)
        {
            Navigator.ParentNavigator.NavigateTo(NavigationFactory.PageType.AllDevices, null, true);
        }

        public override List<BreadCrumbsMenuItemViewModel> GetBreadCrumbs()
        {
            var result = new List<BreadCrumbsMenuItemViewModel>();

            // Passes the wrapper object itself where the base class passes the profile Id.
            result.Add(Navigator.CreateLevelUpBreadCrumbMenu(_profileWrapper.ProfileName, NavigationFactory.PageType.NewProfile,  _profileWrapper, false,new object[] { _profileWrapper }));

            return result;
        }

        protected BaseNewDeviceProfileViewModel(ProfileWrapper profileWrapper, DeviceModel deviceModel)
            : base(profileWrapper)
        {
            DeviceModel = deviceModel;
            // Replaces the header set by the base constructor; the cast below holds because the
            // header is assigned on this line.
            ProfileHeaderViewModel = new NewL300SettingsHeaderViewModel(profileWrapper);
            ((NewL300SettingsHeaderViewModel)ProfileHeaderViewModel).OnSaveAsProfileClick += (s, e) => SaveAsProfile();
        }
    }
}
