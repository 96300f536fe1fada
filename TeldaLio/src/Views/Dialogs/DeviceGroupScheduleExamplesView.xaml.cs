/*
 * Read-only window showing schedule examples; its close button ends the modal dialog.
 */
using System.Windows;

namespace TeldaLio.Views.Dialogs
{
    /// <summary>
    /// Example of shedule for DeviceGroupScheduleDialog.xaml
    /// </summary>
    public partial class DeviceGroupScheduleExamplesView : BaseDialog.BaseDialogView
    {
        public DeviceGroupScheduleExamplesView()
        {
            InitializeComponent();
        }

        #region --Handlers--

        private void CloseSheduleExamples(object sender, RoutedEventArgs args)
        {
            // Walks up the visual tree from the clicked element to its window. Setting
            // DialogResult closes a window shown with ShowDialog.
            Window View = Utils.FindParent<Window>((DependencyObject)sender);
            if (View != null)
            {
                View.DialogResult = true;
            }
        }

        #endregion
    }
}
