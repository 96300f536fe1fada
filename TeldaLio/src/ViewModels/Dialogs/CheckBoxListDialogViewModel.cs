using System.Collections.Generic;
using System.Linq;
using System.Windows;
using TeldaLio.Utilites.CustomCollections;
using TeldaLio.ViewModels.Devices;

namespace TeldaLio.ViewModels.Dialogs
{
    /// <summary>
    /// A device with a check box in the add-to-group list.
    /// </summary>
    public class CheckBoxListItemViewModel : SimpleBaseViewModel
    {
        public DeviceViewModel Device { get; }
        public string Text => Device.DeviceName + " (" + Device.IPAddress + ")";
        public bool IsChecked { get; set; }

        public CheckBoxListItemViewModel(DeviceViewModel device)
        {
            Device = device;
        }
    }

    /// <summary>
    /// Lists the given devices (head rows) with check boxes; Apply adds the checked ones to
    /// App.SelectedDeviceGroup.
    /// </summary>
    public class CheckBoxListDialogViewModel : OkCancelDialogViewModel
    {
        public List<CheckBoxListItemViewModel> Items { get; }

        public CheckBoxListDialogViewModel(DeviceHierarchyCollection loadedDevices)
        {
            Items = loadedDevices.Where(x => x.IsHead).Select(x => new CheckBoxListItemViewModel(x)).ToList();
        }

        public void Apply(object sender, RoutedEventArgs e)
        {
            foreach (var item in Items.Where(x => x.IsChecked))
                App.Core.DeviceGroupDeviceAdd((uint)App.SelectedDeviceGroup.Id, item.Device.SerialNo);

            OnOkClick(sender, e);
        }

        public void Cancel(object sender, RoutedEventArgs e)
        {
            OnCancelClick(sender, e);
        }
    }
}
