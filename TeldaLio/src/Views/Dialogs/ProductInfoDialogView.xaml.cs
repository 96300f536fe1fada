/*
 * Code-behind for a product information dialog that only loads its XAML and binds a new
 * ProductInfoDialogViewModel; it has no event handlers.
 */
using System.Windows;
using System.Windows.Controls;
using TeldaLio.ViewModels.Dialogs;

namespace TeldaLio.Views.Dialogs
{
    /// <summary>
    /// Interaction logic for ProductInfoDialogView.xaml
    /// </summary>
    public partial class ProductInfoDialogView : BaseDialog.BaseDialogView
    {
        public ProductInfoDialogView()
        {
            InitializeComponent();
            DataContext = new ProductInfoDialogViewModel();
        }
    }
}
