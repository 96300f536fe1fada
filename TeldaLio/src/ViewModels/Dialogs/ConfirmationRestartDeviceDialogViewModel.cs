namespace TeldaLio.ViewModels.Dialogs
{
    /// <summary>
    /// Yes/No confirmation of a device action; the left button carries the action's name.
    /// </summary>
    public class ConfirmationRestartDeviceDialogViewModel : OkCancelDialogViewModel
    {
        public string Title { get; }
        public string TopText { get; }
        public string LeftButtonText { get; }

        public ConfirmationRestartDeviceDialogViewModel(string title, string topText, string leftButtonText)
        {
            Title = title;
            TopText = topText;
            LeftButtonText = leftButtonText;
        }
    }
}
