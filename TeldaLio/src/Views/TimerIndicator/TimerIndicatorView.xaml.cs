/*
 * Shows a running HH:MM:SS timer with an optional description, counting up or down by
 * SecondsInterval seconds per tick. A System.Timers.Timer ticks on a pool thread, and each tick is
 * marshalled to the UI dispatcher to update SecondsValue and the text block. Visibility changes
 * start and stop the timer. The displayed text is written directly on load and on each tick,
 * because TimerDisplayString raises no change notification.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Timers;

namespace TeldaLio.Views.TimerIndicator
{
    /// <summary>
    /// Interaction logic for TimerIndicatorView.xaml
    /// </summary>
    public partial class TimerIndicatorView : UserControl
	  {
    /// <summary>
    /// One timer per control, reused across stops and restarts, so SecondsValue carries on from
    /// where it stopped.
    /// </summary>
    Timer _timer = new Timer();
    public TimerIndicatorView()
    {
        this.InitializeComponent();
    }

    public static readonly DependencyProperty SecondsIntervalProperty =
    Utils.RegisterDependencyProperty("SecondsInterval", typeof(TimerIndicatorView), 0);
    public int SecondsInterval
    {
      get { return (int)this.GetValue(SecondsIntervalProperty); }
      set { this.SetValue(SecondsIntervalProperty, value); }
    }

    

    public static readonly DependencyProperty SecondsValueProperty =
    Utils.RegisterDependencyProperty("SecondsValue", typeof(TimerIndicatorView), 0);
    public int SecondsValue
    {
      get {
            return (int)this.GetValue(SecondsValueProperty);
             }
      set { this.SetValue(SecondsValueProperty, value); }
    }

    public static readonly DependencyProperty TimerDirectionProperty =
    Utils.RegisterDependencyProperty("TimerDirection", typeof(TimerIndicatorView), TimerDirection.CountUp);
    public TimerDirection TimerDirection
    {
      get { return (TimerDirection)this.GetValue(TimerDirectionProperty); }
      set { this.SetValue(TimerDirectionProperty, value); }
    }

    public static readonly DependencyProperty TimerDescriptionProperty =
    Utils.RegisterDependencyProperty<string>("TimerDescription",typeof(TimerIndicatorView), null);
    public string TimerDescription
    {
        get { return (string)this.GetValue(TimerDescriptionProperty); }
        set { this.SetValue(TimerDescriptionProperty, value); }
    }

    /// <summary>
    /// For example, 3725 seconds gives "01:02:05". Hours are not wrapped at 24, so 90000 gives
    /// "25:00:00". A non-empty description is prefixed and followed by a space.
    /// </summary>
    public string TimerDisplayString
    {
        get
        {   

            int sec = SecondsValue % 60;
            int mins = (SecondsValue / 60) % 60;
            int hours = SecondsValue / (60 * 60);

            string result = "";
            if (!String.IsNullOrEmpty(TimerDescription))
                result = TimerDescription+" ";
            result += hours.ToString().PadLeft(2, '0') + ":" + mins.ToString().PadLeft(2, '0') + ":" + sec.ToString().PadLeft(2, '0');
            return result;
                
        }
    }

    private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      // For IsVisibleChanged, NewValue holds the new bool visibility.
      if ((bool)e.NewValue)
          StartTimer();
      else
        _timer.Stop();
    }

    public void StartTimer()
    {
      // SecondsInterval must be positive before this runs: its default is 0, and Timer.Interval
      // rejects values of zero or less.
      _timer.Interval = SecondsInterval * 1000;
      // Removing the handler before adding it keeps exactly one subscription however often
      // StartTimer is called.
      _timer.Elapsed -= OnTimerElapsed;
      _timer.Elapsed += OnTimerElapsed;
      _timer.Start();
    }

    private void OnTimerElapsed(object s, ElapsedEventArgs e)
    {
         // Invoke blocks the pool thread until the UI update finishes, because dependency
         // properties may only be touched on the UI thread.
         Application.Current.Dispatcher.Invoke(() =>
        {
            if(TimerDirection == TimerDirection.CountUp)
                SecondsValue += SecondsInterval;
            else{
                // The count stops at zero even if the start value is not a multiple of the
                // interval.
                SecondsValue = Math.Max(SecondsValue - SecondsInterval, 0);
                // Stopping at zero ends the countdown; a later StartTimer call ticks again but
                // keeps the value at 0.
                if (SecondsValue == 0)
                    _timer.Stop();
            }
            TimerTextCtrl.Text = TimerDisplayString;
        });
    }

    private void Grid_Loaded(object sender, RoutedEventArgs e)
    {
        // Writes the starting value so it shows before the first tick, which comes only after a
        // full interval.
        TimerTextCtrl.Text = TimerDisplayString;
    }
	}
}
