/*
 * View model for one server inside a server group; it wraps the ServerModel, the group's
 * ServerGroupModel and the observable collection that holds the item. The constructor subscribes
 * to that collection so IsFirst and IsLast follow the item's position after each change. MoveUp
 * and MoveDown reorder the item in the collection and then rebuild the group model's server list
 * in the new order, and RemoveFromGroup takes the item out and detaches its handler.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using TeldaLio.Models;
using static TeldaLio.Utilites.Enums;
using TeldaLio.Utilites.Interfaces;

namespace TeldaLio.ViewModels.Common
{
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
        private bool _isFirst;
        public bool IsFirst
        {
            get { return _isFirst; }
            set
            {
                _isFirst = value;
                OnPropertyChanged("IsFirst");
            }
        }

        private ObservableCollection<IGroupsListViewItem> _parentCollection;
        /// <summary>
        /// Kept so RemoveFromGroup can detach the same delegate the constructor attached.
        /// </summary>
        private NotifyCollectionChangedEventHandler _onParentCollectionChanged;

        /// <summary>
        /// Moving the first item up or the last item down does nothing. The model list is rebuilt
        /// from the new order, so every parent item must be this type.
        /// </summary>
        private void Move(bool up = true)
        {
            // Example: in [A, B, C], B.MoveUp finds oldPos 1, removes B and reinserts it at 0,
            // giving [B, A, C], and the model list becomes B, A, C. Remove and Insert each raise
            // CollectionChanged, so every item's IsFirst and IsLast are recomputed.
            int oldPos = _parentCollection.IndexOf(this);
            if (up ? oldPos <= 0 : oldPos + 1 >= _parentCollection.Count)
                return;
            _serverGroupModel.Servers.Clear();
            _parentCollection.Remove(this);
            int newPos = up ? oldPos - 1 : oldPos + 1;
            _parentCollection.Insert(newPos, this);
            foreach (ServerGroupItemViewModel server in _parentCollection)
            {
                _serverGroupModel.Servers.Add((ServerModel)server.Value);
            }
            // Raised with this item as sender so listeners learn of the reorder.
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
            // Removes only the view item; the group model's server list is left unchanged. The
            // item stops following the collection it has left.
            _parentCollection.Remove(this);
            // The Remove above still runs this item's handler once, with index -1, before it is
            // detached.
            _parentCollection.CollectionChanged -= _onParentCollectionChanged;
        }    

        public ServerGroupItemViewModel(ServerModel server, ObservableCollection<IGroupsListViewItem> parentCollection, ServerGroupModel serverGroupModel) : base()
        {
            _value = server;
            DisplayValue = server.ServerName;
            _serverGroupModel = serverGroupModel;

            _parentCollection = parentCollection;
            Type = GroupsListViewItemType.ServerGroupItem;

            // With no parent collection no handler is attached and IsFirst and IsLast stay false.
            // The flags are computed only when the collection changes, including the item's own
            // later addition.
            if (parentCollection != null)
                parentCollection.CollectionChanged += _onParentCollectionChanged = (s, e) =>
                {
                    int index = parentCollection.IndexOf(this);
                    IsLast = (index == parentCollection.Count - 1);
                    IsFirst = (index == 0);

                };
        }
    }
}
