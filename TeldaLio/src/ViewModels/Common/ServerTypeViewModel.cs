/*
 * Header item for a category of servers, naming it from its type and exposing a visibility that
 * depends on how many sub items it has. It listens to its own SubItems so bindings to
 * GroupVisibility refresh whenever servers are added or removed.
 */
using System.Windows;
using static TeldaLio.Utilites.Enums;
using TeldaLio.Utilites.Interfaces;

namespace TeldaLio.ViewModels.Common
{
    public class ServerTypeViewModel : BaseGroupItemViewModel
    {
        public string GroupName { get; set; }

        public Visibility GroupVisibility
        {
            get
            {
                // The manually added group collapses while empty; every other type is always
                // visible.
                if (Type == GroupsListViewItemType.ServerTypeAddedManually)
                {
                    return SubItems.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
                }
                return Visibility.Visible;
            }
        }

        public ServerTypeViewModel(GroupsListViewItemType groupsListViewItemType) : base()
        {
            Type = groupsListViewItemType;

            // Types other than these two leave GroupName null.
            switch (groupsListViewItemType)
            {
                case GroupsListViewItemType.ServerTypeVisibleByManager:
                    GroupName = "Visible by Device";
                    break;
                case GroupsListViewItemType.ServerTypeAddedManually:
                    GroupName = "Added Manually";
                    break;
            }
            // GroupVisibility is computed, so its change is announced here on every collection
            // change.
            SubItems.CollectionChanged += (s, e) =>
            {
                OnPropertyChanged("GroupVisibility");
            };
        }
    }
}
