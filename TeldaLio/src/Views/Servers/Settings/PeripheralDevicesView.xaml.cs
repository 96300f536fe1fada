/*
 * Code-behind for the peripheral devices settings. Add and delete clicks for mapped drivers are
 * forwarded to the PeripheralDevicesViewModel in DataContext.
 */
namespace TeldaLio.Views.Servers.Settings
{
    using System.IO.Ports;
    using System.Windows;
    using System.Windows.Controls;
    using System.Xml.Serialization;


    using TeldaLio.ViewModels.Servers.Settings;

    /// <summary>
    /// Interaction logic for PeripheralDevicesView.xaml
    /// </summary>
    public partial class PeripheralDevicesView : UserControl
    {
        public PeripheralDevicesView()
        {
            this.InitializeComponent();
        }

        private void AddMappedDriver(object sender, RoutedEventArgs e)
        {
            ((PeripheralDevicesViewModel)this.DataContext).AddMappedDriver();
        }

        /// <summary>
        /// The handler passes no item, so the view model decides which mapped driver is removed.
        /// </summary>
        private void DeleteMappedDriver(object sender, RoutedEventArgs e)
        {
            ((PeripheralDevicesViewModel)this.DataContext).DeleteMappedDriver();
        }
    }
}
