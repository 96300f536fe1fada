/*
 * Holds the state of one shared info tooltip: two text lines, a percent with its text, visibility
 * and opacity, each raised through property change notifications. Setting either text line
 * restarts a 150 ms timer and shows the tooltip at opacity 0.9. Each tick adds the elapsed seconds
 * and multiplies the opacity by a falling factor until the tooltip is hidden and its texts
 * cleared. The visibility seen by bindings is collapsed unless OnMouseEnter has reported the mouse
 * over it. Static helpers forward to the single instance.
 */
using System.Windows;
using System.Timers;

namespace TeldaLio.ViewModels.Common
{
    public class InfoToolTipViewModel : SimpleBaseViewModel
    {
        #region private values

        /// <summary>
        /// Created on the first read of Instance and then reused by every static helper.
        /// </summary>
        private static InfoToolTipViewModel _instance;

        private readonly Timer _timer;

        private bool _isMouseOver;

        /// <summary>
        /// Seconds counted since the last LaunchTimer, reset to zero by StopTimer.
        /// </summary>
        private double _displayedInseconds;

        /// <summary>
        /// Opacity restored each time a text line is set.
        /// </summary>
        private double _initialOpacity = 0.9;

        private double _opacity;

        private Visibility _visibility = Visibility.Collapsed;

        private Visibility _progressVisibility = Visibility.Collapsed;

        private string _firstLineText;

        private int _percent;

        private string _percentText;

        private string _secondLineText;

        #endregion

        #region Constuctor

        private InfoToolTipViewModel()
        {
            _timer = new Timer();
            _timer.Elapsed += OnTimerElapsed;

            VisibleSeconds = 2;

            _opacity = _initialOpacity;
        }

        #endregion

        #region Singleton

        public static InfoToolTipViewModel Instance
        {
            get { return _instance ?? (_instance = new InfoToolTipViewModel()); }
          
        }

        #endregion

        #region Public functions

        public void OnMouseEnter()
        {
            _isMouseOver = true;
            OnPropertyChanged("Visibility");
        }

        public void OnMouseLeave()
        {
            _isMouseOver = false;
            OnPropertyChanged("Visibility");
        }

        public double Opacity
        {
            get { return _opacity; }
            set
            {
                _opacity = value;
                OnPropertyChanged("Opacity");
            }
        }

        public int VisibleSeconds { get; set; }

        public Visibility Visibility
        {
            // Bindings see the stored visibility only while the mouse is over; otherwise they get
            // Collapsed, which also makes the opacity check in
            // UpdateOpacityAndVisibilityByInterval skip hiding.
            get { return _isMouseOver ? _visibility : Visibility.Collapsed; }
            set
            {
                _visibility = value;
                OnPropertyChanged("Visibility");
            }
        }

        public Visibility ProgressVisibility
        {
            get { return _progressVisibility; }
            set
            {
                _progressVisibility = value;
                OnPropertyChanged("ProgressVisibility");
            }
        }

        public string FirstLineText
        {
            get { return _firstLineText; }
            set
            {
                _firstLineText = value;
                // Restarts the fade, so each new line gets the full VisibleSeconds and opacity.
                LaunchTimer();
                OnPropertyChanged("FirstLineText");
            }
        }

        public int Percent
        {
            get { return _percent; }
            set
            {
                _percent = value;
                OnPropertyChanged("Percent");
            }
        }

        public string PercentText
        {
            get { return _percentText; }
            set
            {
                _percentText = value;
                OnPropertyChanged("PercentText");
            }
        }

        public string SecondLineText
        {
            get { return _secondLineText; }
            set
            {
                _secondLineText = value;
                LaunchTimer();
                OnPropertyChanged("SecondLineText");
            }
        }

        public static void SetFirstLineText(string text)
        {
            Instance.FirstLineText = text;
        }

        public static void SetPercent(int percent)
        {
            // For 42 the text becomes "42%"; setting Percent does not restart the timer.
            SetPercentText($"{percent}%");   
            Instance.Percent = percent;
        }

        public static void SetSecondLineText(string text)
        {
            Instance.SecondLineText = text;
        }

        public static void Clear()
        {
            Instance.HideToolTip();
        }

        #endregion

        #region Private functions

        private void StopTimer()
        {
            _displayedInseconds = 0;
            _timer.Stop();
        }

        private double CalculateOpacityKoeficient(double partOfIntervalInTheTernarySystem)
        {
            double partOfIntervalRaisedInFourthPower = 
                partOfIntervalInTheTernarySystem * partOfIntervalInTheTernarySystem *
                partOfIntervalInTheTernarySystem * partOfIntervalInTheTernarySystem;

            // Equals 1 - x^4/81 for x = partOfInterval: 1 at x = 0 and 0 at x = 3. With
            // VisibleSeconds 2, after 1.5 s x is 2.25 and the factor is about 0.68.
            return (100 - partOfIntervalRaisedInFourthPower/0.81)/100;
        }
        private void UpdateOpacityAndVisibilityByInterval()
        {
            // Maps elapsed time onto 0..3 across VisibleSeconds; with VisibleSeconds 0 the factor
            // stays 1 and the check below hides on the first tick.
            var partOfInterval =VisibleSeconds > 0 
                ? 3*(_displayedInseconds / VisibleSeconds )
                : 0;
            
            var opacityKoeficient = CalculateOpacityKoeficient(partOfInterval);

            // Multiplies the current opacity, not the initial one, so each tick's factor compounds
            // on the earlier ones.
            Opacity = opacityKoeficient * Opacity;

            if(Opacity < 0.05)
                if(Visibility != Visibility.Collapsed)
                    HideToolTip();
            if (_displayedInseconds >= VisibleSeconds)
                HideToolTip();
        }

        private void HideToolTip()
        {
            StopTimer();

            Visibility = Visibility.Collapsed;
            ProgressVisibility = Visibility.Collapsed;
            
            // Backing fields are written directly because the setters would call LaunchTimer and
            // show the tooltip again.
            _firstLineText = string.Empty;
            _secondLineText = string.Empty;
            _percentText = string.Empty;

            OnPropertyChanged("FirstLineText");
            OnPropertyChanged("SecondLineText");
            OnPropertyChanged("PercentText");
        }

        #region Timer functions

        private void OnTimerElapsed(object sender, ElapsedEventArgs e)
        {
            // Interval is in milliseconds, so each 150 ms tick adds 0.15 s.
            _displayedInseconds += _timer.Interval/1000;

            UpdateOpacityAndVisibilityByInterval();
        }

        private void LaunchTimer()
        {
            // Resetting the counter first makes the fade start over from zero.
            StopTimer();

            Opacity = _initialOpacity;
            Visibility = Visibility.Visible;
            ProgressVisibility = Visibility.Visible;

            _timer.Interval = 150;
            _timer.Start();
        }

        private static void SetPercentText(string text)
        {
            Instance.PercentText = text;
        }

        #endregion

        #endregion
    }
}
