using TeldaLio.ViewModels.Common;
using TeldaLio.Models;
using System.Collections.ObjectModel;
using TeldaLio.Utilites.Interfaces;
using System.Windows;

namespace TeldaLio.ViewModels.Devices.Profile.Rx300
{
    public class Rx300ServerGroupItemViewModel : ServerGroupItemViewModel
    {
        #region Ctor

        public Rx300ServerGroupItemViewModel(ServerModel server,
                                    ObservableCollection<IGroupsListViewItem> parentCollection,
                                    ServerGroupModel serverGroupModel)
            : base(server, parentCollection, serverGroupModel)
        {
            if (string.IsNullOrEmpty(server.ServerName))
            {
                DisplayValue = "[" + server.IpAdressStr + "]";
            }
            else
            {
                DisplayValue = server.ServerName +  " [" + server.IpAdressStr + "]";
            }
        }
        #endregion
    }
}
