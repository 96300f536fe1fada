namespace TeldaLio.ViewModels.Dialogs
{
    /// <summary>
    /// Message dialog: SendToText names the recipients, SendFromText holds the typed message.
    /// </summary>
    public class SessionSendMessageDialogViewModel : OkCancelDialogViewModel
    {
        public string SendToText { get; }

        public string SendFromText { get; set; }

        public SessionSendMessageDialogViewModel(string sendToText)
        {
            SendToText = sendToText;
        }
    }
}
