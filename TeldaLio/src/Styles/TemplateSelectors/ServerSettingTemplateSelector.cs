/*
 * Chooses the editor template for a performance profile setting from its Type. Both combo box
 * kinds share ComboBoxTemplate, numeric up-down and check box each have their own template, and
 * other types get null.
 */
using System.Windows;
using System.Windows.Controls;
using TeldaLio.ViewModels.Servers.Settings;
using static TeldaLio.Utilites.Enums;

namespace TeldaLio.Styles.TemplateSelectors
{
    public class ServerSettingTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // The item must be a PerformanceProfileSettingViewModel. The cast throws
            // InvalidCastException for any other type, and a null item makes setting.Type throw
            // NullReferenceException.
            PerformanceProfileSettingViewModel setting = (PerformanceProfileSettingViewModel)item;

            switch (setting.Type)
            {
                case PerformanceProfileSettingType.ComboBox:
                case PerformanceProfileSettingType.ComboBox2:
                    return ComboBoxTemplate;

                case PerformanceProfileSettingType.NumericUpDown:
                    return NumericUpDowmTemplate;

                case PerformanceProfileSettingType.CheckBox:
                    return CheckBoxTemplate;
            }

            return null;
        }

        public DataTemplate ComboBoxTemplate { get; set; }

        public DataTemplate NumericUpDowmTemplate { get; set; }

        public DataTemplate CheckBoxTemplate { get; set; }
    }
}
