/*
 * Registers an attached bool property, SelectAllOnFocus, with a default of false, and a static
 * setter that stores a value for it on any dependency object.
 */
using System.Windows;

namespace TeldaLio.CustomControls.NumericUpDown
{
    public class TextBoxHelper
    {
        public static readonly DependencyProperty SelectAllOnFocusProperty =
          DependencyProperty.RegisterAttached("SelectAllOnFocus", typeof (bool), typeof (TextBoxHelper),
            new FrameworkPropertyMetadata(false));

        /// <summary>
        /// The Set-prefixed static method is what lets XAML assign this attached property on an
        /// element.
        /// </summary>
        public static void SetSelectAllOnFocus(DependencyObject obj, bool value)
        {
            obj.SetValue(SelectAllOnFocusProperty, value);
        }        
    }
}
