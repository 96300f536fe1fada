/*
 * Wraps one PerformanceProfileSetting for editing. It keeps the loaded value as a baseline so
 * PerformanceProfilesViewModel can send only the settings whose Value now differs.
 */
namespace TeldaLio.ViewModels.Servers.Settings
{
    using System.Collections.Generic;
    using vSpaceConsoleCore;
    using static TeldaLio.Utilites.Enums;

    /// <summary>
    /// One setting of a performance profile. Type picks the editor (ServerSettingTemplateSelector);
    /// a combo box edits Value as the index into Options, a check box as 0/1.
    /// </summary>
    public class PerformanceProfileSettingViewModel : SimpleBaseViewModel
    {
        private int _value;
        private int _storedValue;

        public uint Id { get; }
        public string Name { get; }
        public PerformanceProfileSettingType Type { get; }
        public List<string> Options { get; }
        public int Minimum { get; }
        public int Maximum { get; }

        public int Value
        {
            get { return _value; }
            set
            {
                _value = value;
                OnPropertyChanged("Value");
                // IsChecked is derived from Value, so both are announced; any nonzero value shows
                // as checked.
                OnPropertyChanged("IsChecked");
            }
        }

        public bool IsChecked
        {
            get { return Value != 0; }
            // Checking writes 1 and unchecking writes 0, so a loaded value such as 3 becomes 1
            // after one uncheck and recheck.
            set { Value = value ? 1 : 0; }
        }

        /// <summary>
        /// Becomes false again if the user restores the loaded value by hand.
        /// </summary>
        public bool IsChanged => _value != _storedValue;

        public PerformanceProfileSettingViewModel(PerformanceProfileSetting setting)
        {
            Id = setting.id_;
            Name = setting.name_;
            Type = (PerformanceProfileSettingType)setting.type_;
            Options = setting.options_;
            Minimum = setting.min_;
            Maximum = setting.max_;
            // Value and baseline start equal, so a newly loaded setting is unchanged.
            _value = _storedValue = setting.value_;
        }

        public void MarkApplied()
        {
            // Called only after the server accepted this setting, so a failed apply keeps it
            // marked as changed.
            _storedValue = _value;
        }
    }
}
