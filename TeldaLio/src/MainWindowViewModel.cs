/*
 * Lazily creates one shared view model for the main window that shows an empty-window label until
 * a child view model exists. Each child change also clears the info tooltip.
 */
using TeldaLio.Navigation.BreadCrumbs.ViewModels;
using System.Windows;

namespace TeldaLio
{
    public class MainWindowViewModel : HistorySupportViewModel
    {
        private static MainWindowViewModel _instance;
        private Visibility _emptyWindowLabelVisibility;

        /// <summary>
        /// Created on first access; later calls return the same instance.
        /// </summary>
        public static MainWindowViewModel Instance { get { return _instance ?? (_instance = new MainWindowViewModel()); } }

        public Visibility EmptyWindowLabelVisibility
        {
            get { return _emptyWindowLabelVisibility; }
            set
            {
                _emptyWindowLabelVisibility = value;
                OnPropertyChanged("EmptyWindowLabelVisibility");
            }
        }

        public override void OnChildModelChanged()
        {
            // The check stops a repeat notification. Nothing here sets the label back to Visible,
            // so it stays hidden even if the child later becomes null.
            if (_childViewModel != null && _emptyWindowLabelVisibility != Visibility.Collapsed)
            {
                EmptyWindowLabelVisibility = Visibility.Collapsed;
            }
            TeldaLio.ViewModels.Common.InfoToolTipViewModel.Clear();
        }

        private MainWindowViewModel()
        {
            // Writes the field directly, so no change notification is raised during construction.
            _emptyWindowLabelVisibility = Visibility.Visible;
            Navigator.SetAsMainNavigator();
        }
    }
}
