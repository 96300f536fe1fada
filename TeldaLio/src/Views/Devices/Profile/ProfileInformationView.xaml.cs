/*
 * Code-behind for a profile information control that only loads its XAML in the constructor.
 */
using System.Windows.Controls;
using System.Windows;


namespace TeldaLio.Views.Devices.Profile
{
    public partial class ProfileInformationView : UserControl
    {
        #region Default contructor

        public ProfileInformationView()
        {
            InitializeComponent();
        }
        #endregion
    }
}
