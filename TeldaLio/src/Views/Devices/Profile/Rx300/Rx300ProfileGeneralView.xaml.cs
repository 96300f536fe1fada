using System.Windows.Controls;
using System.Windows.Input;
using TeldaLio.ViewModels.Devices.Profile.Rx300;

namespace TeldaLio.Views.Devices.Profile.Rx300
{
    /// <summary>
    /// PasswordBox.Password cannot be bound, so both boxes are copied to the view model on key up.
    /// </summary>
    public partial class Rx300ProfileGeneralView : UserControl
    {
        private void PasswordOnKeyUp(object sender, KeyEventArgs e)
        {
            ((Rx300ProfileGeneralViewModel)DataContext).Password = ((PasswordBox)sender).Password;
        }

        private void RetypePasswordOnKeyUp(object sender, KeyEventArgs e)
        {
            ((Rx300ProfileGeneralViewModel)DataContext).RetypePassword = ((PasswordBox)sender).Password;
        }

        public Rx300ProfileGeneralView()
        {
            InitializeComponent();
        }
    }
}
