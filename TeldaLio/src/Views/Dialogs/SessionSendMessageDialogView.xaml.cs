/*
 * Code-behind for a send-message dialog that passes the recipient text to its view model. It
 * delegates the send and cancel buttons to the view model's OnOkClick and OnCancelClick.
 */
using System.Windows;
using System.Windows.Controls;
using TeldaLio.ViewModels.Dialogs;

namespace TeldaLio.Views.Dialogs
{
    /// <summary>
    /// Interaction logic for SessionSendMessageDialogView.xaml
    /// </summary>
    public partial class SessionSendMessageDialogView : BaseDialog.BaseDialogView
    {
        public SessionSendMessageDialogView(string sendToText)
        {
            InitializeComponent();
            // Both handlers reach the view model through an 'as' cast, so DataContext has to
            // remain a SessionSendMessageDialogViewModel.
            DataContext = new SessionSendMessageDialogViewModel(sendToText);
        }

        private void SendMessageToSession(object sender, RoutedEventArgs e)
        {
            (DataContext as SessionSendMessageDialogViewModel).OnOkClick(sender, e);
        }

        private void DoNotSendMessageToSession(object sender, RoutedEventArgs e)
        {
            (DataContext as SessionSendMessageDialogViewModel).OnCancelClick(sender, e);
        }
    }
}
