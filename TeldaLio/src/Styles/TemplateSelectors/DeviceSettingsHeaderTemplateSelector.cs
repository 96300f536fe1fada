/*
 * Chooses a device settings header template by view model type. L300SettingsHeaderViewModel and
 * NewL300SettingsHeaderViewModel each map to their own template property, and any other item gets
 * null.
 */
using System.Windows;
using System.Windows.Controls;
using TeldaLio.ViewModels.Devices.Profile;

namespace TeldaLio.Styles.TemplateSelectors
{
    public class DeviceSettingsHeaderTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is L300SettingsHeaderViewModel)
            {
                return L300SettingsHeader;
            }
            else if (item is NewL300SettingsHeaderViewModel)
            {
                return NewL300SettingsHedaer;
            }

            return null;
        }

        public DataTemplate L300SettingsHeader { get; set; }

        public DataTemplate NewL300SettingsHedaer { get; set; }
    }
}
