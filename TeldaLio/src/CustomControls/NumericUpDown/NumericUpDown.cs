/*
 * Builds a WPF integer spinner in code: a text box bound two-way to Value, and two repeat buttons
 * that step Value by one. The buttons are docked left or right of the box. Value is coerced into
 * Minimum..Maximum each time it is set.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace TeldaLio.CustomControls.NumericUpDown
{
    /// <summary>
    /// Integer box with up and down buttons; Value stays within Minimum..Maximum.
    /// </summary>
    public class NumericUpDown : UserControl
    {
        /// <summary>
        /// The coerce callback clamps each new value: 15 with Maximum 10 becomes 10. If Minimum
        /// exceeds Maximum, Math.Max makes Minimum win. Changing Minimum or Maximum on its own does
        /// not re-clamp the current Value.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(int), typeof(NumericUpDown),
                new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, null,
                    (d, v) => Math.Max(((NumericUpDown)d).Minimum, Math.Min(((NumericUpDown)d).Maximum, (int)v))));

        /// <summary>
        /// The defaults span the whole int range, so nothing is clamped until a bound is set.
        /// </summary>
        public static readonly DependencyProperty MinimumProperty =
            DependencyProperty.Register("Minimum", typeof(int), typeof(NumericUpDown), new PropertyMetadata(int.MinValue));

        public static readonly DependencyProperty MaximumProperty =
            DependencyProperty.Register("Maximum", typeof(int), typeof(NumericUpDown), new PropertyMetadata(int.MaxValue));

        public int Value
        {
            get { return (int)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public int Minimum
        {
            get { return (int)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        public int Maximum
        {
            get { return (int)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        public ButtonsAlignment ButtonsAlignment { get; set; } = ButtonsAlignment.Right;

        public NumericUpDown()
        {
            TextBox textBox = new TextBox { MinWidth = 50 };
            // Text that does not convert to an int leaves Value unchanged, because the binding
            // cannot update its source.
            textBox.SetBinding(TextBox.TextProperty, new Binding("Value") { Source = this, Mode = BindingMode.TwoWay });
            RepeatButton up = new RepeatButton { Content = "\u25B2", FontSize = 6 };
            RepeatButton down = new RepeatButton { Content = "\u25BC", FontSize = 6 };
            // The guards stop stepping at the bounds, so with the default range Value++ never
            // wraps at int.MaxValue.
            up.Click += (s, e) => { if (Value < Maximum) Value++; };
            down.Click += (s, e) => { if (Value > Minimum) Value--; };

            StackPanel buttons = new StackPanel();
            buttons.Children.Add(up);
            buttons.Children.Add(down);
            DockPanel panel = new DockPanel();
            // The DockPanel's last child fills the remaining space, so the text box, added last,
            // takes the width the buttons leave.
            panel.Children.Add(buttons);
            panel.Children.Add(textBox);
            // Dock is applied on Loaded, so a ButtonsAlignment set in XAML or after construction
            // is used; a change after loading is not applied.
            Loaded += (s, e) => DockPanel.SetDock(buttons, ButtonsAlignment == ButtonsAlignment.Left ? Dock.Left : Dock.Right);
            Content = panel;
        }
    }
}
