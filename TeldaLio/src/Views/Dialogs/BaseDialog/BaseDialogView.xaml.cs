/*
 * Base window for dialogs. The constructor makes the application's main window the owner and
 * centres the dialog on it. OnInitialized merges a style dictionary from the application package
 * into the window's resources.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace TeldaLio.Views.Dialogs.BaseDialog
{
    public class BaseDialogView : Window
    {
        protected override void OnInitialized(EventArgs e)
        {
            var applicationStyles = new ResourceDictionary
            {
                Source = new Uri("pack://application:,,,/vSpaceConsole;component/Views/Dialogs/BaseDialog/BaseDialogStyle.xaml", UriKind.Absolute)
            };
            Resources.MergedDictionaries.Add(applicationStyles);
            // The key is looked up after the merge because it lives in the merged dictionary. A
            // missing key yields null, which leaves the default window style.
            Style = Resources["BaseDialogStyle"] as Style;
            base.OnInitialized(e);
        }

        /// <summary>
        /// This has the RoutedEventHandler signature, so XAML buttons in derived dialogs can close
        /// the window directly.
        /// </summary>
        protected void Close(object sender, RoutedEventArgs e)
        {
            Close();
        }

        public BaseDialogView()
        {
            Owner = System.Windows.Application.Current.MainWindow;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }

    }
}
