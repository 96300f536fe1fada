/*
 * Backs a dialog that applies one device-group action (reboot, shutdown or firmware update) chosen
 * at construction. The constructor stores the group's devices and the action code and sets the
 * three label texts. The three handlers are meant as button click handlers, and each switches on
 * the same stored code. "Now" confirms with the user and sends the command to each eligible
 * device. "Schedule" opens the matching schedule dialog. "Cancel schedule" reads the selected
 * group's JSON settings, clears the matching schedule once the user agrees, and writes the
 * settings back.
 */
using TeldaLio.Models;
using TeldaLio.Views.Dialogs;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Web.Script.Serialization;
using vSpaceConsoleCore;
using TeldaLio.ViewModels.Devices;
using System.Collections;

namespace TeldaLio.ViewModels.Dialogs
{
    /// <summary>
    /// Each handler and the constructor send any action code other than 1 or 2 to the firmware
    /// branch, so labels and behaviour agree for an unknown code.
    /// </summary>
    public class DeviceGroupActionDialogViewModel
    {
        //////////////////////////////////////////////////////////
        // Action constants
        //////////////////////////////////////////////////////////

        public const int ActionRebootDevice = 1;
        /// <summary>
        /// Passing 2 makes the constructor use the shutdown labels and makes every handler take its
        /// shutdown branch.
        /// </summary>
        public const int ActionShutdownDevice = 2;
        /// <summary>
        /// Passing 3, or any code other than 1 and 2, selects firmware update.
        /// </summary>
        public const int ActionUpdateFirmware = 3;


        /// <summary>
        /// Enumerated afresh by every "now" action, and each item is cast to DeviceViewModel; an
        /// item of another type throws InvalidCastException inside the loop.
        /// </summary>
        IEnumerable groupDevices;
        /// <summary>
        /// Set once in the constructor and read by all three handlers, so one view model instance
        /// serves a single action for its whole life.
        /// </summary>
        int _action;

        //////////////////////////////////////////////////////////
        // Title text
        //////////////////////////////////////////////////////////

        public string TitleText { get; set; }

        //////////////////////////////////////////////////////////
        // Action now text
        //////////////////////////////////////////////////////////

        public string ActionNowText { get; set; }

        //////////////////////////////////////////////////////////
        // Action schedule text
        //////////////////////////////////////////////////////////

        public string ActionScheduleText { get; set; }

        //////////////////////////////////////////////////////////
        // Action now
        //////////////////////////////////////////////////////////

        public void OnActionNow(object sender, RoutedEventArgs e)
        {
            // A local count, so each click reports only the requests sent during that click,
            // starting again from 0.
            int Count = 0;
            vSpaceConsoleCore.OperationResult result;
            ConfirmationRestartDeviceDialogView confirmationRestartDeviceDialogView;
            bool? confirmationDialogResult;

            // Each branch shows a confirmation first; only an explicit true from ShowDialog goes
            // on, so closing the dialog (false or null) sends nothing.
            switch (_action)
            {
                case ActionRebootDevice:
                    confirmationRestartDeviceDialogView = new ConfirmationRestartDeviceDialogView("Device Group Reboot Now", "Reboot selected group devices?", "Reboot");
                    confirmationDialogResult = confirmationRestartDeviceDialogView.ShowDialog();

                    if (confirmationDialogResult == true)
                    {

                        // Only devices that are both head and online are sent a request; others
                        // are skipped silently and left out of the count.
                        foreach (DeviceViewModel device in groupDevices)
                        { 
                            if (device.IsHead && device.IsOnline )
                            {
                                // Reboot goes through the device view model itself, while shutdown
                                // and firmware update call App.Core with the serial number.
                                result = device.Reboot();
                                // A request counts only when it returns OperationResult.NONE. For
                                // example, with 5 eligible devices of which 1 returns another
                                // result, the message reads "pushed to 4 device(s)".
                                if (result == OperationResult.NONE)
                                    Count++;
                            }
                        }                      

                        // The message is shown whenever the user confirmed, even when the count is
                        // 0, for instance when no device in the group is online.
                        WarningDialogView.ShowWarningDialog(String.Format("Reboot request pushed to {0} device(s).", Count), "vSpace Console");
                    }

                    break;

                case ActionShutdownDevice:

                    confirmationRestartDeviceDialogView = new ConfirmationRestartDeviceDialogView("Device Group Shutdown Now", "Shutdown selected group devices?", "Shutdown");
                    confirmationDialogResult = confirmationRestartDeviceDialogView.ShowDialog();

                    if (confirmationDialogResult == true)
                    {
                        foreach (DeviceViewModel device in groupDevices)
                        {
                            // shutdown command for comun devices is not supported, comun devices are not allowed in a group;

                            if (device.IsHead && device.IsOnline && device.DeviceId >= 500u )
                            {
                                result = App.Core.DeviceShutdown(device.SerialNo);                                    
                                if (result == OperationResult.NONE)
                                    Count++;
                            }
                        }                        

                        WarningDialogView.ShowWarningDialog(String.Format("Shutdown request pushed to {0} device(s).", Count), "vSpace Console");
                    }

                    break;

                // Shares its body with the default label, so an unknown action code sends a
                // request to update to the latest firmware.
                case ActionUpdateFirmware:
                default:

                    confirmationRestartDeviceDialogView = new ConfirmationRestartDeviceDialogView("Device Group Update Firmware Now", "Update selected group devices to the latest available firmware?", "Update");
                    confirmationDialogResult = confirmationRestartDeviceDialogView.ShowDialog();

                    if (confirmationDialogResult == true)
                    {
                        foreach (DeviceViewModel device in groupDevices)
                        {
                            if (device.IsHead && device.IsOnline )
                            {
                                // Asks the core for the latest available firmware; no version is
                                // picked here.
                                result = App.Core.DeviceFirmwareUpdateLatest(device.SerialNo);
                                if (result == OperationResult.NONE)
                                    Count++;
                            }
                        }                        

                        WarningDialogView.ShowWarningDialog(String.Format("Firmware update request pushed to {0} device(s).", Count), "vSpace Console");
                    }

                    break;
            }

        }

        //////////////////////////////////////////////////////////
        // Action schedule
        //////////////////////////////////////////////////////////

        public void OnActionSchedule(object sender, RoutedEventArgs e)
        {
            DeviceGroupScheduleDialogView deviceGroupScheduleDialogView;
            DeviceGroupScheduleFirmwareUpdateDialogView deviceGroupScheduleFirmwareUpdateDialogView;

            // The result of each schedule dialog is ignored here, because nothing in this view
            // model reads or writes the schedule afterwards.
            switch (_action)
            {
                case ActionRebootDevice:
                    // Reboot and shutdown use the same schedule dialog, told apart only by the
                    // bool passed in: true here, false for shutdown.
                    deviceGroupScheduleDialogView = new DeviceGroupScheduleDialogView(true);
                    deviceGroupScheduleDialogView.ShowDialog();
                    break;

                case ActionShutdownDevice:
                    deviceGroupScheduleDialogView = new DeviceGroupScheduleDialogView(false);
                    deviceGroupScheduleDialogView.ShowDialog();
                    break;

                case ActionUpdateFirmware:
                default:
                    // Firmware update has its own schedule dialog class with no arguments.
                    deviceGroupScheduleFirmwareUpdateDialogView = new DeviceGroupScheduleFirmwareUpdateDialogView();
                    deviceGroupScheduleFirmwareUpdateDialogView.ShowDialog();
                    break;
            }
        }

        //////////////////////////////////////////////////////////
        // Action cancel schedule
        //////////////////////////////////////////////////////////

        public void OnCancelSchedule(object sender, RoutedEventArgs e)
        {
            // Starts empty and is filled through the ref argument. Settings are read for
            // App.SelectedDeviceGroup, not worked out from groupDevices.
            string settingsString = "";
            App.Core.DeviceGroupGetSettings((UInt32)App.SelectedDeviceGroup.Id, ref settingsString);

            JavaScriptSerializer javaScriptSerializer = new JavaScriptSerializer();
            ModelDeviceGroupSettings modelDeviceGroupSettings;
            bool needToUpdate = false;

            try
            {
                // A null result or a parse exception both fall back to a new default settings
                // object, so a group with no stored or unreadable settings reads as having no
                // schedule of any kind.
                modelDeviceGroupSettings = javaScriptSerializer.Deserialize<ModelDeviceGroupSettings>(settingsString) ?? new ModelDeviceGroupSettings();
            }
            catch (Exception)
            {
                modelDeviceGroupSettings = new ModelDeviceGroupSettings();
            }

            switch (_action)
            {
                case ActionRebootDevice:

                    // A reboot schedule counts as assigned when any of its five arrays has at
                    // least one entry; for example, minutes = [30] alone is enough to offer
                    // cancelling.
                    if (modelDeviceGroupSettings.rebootSchedule.months.Length == 0 &&
                        modelDeviceGroupSettings.rebootSchedule.days.Length == 0 &&
                        modelDeviceGroupSettings.rebootSchedule.weekDays.Length == 0 &&
                        modelDeviceGroupSettings.rebootSchedule.hours.Length == 0 &&
                        modelDeviceGroupSettings.rebootSchedule.minutes.Length == 0)
                    {
                        WarningDialogView.ShowWarningDialog("Selected device group does not have reboot schedule assigned.", "vSpace Console");
                    }
                    else
                    {
                        // This dialog's ShowDialog result is checked for true only, so "No" or
                        // closing the window leaves needToUpdate false and nothing is written.
                        WarningDialogView warningDialogView = new WarningDialogView("vSpace Console", "Selected device group has reboot schedule assigned.\n\nYou can check existing shedule details clicking \"Schedule reboot...\" button.\n\nCancel this schedule?", "Yes", "No");
                        bool? resultDialog = warningDialogView.ShowDialog();

                        if (resultDialog == true)
                        {
                            // Cancelling replaces the whole schedule object with one whose five
                            // arrays are empty, which is exactly the state the check above reads
                            // as "not assigned".
                            modelDeviceGroupSettings.rebootSchedule = new ModelDeviceGroupSettingsSchedule();
                            modelDeviceGroupSettings.rebootSchedule.months = new int[0];
                            modelDeviceGroupSettings.rebootSchedule.days = new int[0];
                            modelDeviceGroupSettings.rebootSchedule.weekDays = new int[0];
                            modelDeviceGroupSettings.rebootSchedule.hours = new int[0];
                            modelDeviceGroupSettings.rebootSchedule.minutes = new int[0];
                            needToUpdate = true;
                        }
                    }
                    break;

                case ActionShutdownDevice:

                    // Same rule as for reboot, applied to the shutdown schedule's five arrays.
                    if (modelDeviceGroupSettings.shutdownSchedule.months.Length == 0 &&
                        modelDeviceGroupSettings.shutdownSchedule.days.Length == 0 &&
                        modelDeviceGroupSettings.shutdownSchedule.weekDays.Length == 0 &&
                        modelDeviceGroupSettings.shutdownSchedule.hours.Length == 0 &&
                        modelDeviceGroupSettings.shutdownSchedule.minutes.Length == 0)
                    {
                        WarningDialogView.ShowWarningDialog("Selected device group does not have shutdown schedule assigned.", "vSpace Console");
                    }
                    else
                    {
                        WarningDialogView warningDialogView = new WarningDialogView("vSpace Console", "Selected device group has shutdown schedule assigned.\n\nYou can check existing shedule details clicking \"Schedule shutdown...\" button.\n\nCancel this schedule?", "Yes", "No");
                        bool? resultDialog = warningDialogView.ShowDialog();

                        if (resultDialog == true)
                        {
                            // Only the shutdown schedule is replaced; the reboot and update
                            // schedules in the same settings object are written back as they were
                            // read.
                            modelDeviceGroupSettings.shutdownSchedule = new ModelDeviceGroupSettingsSchedule();
                            modelDeviceGroupSettings.shutdownSchedule.months = new int[0];
                            modelDeviceGroupSettings.shutdownSchedule.days = new int[0];
                            modelDeviceGroupSettings.shutdownSchedule.weekDays = new int[0];
                            modelDeviceGroupSettings.shutdownSchedule.hours = new int[0];
                            modelDeviceGroupSettings.shutdownSchedule.minutes = new int[0];
                            needToUpdate = true;
                        }
                    }
                    break;

                case ActionUpdateFirmware:
                default:

                    // A firmware update schedule counts as absent only when year is 0 and url is
                    // empty; a set year with an empty url still counts as assigned.
                    if (modelDeviceGroupSettings.updateSchedule.year == 0 &&
                        modelDeviceGroupSettings.updateSchedule.url.Length == 0)
                    {
                        WarningDialogView.ShowWarningDialog("Selected device group does not have firmware update schedule assigned.", "vSpace Console");
                    }
                    else
                    {
                        WarningDialogView warningDialogView = new WarningDialogView("vSpace Console", "Selected device group has firmware update schedule assigned.\n\nYou can check existing shedule details clicking \"Schedule update...\" button.\n\nCancel this schedule?", "Yes", "No");
                        bool? resultDialog = warningDialogView.ShowDialog();

                        if (resultDialog == true)
                        {
                            // The string fields are set to "" here rather than left as the
                            // constructor gives them, so the url check above finds an empty string
                            // afterwards.
                            modelDeviceGroupSettings.updateSchedule = new ModelDeviceGroupSettingsUpdateSchedule();
                            modelDeviceGroupSettings.updateSchedule.url = "";
                            modelDeviceGroupSettings.updateSchedule.user = "";
                            modelDeviceGroupSettings.updateSchedule.pass = "";
                            modelDeviceGroupSettings.updateSchedule.urlServer = "";
                            modelDeviceGroupSettings.updateSchedule.urlFile = "";
                            needToUpdate = true;
                        }
                    }
                    break;

            }

            // Only a confirmed cancel reaches this point; a declined or "not assigned" path ends
            // with no write.
            if (needToUpdate)
            {
                try
                {
                    settingsString = javaScriptSerializer.Serialize(modelDeviceGroupSettings);
                }
                catch (Exception exception)
                {
                    // If serialization fails, nothing is written, so the stored settings stay as
                    // they were.
                    // The HResult is shown in hex. For example, -2146233079 displays as
                    // 0x80131509.
                    WarningDialogView.ShowWarningDialog("Failed to serialize device group settings.\n\nError code: 0x" + exception.HResult.ToString("X"), "");
                    return;
                }

                // The whole settings object is written back to the same group id it was read from,
                // carrying the cleared schedule and every other field unchanged.
                App.Core.DeviceGroupSetSettings((UInt32)App.SelectedDeviceGroup.Id, settingsString);
            }
        }

        //////////////////////////////////////////////////////////
        // Constructor
        //////////////////////////////////////////////////////////

        public DeviceGroupActionDialogViewModel(IEnumerable GroupDevices, int Action)
        {
            // Only a reference is stored, so the devices are enumerated when a "now" action runs,
            // not when the dialog is built.
            groupDevices = GroupDevices;
            _action = Action;

            // Sets the label texts once; they are plain auto-properties, so later changes to them
            // are not announced to bindings from this class.
            switch (Action)
            {
                case ActionRebootDevice:
                    TitleText = "Device Group Reboot";
                    ActionNowText = "Reboot now...";
                    ActionScheduleText = "Schedule reboot...";
                    break;

                case ActionShutdownDevice:
                    TitleText = "Device Group Shutdown";
                    ActionNowText = "Shutdown now...";
                    ActionScheduleText = "Schedule shutdown...";
                    break;

                case ActionUpdateFirmware:
                // Any code other than 1 or 2 gets the firmware labels, matching the handlers'
                // default branches.
                default:
                    TitleText = "Device Group Firmware Update";
                    ActionNowText = "Update now...";
                    ActionScheduleText = "Schedule update...";
                    break;
            }
        }
    }
}
