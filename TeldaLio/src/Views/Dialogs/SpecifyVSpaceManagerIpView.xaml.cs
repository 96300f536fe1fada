/*
 * Code-behind for a dialog that takes a manager address and the start window's view model, and
 * exposes its own view model through a public property. Once loaded, it strips the window's system
 * menu, which also removes the caption close button. Connect clicks and key releases go to the
 * view model.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using TeldaLio.ViewModels;
using TeldaLio.ViewModels.Dialogs;
using TeldaLio.Views.Dialogs;
using System.Runtime.InteropServices;

namespace TeldaLio.Views.Dialogs
{
    /// <summary>
    /// Interaction logic for SpecifyVSpaceManagerIpView.xaml
    /// </summary>
    public partial class SpecifyVSpaceManagerIpView : BaseDialog.BaseDialogView
    {
        [DllImport("user32.dll", SetLastError = true)]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);
        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        /// <summary>
        /// GWL_STYLE selects the window style value for GetWindowLong/SetWindowLong. WS_SYSMENU is
        /// the Win32 style bit for the window menu and caption buttons.
        /// </summary>
        private const int GWL_STYLE = -16;
        private const int WS_SYSMENU = 0x80000;

        public SpecifyVSpaceManagerIpViewModel SpecifyVSpaceManagerIpViewModel { get; set; }

        public SpecifyVSpaceManagerIpView(string ManagerAddress, StartWindowViewModel StartWindow)
        {
            InitializeComponent();
            SpecifyVSpaceManagerIpViewModel
                = new SpecifyVSpaceManagerIpViewModel(ManagerAddress, StartWindow);
            DataContext = SpecifyVSpaceManagerIpViewModel;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            var hwnd = new WindowInteropHelper(this).Handle;
            // This runs on Loaded because it needs the window handle, which exists by then. The
            // current style is read, only the WS_SYSMENU bit is cleared with & ~, and every other
            // style bit is kept.
            SetWindowLong(hwnd, GWL_STYLE, GetWindowLong(hwnd, GWL_STYLE) & ~WS_SYSMENU);
        }

        private void ConnectvSpaceManager(object sender, RoutedEventArgs e)
        {
            SpecifyVSpaceManagerIpViewModel.OnConnectClick(sender, e);
        }

        private void OnKeyUp(object sender, KeyEventArgs e)
        {
            SpecifyVSpaceManagerIpViewModel.OnKeyUp(sender, e);
        }
    }
}
