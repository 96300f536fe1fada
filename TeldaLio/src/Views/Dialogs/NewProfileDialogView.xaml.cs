/*
 * Code-behind for a new-profile dialog that closes with false on cancel, and with true only when
 * the view model reports a successful save.
 */
using System.Windows;
using System.Windows.Controls;
using TeldaLio.ViewModels.Dialogs;

namespace TeldaLio.Views.Dialogs
{
    /// <summary>
    /// Interaction logic for NewProfileDialogView.xaml
    /// </summary>
    public partial class NewProfileDialogView : BaseDialog.BaseDialogView
    {
        public NewProfileDialogView()
        {
            InitializeComponent();
            DataContext = new NewProfileDialogViewModel();
        }

        private void CancelButtonClick(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void AddButtonClick(object sender, RoutedEventArgs e)
        {
            var viewModel = (NewProfileDialogViewModel) DataContext;
            // When SaveModel returns false, DialogResult is left unset, so the modal dialog stays
            // open.
            if (viewModel.SaveModel())
            {
                this.DialogResult = true;
            }
        }
    }
}
