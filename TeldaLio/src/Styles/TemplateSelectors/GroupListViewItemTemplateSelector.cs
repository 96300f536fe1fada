/*
 * Picks the list item template by view model type. It tests ServerTypeViewModel first, then the
 * Rx300 server group item and group types, then ServerGroupViewModel and AudioItemViewModel;
 * anything else, null included, falls back to BaseTemplate.
 */
using System.Windows;
using System.Windows.Controls;
using TeldaLio.ViewModels.Common;
using TeldaLio.ViewModels.Devices.Profile.Rx300;

namespace TeldaLio.Styles.TemplateSelectors
{
    public class GroupListViewItemTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {

            if (item is ServerTypeViewModel)
            {
                return GroupVisibleByManagerTemplate;
            }
            else if (item is Rx300ServerGroupItemViewModel)
            {
                return Rx300ServerGroupItemTemplate;
            }
            else if (item is Rx300ServerGroupViewModel)
            {
                return Rx300ServerGroupTemplate;
            }
            else if (item is ServerGroupViewModel)
            {
                return ServerGroupTemplate;
            }
            else if (item is AudioItemViewModel)
            {
                return AudioTemplate;
            }

            // Unlike the other selectors here, unmatched items get a template rather than null.
            return BaseTemplate;
        }

        public DataTemplate GroupVisibleByManagerTemplate
        {
            get;
            set;
        }

        public DataTemplate ServerGroupTemplate
        {
            get;
            set;
        }

        public DataTemplate Rx300ServerGroupTemplate
        {
            get;
            set;
        }

        public DataTemplate Rx300ServerGroupItemTemplate
        {
            get;
            set;
        }

        public DataTemplate AudioTemplate
        {
            get;
            set;
        }

        public DataTemplate BaseTemplate
        {
            get;
            set;
        }
    }
}
