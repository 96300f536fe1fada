namespace TeldaLio.ViewModels.Dialogs
{
    /// <summary>
    /// Texts of the disconnect dialog: the manager the console is connected to.
    /// </summary>
    public class VspaceManagerDisconnectDialogViewModel : SimpleBaseViewModel
    {
        public string ManagerName => App.Core.ManagerName();

        public string ManagerAddress => App.Core.ManagerAddress();
    }
}
