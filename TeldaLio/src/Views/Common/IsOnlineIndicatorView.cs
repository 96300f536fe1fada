/*
 * Shows a 12 by 12 circle filled from a bool dependency property. The property's change callback
 * and the constructor both repaint it, so the initial state and every later change, including one
 * made through a binding, are shown.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace TeldaLio.Views.Common
{
    /// <summary>
    /// Round indicator: green while IndicatorValue is true, red otherwise.
    /// </summary>
    public class IsOnlineIndicatorView : UserControl
    {
        public static readonly DependencyProperty IndicatorValueProperty =
            DependencyProperty.Register("IndicatorValue", typeof(bool), typeof(IsOnlineIndicatorView),
                new PropertyMetadata(false, (d, e) => ((IsOnlineIndicatorView)d).UpdateIndicator()));

        public bool IndicatorValue
        {
            get { return (bool)GetValue(IndicatorValueProperty); }
            set { SetValue(IndicatorValueProperty, value); }
        }

        private readonly Ellipse _ellipse = new Ellipse { Width = 12, Height = 12 };

        public IsOnlineIndicatorView()
        {
            Content = _ellipse;
            // This call is needed because the change callback does not run for the default false.
            // Without it the circle would have no fill until the value first changes.
            UpdateIndicator();
        }

        private void UpdateIndicator()
        {
            _ellipse.Fill = IndicatorValue ? Brushes.LimeGreen : Brushes.Red;
        }
    }
}
