/*
 * Returns DefaultDataTemplate for every item and container, so network settings always render with
 * that one template, whatever the item's type.
 */
using System.Windows;
using System.Windows.Controls;

namespace TeldaLio.Styles.TemplateSelectors
{
    public class Rx300NetworSettingsTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            return DefaultDataTemplate;
        }

        public DataTemplate DefaultDataTemplate { get; set; }

        public DataTemplate EthernetSettingsDataTemplate { get; set; }

        public DataTemplate WiFiSettingsDataTemplate { get; set; }

        public DataTemplate DnsSettingsDataTemplate { get; set; }
    }
}
