/*
 * Creates a new ProductInfoDialogView on each call and shows it with ShowDialog.
 */
using TeldaLio.Views.Dialogs;
using System.Windows;

namespace TeldaLio.ViewModels.Common
{
    public class ProductInfoButtonViewModel
    {
        public void ShowInfoDialog()
        {
            var dialog = new ProductInfoDialogView();
            dialog.ShowDialog();
        }
    }
}
