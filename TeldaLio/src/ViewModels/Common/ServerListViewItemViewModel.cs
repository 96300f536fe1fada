/*
 * Wraps a ServerModel as a list item whose type comes from the caller and whose display text is
 * the server name.
 */
using TeldaLio.Models;
using static TeldaLio.Utilites.Enums;
using TeldaLio.Utilites.Interfaces;

namespace TeldaLio.ViewModels.Common
{
    public class ServerListViewItemViewModel : BaseGroupItemViewModel
    {

        private ServerModel _serverModel;
        /// <summary>
        /// ServerGroupViewModel.AddServer compares this value and casts it back to ServerModel.
        /// </summary>
        public object Value => _serverModel;

        public ServerListViewItemViewModel(ServerModel serverModel, GroupsListViewItemType groupsListViewItemType) : base()
        {
            Type = groupsListViewItemType;
            _serverModel = serverModel;
            DisplayValue = _serverModel.ServerName;
        }
    }
}
