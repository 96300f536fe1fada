using System.Collections.Generic;

namespace TeldaLio.ViewModels.Dialogs
{
    /// <summary>
    /// Lines of a finished operation's report, one per device.
    /// </summary>
    public class ReportDialogViewModel : SimpleBaseViewModel
    {
        public List<string> ReportMessages { get; }

        public ReportDialogViewModel(List<string> reportMessages)
        {
            ReportMessages = reportMessages;
        }
    }
}
