/*
 * Code-behind that bridges a password box and a file picker to a view model it creates itself.
 * Once the view loads, a stored password is copied into the box, and each key release in the box
 * copies the box's text back. Browsing splits the chosen file path into a program name and a
 * folder on the view model.
 */
using System.Windows;
using Microsoft.Win32;
using TeldaLio.ViewModels.Devices.Profile;
using System.IO;
using System.Windows.Controls;
using System.Windows.Input;
using TeldaLio.ViewModels;

namespace TeldaLio.Views.Devices.Profile
{
    /// <summary>
    /// Interaction with profile login station settings view
    /// </summary>
    public partial class ProfileLoginStationSettings
    {
        public ProfileLoginStationSettings()
        {
            InitializeComponent();
            // Creating the view model here is what lets the handlers cast DataContext to this type
            // without checking it first.
            DataContext = new ProfileLoginStationSettingsViewModel();
            Loaded += (s, e) =>
            {
                // A null or empty stored password leaves the box blank.
                if (!string.IsNullOrEmpty(((ProfileLoginStationSettingsViewModel)DataContext).Password))
                {
                    PasswordBoxInput.Password = ((ProfileLoginStationSettingsViewModel) DataContext).Password;
                }
            };
        }
        /// <summary>
        /// Fires when password change.
        /// </summary>
        private void PaswordInputKeyUp(object sender, KeyEventArgs e)
        {
            ((ProfileLoginStationSettingsViewModel)DataContext).Password = (sender as PasswordBox)?.Password;
        }
        /// <summary>
        /// Browse button clicked.
        /// </summary>
        private void KioskModeFileDialog(object sender, RoutedEventArgs e)
        {
            var dlg = new OpenFileDialog();
            // ShowDialog returns a nullable bool, and only true means a file was chosen.
            // Cancelling keeps Program and Folder as they were; choosing C:\Apps\kiosk.exe gives
            // Program kiosk.exe and Folder C:\Apps.
            if (dlg.ShowDialog() == true)
            {
                ((ProfileLoginStationSettingsViewModel) DataContext).Program = Path.GetFileName(dlg.FileName);
                ((ProfileLoginStationSettingsViewModel) DataContext).Folder = Path.GetDirectoryName(dlg.FileName);
            }
        }
    }
}
