using System;
using System.Collections.ObjectModel;
using TeldaLio.Models;
using static TeldaLio.Utilites.Enums;
using TeldaLio.Utilites.Interfaces;

namespace TeldaLio.ViewModels.Common
{
    /// <summary>
    /// Server entry inside a group. Its position in the parent collection sets the server order in
    /// the group model.
    /// </summary>
    public class ServerGroupItemViewModel : BaseGroupItemViewModel
    {
        private object _value;
        private ServerGroupModel _serverGroupModel;
        public ServerGroupModel ServerGroupModel => _serverGroupModel;
        public object Value => _value;

        private bool _isLast;
        public bool IsLast
        {
            get { return _isLast; }
            set
            {
                _isLast = value;
                OnPropertyChanged("IsLast");
            }
        }
        public bool IsFirst { get; set; }

        private ObservableCollection<IGroupsListViewItem> _parentCollection;

        /// <summary>
        /// No bounds check: moving the first item up or the last item down gives an out-of-range
        /// index. The model list is rebuilt from the new order, so every parent item must be this
        /// type.
        /// </summary>
        private void Move(bool up = true)
        {
            _serverGroupModel.Servers.Clear();
            int oldPos = _parentCollection.IndexOf(this);
            _parentCollection.Remove(this);
            int newPos = up ? oldPos - 1 : oldPos + 1;
            _parentCollection.Insert(newPos, this);
            foreach (ServerGroupItemViewModel server in _parentCollection)
            {
                _serverGroupModel.Servers.Add((ServerModel)server.Value);
            }
            InvokeOnSelectionChangedByClick(this);
        }

        public void MoveUp()
        {
            Move();
        }

        public void MoveDown()
        {
            Move(false);
        }

        public void RemoveFromGroup()
        {
            // Removes only the view item; the group model's server list is left unchanged.
            _parentCollection.Remove(this);
        }    

        public ServerGroupItemViewModel(ServerModel server, ObservableCollection<IGroupsListViewItem> parentCollection, ServerGroupModel serverGroupModel) : base()
        {
            _value = server;
            DisplayValue = server.ServerName;
            _serverGroupModel = serverGroupModel;

            _parentCollection = parentCollection;
            Type = GroupsListViewItemType.ServerGroupItem;

            // The first and last flags are recomputed only when the collection changes, not at
            // construction.
            if (parentCollection != null)
                parentCollection.CollectionChanged += (s, e) =>
                {
                    int index = parentCollection.IndexOf(this);
                    IsLast = (index == parentCollection.Count - 1);
                    IsFirst = (index == 0);

                };
        }
    }
}
