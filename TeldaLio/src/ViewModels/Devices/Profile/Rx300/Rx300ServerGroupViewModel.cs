/*
 * Adds nothing to ServerGroupViewModel. The Rx300 server-groups tab checks for this type to detect
 * a clicked group.
 */
using TeldaLio.ViewModels.Common;
using TeldaLio.Models;

namespace TeldaLio.ViewModels.Devices.Profile.Rx300
{
    public class Rx300ServerGroupViewModel : ServerGroupViewModel
    {
        #region Ctor

        public Rx300ServerGroupViewModel(ServerGroupModel serverGroupModel) : base(serverGroupModel)
        {
        }
        #endregion
    }
}
