/*
 * Routed event arguments that carry one settable double, Interval, alongside the routed event
 * passed to the base class.
 */
using System.Windows;

namespace TeldaLio.CustomControls.NumericUpDown
{
    public class NumericUpDownChangedRoutedEventArgs : RoutedEventArgs
    {
        public double Interval { get; set; }

        public NumericUpDownChangedRoutedEventArgs(RoutedEvent routedEvent, double interval)
            : base(routedEvent)
        {
            Interval = interval;
        }
    }
}
