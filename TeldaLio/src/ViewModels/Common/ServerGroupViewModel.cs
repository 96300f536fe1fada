/*
 * View model for one server group: it wraps a ServerGroupModel, shows its name and adds servers
 * both to the model and as ServerGroupItemViewModel children.
 */
using TeldaLio.Models;
using static TeldaLio.Utilites.Enums;
using TeldaLio.Utilites.Interfaces;
using System.Linq;

namespace TeldaLio.ViewModels.Common
{
    public class ServerGroupViewModel : BaseGroupItemViewModel
    {
        private ServerGroupModel _serverGroupModel;
        public ServerGroupModel ServerGroupModel => _serverGroupModel;
        public object Value => _serverGroupModel.GroupName;

        public void AddServer(ServerListViewItemViewModel server)
        {

            // Skips a server whose model already Equals one in the group, so duplicates are
            // ignored; an empty group always accepts. Every sub item is cast to
            // ServerGroupItemViewModel.
            if (SubItems.All(x => !(((ServerGroupItemViewModel)x).Value).Equals(server.Value)))
            {
                ServerModel serverModel = (ServerModel)server.Value;
                _serverGroupModel.Servers.Add(serverModel);
                // SubItems is passed as the parent collection so the new item can reorder itself
                // within this group.
                SubItems.Add(new ServerGroupItemViewModel(serverModel, SubItems, _serverGroupModel));
            }
        }

        public ServerGroupViewModel(ServerGroupModel serverGroupModel) : base()
        {
            _serverGroupModel = serverGroupModel;
            Type = GroupsListViewItemType.ServerGroup;
            DisplayValue = _serverGroupModel.GroupName;
        }
    }
}
