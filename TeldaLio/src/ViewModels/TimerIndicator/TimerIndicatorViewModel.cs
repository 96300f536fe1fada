/*
 * Drives a countdown label: StartTimer shows the starting seconds and, through a one-second timer,
 * lowers them by one on each tick, while StopTimer halts the timer and clears the label.
 */
using TeldaLio.ViewModels;
using System;
using System.Timers;

namespace TeldaLio.ViewModels.TimerIndicator
{
    public class TimerIndicatorViewModel : SimpleBaseViewModel
    {
        private Timer _timer;
        /// <summary>
        /// Kept so StartTimer can detach the previous tick handler before adding a new one.
        /// </summary>
        private ElapsedEventHandler _tick;

        public TimerIndicatorViewModel()
        {
            _timer = new Timer();
        }
       
        #region CountdownTimer

        private String _countdownTimer;

        public string CountdownTimer
        {
            get { return _countdownTimer; }
            set
            {
                _countdownTimer = value;
                OnPropertyChanged("CountdownTimer");
            }
        }

        #endregion

        private String SecondToDisplayStr(int seconds)
        {
            // Negative seconds show as 0 and single digits get a leading zero: 5 gives "Remaining
            // time [00:00:05]", 12 gives "Remaining time [00:00:12]".
            var val = seconds > 0 ? seconds : 0;
            var str = val > 9 ? val.ToString() : $"0{val}";
            return $"Remaining time [00:00:{str}]";
        }
        /// <summary>
        /// Each call replaces the previous countdown's Elapsed handler, so only the newest
        /// countdown is shown.
        /// </summary>
        public void StartTimer(int seconds)
        {
            CountdownTimer = SecondToDisplayStr(seconds);
            _timer.Interval = 1000;
            _timer.Elapsed -= _tick;
            _tick = (object s, ElapsedEventArgs e) =>
            {
                // The lambda captures the seconds parameter, so each tick decrements it; the timer
                // keeps ticking past zero, showing 00, until StopTimer. System.Timers.Timer raises
                // Elapsed on a thread-pool thread unless a SynchronizingObject is set.
                CountdownTimer = SecondToDisplayStr(--seconds);
            };
            _timer.Elapsed+= _tick;
            _timer.Start();
        }

        public void StopTimer()
        {
            _timer.Stop();
            CountdownTimer = string.Empty;
        }
    }
}
