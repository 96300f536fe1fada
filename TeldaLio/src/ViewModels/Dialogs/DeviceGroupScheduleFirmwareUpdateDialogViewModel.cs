/*
 * Edits the one scheduled firmware update of the selected device group: the constructor loads any
 * stored schedule into the backing fields, the bound setters mark the dialog as changed, and Apply
 * checks the URL and the time before it replaces the stored schedule and saves the group settings.
 */
using System;
using System.Windows;
using TeldaLio.Models;
using TeldaLio.Views.Dialogs;

namespace TeldaLio.ViewModels.Dialogs
{
    /// <summary>
    /// One-off firmware update of App.SelectedDeviceGroup at a given time, from a firmware file
    /// on an FTP server. Apply is enabled by any change.
    /// </summary>
    public class DeviceGroupScheduleFirmwareUpdateDialogViewModel : OkCancelDialogViewModel
    {
        private readonly ModelDeviceGroupSettings _settings;
        private string _url, _ftpUser, _ftpUserPassword;
        private DateTime? _date;
        private int _hour, _minute;
        private bool _isApplyButtonEnabled;

        /// <summary>
        /// Each setter only stores the value and enables Apply; none of them raises a change
        /// notification.
        /// </summary>
        public string Url { get { return _url; } set { _url = value; IsApplyButtonEnabled = true; } }
        public string FtpUser { get { return _ftpUser; } set { _ftpUser = value; IsApplyButtonEnabled = true; } }
        public string FtpUserPassword { get { return _ftpUserPassword; } set { _ftpUserPassword = value; IsApplyButtonEnabled = true; } }
        public DateTime? Date { get { return _date; } set { _date = value; IsApplyButtonEnabled = true; } }
        public int Hour { get { return _hour; } set { _hour = value; IsApplyButtonEnabled = true; } }
        public int Minute { get { return _minute; } set { _minute = value; IsApplyButtonEnabled = true; } }

        public bool IsApplyButtonEnabled
        {
            get { return _isApplyButtonEnabled; }
            set
            {
                _isApplyButtonEnabled = value;
                OnPropertyChanged("IsApplyButtonEnabled");
            }
        }

        public DeviceGroupScheduleFirmwareUpdateDialogViewModel()
        {
            // The fields are filled directly, not through the setters, so loading a stored
            // schedule leaves Apply disabled.
            _settings = ModelDeviceGroupSettings.Load((uint)App.SelectedDeviceGroup.Id);
            var schedule = _settings.updateSchedule ?? new ModelDeviceGroupSettingsUpdateSchedule();
            _url = schedule.url;
            _ftpUser = schedule.user;
            _ftpUserPassword = schedule.pass;
            // A year of 0 marks a schedule without a date, which shows as an empty date.
            _date = schedule.year == 0 ? (DateTime?)null : new DateTime(schedule.year, schedule.month, schedule.day);
            _hour = schedule.hour;
            _minute = schedule.minute;
        }

        public void OnApplySchedule(object sender, RoutedEventArgs e)
        {
            Uri uri;
            if (!Uri.TryCreate(Url, UriKind.Absolute, out uri) || uri.Scheme != Uri.UriSchemeFtp || uri.AbsolutePath.Length < 2)
            {
                WarningDialogView.ShowWarningDialog("Please, enter URL of the firmware file, e.g. ftp://server/folder/file.", "");
                return;
            }
            // Date stays null until a date is picked; hour and minute are checked against 0-23 and
            // 0-59.
            if (Date == null || Hour < 0 || Hour > 23 || Minute < 0 || Minute > 59)
            {
                WarningDialogView.ShowWarningDialog("Please, enter update date and time.", "");
                return;
            }

            _settings.updateSchedule = new ModelDeviceGroupSettingsUpdateSchedule
            {
                year = Date.Value.Year,
                month = Date.Value.Month,
                day = Date.Value.Day,
                hour = Hour,
                minute = Minute,
                url = Url,
                user = FtpUser ?? "",
                pass = FtpUserPassword ?? "",
                urlServer = uri.Host,
                urlFile = uri.AbsolutePath
            };
            _settings.Save((uint)App.SelectedDeviceGroup.Id);

            OnOkClick(sender, e);
        }
    }
}
