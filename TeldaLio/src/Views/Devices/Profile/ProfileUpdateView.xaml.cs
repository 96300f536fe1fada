/*
 * Code-behind for a profile update view with the same password pairing as the password view, but
 * bound to ProfileUpdateViewModel. Key releases push the password and its retype into the view
 * model. When the view loads, a non-empty stored password is copied into both boxes. Type checks
 * leave the view idle when DataContext is absent or of another type.
 */
using System.Windows;
using System.Windows.Controls;
using TeldaLio.ViewModels.Devices.Profile;
using System.Windows.Input;

namespace TeldaLio.Views.Devices.Profile
{
    /// <summary>
    /// Interaction with profile update settings view
    /// </summary>
    public partial class ProfileUpdateView
    {
        /// <summary>
        /// Fires when password change.
        /// </summary>
        private void PasswordOnKeyUp(object sender, KeyEventArgs e)
        {
            // Guard against a null or differently typed DataContext, which this view does not set.
            if (DataContext is ProfileUpdateViewModel)
            {
                ((ProfileUpdateViewModel)DataContext).Password = (sender as PasswordBox)?.Password;
            }
        }

        /// <summary>
        /// Fires when retype password change.
        /// </summary>
        private void RetypePasswordOnKeyUp(object sender, KeyEventArgs e)
        {
            if (DataContext is ProfileUpdateViewModel)
            {
                ((ProfileUpdateViewModel) DataContext).RetypePassword = (sender as PasswordBox)?.Password;
            }
        }

        public ProfileUpdateView()
        {
            InitializeComponent();
            Loaded += (s, e) =>
            {
                // Both conditions must hold: the right view model and a non-empty Password.
                if (DataContext is ProfileUpdateViewModel &&
                    !string.IsNullOrEmpty(((ProfileUpdateViewModel)DataContext).Password))
                {
                    PasswordBoxInput.Password = ((ProfileUpdateViewModel)DataContext).Password;
                    // Copying Password, not RetypePassword, keeps the two boxes equal at start.
                    RetypePasswordBoxInput.Password = ((ProfileUpdateViewModel)DataContext).Password;
                }
            };
        }
    }
}
