/*
 * Checks group item ordering, value equality of connection items and release of a history item's
 * page. Group items share one list and one group model, and moving an item reorders the group's
 * servers.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using TeldaLio.Models;
using TeldaLio.Navigation;
using TeldaLio.Navigation.BreadCrumbs.ViewModels;
using TeldaLio.Utilites.Interfaces;
using TeldaLio.ViewModels.Common;
using TeldaLio.ViewModels.Devices.Profile.Rx300;
using Xunit;
using static TeldaLio.Utilites.Enums;

namespace PriteTec.Tests.TeldaLio
{
    /// <summary>
    /// Servers inside a group, connection items and history items; this logic loads without WPF,
    /// so it runs under Mono.
    /// </summary>
    public class GroupsAndHistoryTests
    {
        /// <summary>
        /// Stub page whose members do nothing, so the history item's release can be checked through
        /// Navigator alone.
        /// </summary>
        private class Page : IHistoryObject
        {
            public Navigator Navigator { get; set; }
            public bool Deactivated { get; set; }
            public object RenderedView { get; set; }
            public object ChildViewModel { get; set; }
            public List<BreadCrumbsMenuItemViewModel> GetBreadCrumbs() { return null; }
            public void Deactivate() { }
            public void Activate() { }
        }

        [Fact]
        public void ServersInGroupMoveWithinBoundsAndTrackFirst()
        {
            var group = new ServerGroupModel("g");
            var list = new ObservableCollection<IGroupsListViewItem>();
            foreach (var name in new[] { "a", "b" })
            {
                group.Servers.Add(new ServerModel(name, ""));
                list.Add(new ServerGroupItemViewModel(group.Servers[group.Servers.Count - 1], list, group));
            }
            var first = (ServerGroupItemViewModel)list[0];
            var last = (ServerGroupItemViewModel)list[1];
            var changed = new List<string>();
            first.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            // Moving the first item up and the last item down are out of bounds and leave a, b
            // unchanged.
            first.MoveUp();
            last.MoveDown();
            Assert.Equal(new[] { "a", "b" }, group.Servers.ConvertAll(x => x.ServerName));

            // Swaps the two servers, so the item for a is no longer first and reports IsFirst
            // changing.
            last.MoveUp();
            Assert.Equal(new[] { "b", "a" }, group.Servers.ConvertAll(x => x.ServerName));
            Assert.False(first.IsFirst);
            Assert.Contains("IsFirst", changed);
        }

        [Fact]
        public void EqualConnectionItemsHashAlike()
        {
            // A separate instance with equal name, type and address must match by hash and
            // equality, so Contains succeeds and Add returns false.
            var set = new HashSet<AutomaticConnectionItem> { new AutomaticConnectionItem("srv", AutomaticConnectionType.Server, "10.0.0.1") };

            Assert.Contains(new AutomaticConnectionItem("srv", AutomaticConnectionType.Server, "10.0.0.1"), set);
            Assert.False(set.Add(new AutomaticConnectionItem("srv", AutomaticConnectionType.Server, "10.0.0.1")));
        }

        [Fact]
        public void HistoryItemReleasesPageWithoutStoredNavigator()
        {
            var page = new Page();
            page.Navigator = new Navigator(null);
            var item = new NavigationHistoryItem(1) { HistoryObject = page };

            // The item is built from an id alone, yet removal both drops its page and clears the
            // page's Navigator.
            item.RemoveObjects();

            Assert.Null(item.HistoryObject);
            Assert.Null(page.Navigator);
        }
    }
}
