/*
 * Code-behind that syncs two password boxes with a password view model supplied as DataContext
 * from outside. Each key release writes that box's text to Password or RetypePassword. On load, a
 * stored password fills both boxes. Every access first checks the DataContext type, so the view
 * does nothing with a missing or different context.
 */
using TeldaLio.ViewModels.Devices.Profile;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TeldaLio.Views.Devices.Profile
{
    /// <summary>
    /// Interaction with profile password settings view
    /// </summary>
    public partial class ProfilePasswordView
    {
        /// <summary>
        /// Fires when password change.
        /// </summary>
        private void PasswordOnKeyUp(object sender, KeyEventArgs e)
        {
            // Type check skips the write when DataContext is null or another type, because this
            // view never assigns it.
            if (DataContext is ProfilePasswordViewModel)
            {
                ((ProfilePasswordViewModel)DataContext).Password = (sender as PasswordBox)?.Password;
            }
        }

        /// <summary>
        /// Fires when retype password change.
        /// </summary>
        private void RetypePasswordOnKeyUp(object sender, KeyEventArgs e)
        {
            if (DataContext is ProfilePasswordViewModel)
            {
                ((ProfilePasswordViewModel) DataContext).RetypePassword = (sender as PasswordBox)?.Password;
            }
        }
        public ProfilePasswordView()
        {
            InitializeComponent();
            Loaded += (s, e) =>
            {
                // Loaded runs after the outer DataContext has been applied, so an existing
                // Password can be shown here.
                if (DataContext is ProfilePasswordViewModel &&
                    !string.IsNullOrEmpty(((ProfilePasswordViewModel)DataContext).Password))
                {
                    PasswordBoxInput.Password = ((ProfilePasswordViewModel)DataContext).Password;
                    // Retype is filled with the same value so both fields start out matching.
                    RetypePasswordBoxInput.Password = ((ProfilePasswordViewModel)DataContext).Password;
                }
            };
        }
    }

}
