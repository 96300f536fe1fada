/*
 * Edits the reboot or shutdown schedule of the selected device group: the constructor loads the
 * group's settings and shows the chosen schedule as comma lists, and Apply parses every field,
 * replaces only that schedule and saves the whole settings record, so the other schedule is
 * written back as it was loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using TeldaLio.Models;
using TeldaLio.Views.Dialogs;

namespace TeldaLio.ViewModels.Dialogs
{
    /// <summary>
    /// Reboot or shutdown schedule of App.SelectedDeviceGroup. Each field is a list of numbers and
    /// ranges ("1,15" or "1-5"); an empty field means any value.
    /// </summary>
    public class DeviceGroupScheduleDialogViewModel : OkCancelDialogViewModel
    {
        private readonly bool _reboot;
        private readonly ModelDeviceGroupSettings _settings;

        public string TitleText => _reboot ? "Device Group Reboot Schedule" : "Device Group Shutdown Schedule";
        public string Months { get; set; }
        public string Days { get; set; }
        public string WeekDays { get; set; }
        public string Hours { get; set; }
        public string Minutes { get; set; }

        public DeviceGroupScheduleDialogViewModel(bool reboot)
        {
            _reboot = reboot;
            _settings = ModelDeviceGroupSettings.Load((uint)App.SelectedDeviceGroup.Id);
            var schedule = Schedule;
            Months = Format(schedule.months);
            Days = Format(schedule.days);
            WeekDays = Format(schedule.weekDays);
            Hours = Format(schedule.hours);
            Minutes = Format(schedule.minutes);
        }

        private ModelDeviceGroupSettingsSchedule Schedule
        {
            // A missing schedule reads as a new empty one, so the fields start blank instead of
            // failing on null.
            get { return (_reboot ? _settings.rebootSchedule : _settings.shutdownSchedule) ?? new ModelDeviceGroupSettingsSchedule(); }
            set
            {
                if (_reboot) _settings.rebootSchedule = value;
                else _settings.shutdownSchedule = value;
            }
        }

        public void OnApplySchedule(object sender, RoutedEventArgs e)
        {
            var schedule = new ModelDeviceGroupSettingsSchedule();
            // The || chain stops at the first bad field, which has already shown its warning;
            // nothing is stored and the dialog stays open.
            if (!TryParse(Months, 1, 12, "months", out schedule.months) ||
                !TryParse(Days, 1, 31, "days", out schedule.days) ||
                !TryParse(WeekDays, 0, 6, "week days", out schedule.weekDays) ||
                !TryParse(Hours, 0, 23, "hours", out schedule.hours) ||
                !TryParse(Minutes, 0, 59, "minutes", out schedule.minutes))
                return;

            Schedule = schedule;
            _settings.Save((uint)App.SelectedDeviceGroup.Id);

            OnOkClick(sender, e);
        }

        private static string Format(int[] values)
        {
            return values == null ? string.Empty : string.Join(",", values);
        }

        private static bool TryParse(string text, int min, int max, string fieldName, out int[] values)
        {
            var result = new SortedSet<int>();
            // This is assigned first so the out value is an empty array on failure; blank text
            // splits into no parts and returns true with an empty array.
            values = new int[0];
            foreach (var part in (text ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(x => x.Trim()))
            {
                var bounds = part.Split('-');
                int from, to;
                // A part with one number has a single bound, so from and to are both that number;
                // "1-2-3" has three bounds and "-5" has an empty first bound, so both are
                // rejected, and so are reversed ranges such as "5-1".
                if (bounds.Length > 2 || !int.TryParse(bounds[0], out from) || !int.TryParse(bounds[bounds.Length - 1], out to)
                    || from < min || to > max || from > to)
                {
                    WarningDialogView.ShowWarningDialog($"Invalid {fieldName}: \"{part}\". Use numbers from {min} to {max}, e.g. {min},{max} or {min}-{max}.", "");
                    return false;
                }
                for (int i = from; i <= to; i++)
                    result.Add(i);
            }
            // The sorted set drops repeats and orders the values, so "5, 1-3, 2" gives 1,2,3,5.
            values = result.ToArray();
            return true;
        }
    }
}
