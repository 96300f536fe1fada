/*
 * Contract for nested group list entries: each has a type, selection, enabled and subscription
 * flags, an observable collection of sub-items, and a selection-change request with a click event.
 */
using System;
using System.Collections.ObjectModel;
using static TeldaLio.Utilites.Enums;

namespace TeldaLio.Utilites.Interfaces
{
    public interface IGroupsListViewItem
    {
        event EventHandler OnSelectionChangedByClick;

        bool IsSubscribed { get; set; }
        GroupsListViewItemType Type { get; set; }

        bool IsSelected { get; set; }

        bool IsEnabled { get; set; }

        ObservableCollection<IGroupsListViewItem> SubItems { get; set; }

        void RequestSelectionChange();        
    }
}
