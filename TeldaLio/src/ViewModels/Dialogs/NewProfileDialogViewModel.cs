/*
 * Creates a device profile from a checked name and a chosen device model: SaveModel validates the
 * name, stores a default configuration for that model and, only on success, records the new id,
 * model and name for the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using TeldaLio.Models;
using TeldaLio.ViewModels.Common;
using TeldaLio.Views.Dialogs;

namespace TeldaLio.ViewModels.Dialogs
{
    /// <summary>
    /// New profile dialog: a name and a device model. SaveModel stores a profile with the model's
    /// default settings; the snake_case properties then give the new record.
    /// </summary>
    public class NewProfileDialogViewModel : SimpleBaseViewModel
    {
        public TextBoxWithValidationViewModel ProfileNameValidationViewModel { get; set; }

        public Dictionary<uint, string> DeviceModels => ProfileWrapper.DeviceModelNames;

        public KeyValuePair<uint, string> SelectedDeviceModel { get; set; }

        public uint record_id_ { get; private set; }
        public uint device_id_ { get; private set; }
        public string profile_name_ { get; private set; }

        public bool SaveModel()
        {
            // Null text counts as empty, and the name is trimmed before both the empty check and
            // the duplicate check, so "  Lab " is stored as "Lab".
            string name = ProfileNameValidationViewModel.Text == null ? "" : ProfileNameValidationViewModel.Text.Trim();
            if (name.Length == 0)
            {
                WarningDialogView.ShowWarningDialog("Please, enter profile name.", "");
                return false;
            }

            if (ProfileWrapper.ProfileNameExists(name))
            {
                WarningDialogView.ShowWarningDialog("The name already exists. Please, enter different name.", "");
                return false;
            }

            // Same split as ProfileWrapper: ids of 500 and above use the Rx configuration.
            uint deviceId = SelectedDeviceModel.Key;
            // The two builders take the id and the name in opposite order.
            uint recordId = deviceId >= 500
                ? App.Core.DeviceProfileAdd(ProfileWrapper.CreateDefaultCfgRx(deviceId, name))
                : App.Core.DeviceProfileAdd(ProfileWrapper.CreateDefaultCfg(name, deviceId));

            // uint.MaxValue is the add call's failure value; when it comes back, nothing is
            // recorded.
            if (recordId == uint.MaxValue)
            {
                WarningDialogView.ShowWarningDialog("Failed to store device profile in database.", "");
                return false;
            }

            App.AvailableProfileModels.Add(deviceId);
            record_id_ = recordId;
            device_id_ = deviceId;
            profile_name_ = name;
            return true;
        }

        public NewProfileDialogViewModel()
        {
            // The pattern accepts one or more letters, digits, spaces, underscores, hashes or
            // hyphens.
            ProfileNameValidationViewModel = new TextBoxWithValidationViewModel(20, string.Empty, "Enter Profile Name", new Regex("^[a-zA-Z0-9 _#-]+$"));
            // First throws if there are no device models, so at least one must be defined.
            SelectedDeviceModel = DeviceModels.First();
        }
    }
}
