/*
 * For any IViewSupport item, builds a DataTemplate at run time from XAML text that places an
 * instance of the item's ViewType, with DataContext bound to the item; other items get null.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using TeldaLio.Utilites.Interfaces;

namespace TeldaLio.Styles.TemplateSelectors
{
    public class GenericTemplateSelector : DataTemplateSelector
    {
        private static Dictionary<string, DataTemplate> TemplatesDictionsary { get; set; }

        static GenericTemplateSelector()
        {
            TemplatesDictionsary = new Dictionary<string, DataTemplate>();
        }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item != null && item is IViewSupport)
            {

                Type type = ((IViewSupport)item).ViewType;

                // For a view type named OrderView, the key is "orderview_OrderView" and the markup
                // becomes <DataTemplate x:Key="orderview_OrderView"><orderview:OrderView
                // DataContext="{Binding}"/></DataTemplate>.
                string keyname = type.Name.ToLower() + "_" + type.Name;
                string template = "<DataTemplate x:Key=\"{0}\"><{1}:{2} DataContext=\"{{Binding}}\"/></DataTemplate>";

                string xamlstring = string.Format(template, keyname, type.Name.ToLower(), type.Name);

                ParserContext context = new ParserContext();
                context.XamlTypeMapper = new XamlTypeMapper(new string[0]);
                // The lowercased type name serves as an XML prefix mapped to the type's CLR
                // namespace and assembly, so the parser can resolve the view element.
                context.XamlTypeMapper.AddMappingProcessingInstruction(type.Name.ToLower(), type.Namespace, type.Assembly.FullName);

                context.XmlnsDictionary.Add("", "http://schemas.microsoft.com/winfx/2006/xaml/presentation");
                context.XmlnsDictionary.Add("x", "http://schemas.microsoft.com/winfx/2006/xaml");
                context.XmlnsDictionary.Add(type.Name.ToLower(), type.Name.ToLower());

                // A fresh template is parsed on every call.
                return (DataTemplate)XamlReader.Parse(xamlstring, context);
            }

            return null;
        }
    }
}
