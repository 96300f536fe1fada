/*
 * Code-behind for the main window. It binds the window to the shared main view model and opens the
 * start page once loading completes. It also forwards product-info clicks to the button's own view
 * model and saves user settings on close.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Threading;
using TeldaLio.Navigation;

namespace TeldaLio
{
    public partial class MainWindow
    {
        private static Dispatcher _currentDispatcher;

        /// <summary>
        /// Runs after layout, so the navigator from the DataContext set in the constructor is
        /// available.
        /// </summary>
        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            ((MainWindowViewModel)DataContext).Navigator.NavigateTo(NavigationFactory.PageType.StartPage);
        }

        private void ProductInfoClick(object sender, RoutedEventArgs e)
        {
            ((ViewModels.Common.ProductInfoButtonViewModel)((FrameworkElement)sender).DataContext).ShowInfoDialog();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Saves on closing so settings changed during the session are kept for the next run.
            Properties.Settings.Default.Save();
        }

        public MainWindow()
        {
            InitializeComponent();

            _currentDispatcher = Dispatcher.CurrentDispatcher;
            // Implicit styles keyed by Window do not reach derived window types, so the style is
            // applied explicitly.
            Style = (Style)FindResource(typeof(Window));

            DataContext = MainWindowViewModel.Instance;
        }
    }
}
