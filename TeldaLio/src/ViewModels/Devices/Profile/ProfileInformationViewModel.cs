/*
 * Edits the profile name and shows read-only device details. The name is held in a
 * TextBoxWithValidationViewModel seeded with the current name and an optional pattern. IsValid
 * requires a non-blank name. Unless the profile is a device, a renamed profile must also not clash
 * with an existing name. WriteChanges saves the trimmed name, takes the stored name as the new
 * baseline, and raises ProfileNamechanged so the parent updates its header and breadcrumbs.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows;
using TeldaLio.Models;
using TeldaLio.ViewModels.Common;
using TeldaLio.Views.Dialogs;

namespace TeldaLio.ViewModels.Devices.Profile
{
    public class ProfileInformationViewModel : ProfileOptionTab
    {
        private ProfileWrapper _profileWrapper;

        public event EventHandler ProfileNamechanged;

        /// <summary>
        /// Name as loaded or last saved. It drives IsModified and lets an unchanged name pass the
        /// duplicate check.
        /// </summary>
        private string _oldProfileName;

        /// <summary>
        /// True when the wrapper carries a device view model. Such profiles skip the duplicate-name
        /// check.
        /// </summary>
        public bool IsDevice => _profileWrapper != null && _profileWrapper.DeviceViewModel != null;
        public string ProfileCaption { get; set; }
        public TextBoxWithValidationViewModel ProfileNameValidationViewModel { get; set; }
        public string ModelName { get; set; }

        public string SerialNumber { get; set; }

        public string MacAddress { get; set; }

        public string IpAddress { get; set; }

        public string FirmwareVersion { get; set; }

        /// <summary>
        /// Stays collapsed until SetDeviceInfo is called.
        /// </summary>
        public Visibility DeviceInfoVisibility { get; set; } = Visibility.Collapsed;

        public string ValidationMessage => "Profile name cannot be empty.";

        protected override void WriteChanges()
        {
                // Spaces at both ends are removed before saving, as in the duplicate check.
                _profileWrapper.SaveInformation(ProfileNameValidationViewModel.Text.Trim());

            // Taken from the wrapper after the save, so it holds the trimmed name.
            _oldProfileName = _profileWrapper.ProfileName;

            ProfileNamechanged?.Invoke(this, EventArgs.Empty);
        }

        public override bool IsModified()
        {
            // Compares raw text. Example: "Lab" edited to "Lab " counts as modified, yet IsValid
            // trims it back to "Lab", matches the old name and passes.
            return ProfileNameValidationViewModel.Text != _oldProfileName;
        }

        public override bool IsValid()
        {
            if (string.IsNullOrWhiteSpace(ProfileNameValidationViewModel.Text))
            {
                WarningDialogView.ShowWarningDialog("Please, enter profile name.", "");
                return false;
            }

            if (IsDevice) return true;

            // Trims both ends, so surrounding spaces never make a name look new.
            string newProfileName = ProfileNameValidationViewModel.Text.TrimStart().TrimEnd();
            // Keeping the current name is not a clash with itself.
            if (_oldProfileName == newProfileName)
                return true;
            // A static lookup across profiles; a match blocks the save with a warning.
            if (ProfileWrapper.ProfileNameExists(newProfileName))
            {
                WarningDialogView.ShowWarningDialog("The name already exists. Please, enter different name.", "");
                return false;
            }

            return true;
        }

        public void SetDeviceInfo(DeviceModel device)
        {
            SerialNumber = device.SerialNumber;
            MacAddress = device.MacAddress;
            IpAddress = device.IpAddressStr;
            FirmwareVersion = device.FirmwareVersion;
            DeviceInfoVisibility = Visibility.Visible;
        }

        public ProfileInformationViewModel(ProfileWrapper profileWrapper, Regex regex)
        {
            _profileWrapper = profileWrapper;
            _oldProfileName = profileWrapper.ProfileName;
            TabCaption = (string)Application.Current.Resources["ProfileInformation"];

            ProfileNameValidationViewModel = new TextBoxWithValidationViewModel(20, profileWrapper.ProfileName, string.Empty, regex, null);
            ModelName = profileWrapper.ModelName;
        }
    }
}
