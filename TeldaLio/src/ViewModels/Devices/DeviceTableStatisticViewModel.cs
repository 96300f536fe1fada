/*
 * Holds a selected-device count for binding and raises a change notification on every set, even
 * when the value is unchanged.
 */
using TeldaLio.Utilites;
using System.Windows;

namespace TeldaLio.ViewModels.Devices
{
    public class DeviceTableStatisticViewModel : SimpleBaseViewModel
    {
        private int _selectedDevicesCount;
         
        public int SelectedDevicesCount
        {
            get
            {
                return _selectedDevicesCount;
            }

            set
            {
                _selectedDevicesCount = value;
                OnPropertyChanged("SelectedDevicesCount");
            }
        }
    }
}
