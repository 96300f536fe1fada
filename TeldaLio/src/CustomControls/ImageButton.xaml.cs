/*
 * Button that shows ButtonText as its label and shows an image in ButtonImageCtrl, which is
 * declared in the XAML part, chosen by an application resource key.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace TeldaLio.CustomControls
{
    /// <summary>
    /// Logika interakcji dla klasy ImageButton.xaml
    /// </summary>
    public partial class ImageButton : Button
    {
        public static readonly DependencyProperty ButtonTextProperty =
                DependencyProperty.Register("ButtonText", typeof(string), typeof(ImageButton));

        public string ButtonText
        {
            get { return (string)GetValue(ButtonTextProperty); }
            set { SetValue(ButtonTextProperty, value); }
        }

        /// <summary>
        /// Write-only. Assigning a key looks it up in Application.Current.Resources; a resource
        /// that is not a BitmapImage makes the cast throw.
        /// </summary>
        public string ResourceImageKey
        {
            set
            {
                this.ButtonImageCtrl.Source = (BitmapImage)Application.Current.Resources[value];
            }
        }

        public ImageButton()
        {
            InitializeComponent();
        }
    }
}
