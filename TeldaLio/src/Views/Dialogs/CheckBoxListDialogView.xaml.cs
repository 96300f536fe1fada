/*
 * Code-behind for a dialog that builds its view model from the loaded device collection. Its two
 * button handlers forward to that view model's Apply and Cancel, so the view model decides the
 * outcome.
 */
using System.Windows;
using System.Windows.Controls;
using TeldaLio.Utilites.CustomCollections;
using TeldaLio.ViewModels.Dialogs;
using TeldaLio.Models;

namespace TeldaLio.Views.Dialogs
{
    /// <summary>
    /// Interaction logic for CheckBoxListDialogView.xaml
    /// </summary>
    public partial class CheckBoxListDialogView : BaseDialog.BaseDialogView
    {
        public CheckBoxListDialogView(DeviceHierarchyCollection loadedDevices)
        {
            InitializeComponent();
            // Both handlers read the view model back through an 'as' cast, so DataContext has to
            // remain a CheckBoxListDialogViewModel.
            DataContext = new CheckBoxListDialogViewModel(loadedDevices);
        }


        private void AddDeviceToGroup(object sender, RoutedEventArgs e)
        {
            (DataContext as CheckBoxListDialogViewModel).Apply(sender, e);
        }

        private void DoNotAddDeviceToGroup(object sender, RoutedEventArgs e)
        {
            (DataContext as CheckBoxListDialogViewModel).Cancel(sender, e);
        }
    }
}
