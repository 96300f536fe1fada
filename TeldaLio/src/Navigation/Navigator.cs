using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using TeldaLio.Navigation.BreadCrumbs.ViewModels;

namespace TeldaLio.Navigation
{
    /// <summary>
    /// Navigation inside one page: creates child pages through NavigationFactory, shows the
    /// active one as the owner's ChildViewModel and keeps the history of child pages. The main
    /// navigator (MainWindowViewModel's) also holds the breadcrumb trail.
    /// </summary>
    public class Navigator
    {
        private static Navigator _mainNavigator;
        private static BreadCrumbsMenuItemViewModel _informationItem;

        private HistorySupportViewModel _owner;

        public Navigator ParentNavigator { get; private set; }

        public NavigationHistoryItem ActiveHistoryItem { get; private set; }

        public List<NavigationHistoryItem> HistoryList { get; } = new List<NavigationHistoryItem>();

        public ObservableCollection<BreadCrumbsMenuItemViewModel> BreadCrumbs { get; } = new ObservableCollection<BreadCrumbsMenuItemViewModel>();

        public event EventHandler Navigated;

        public Navigator(HistorySupportViewModel owner)
        {
            _owner = owner;
        }

        public void SetAsMainNavigator()
        {
            _mainNavigator = this;
        }

        public void SetParentHistorySupportViewModel(HistorySupportViewModel parent)
        {
            _owner = parent;
        }

        public IHistoryObject NavigateTo(NavigationFactory.PageType pageType, object objectOrId = null, bool keepInHistory = false, params object[] parameters)
        {
            return NavigateTo(pageType, null, objectOrId, keepInHistory, parameters);
        }

        /// <summary>
        /// Shows the page of the given type and key. A page kept in history is activated again,
        /// the current page is returned as it is; otherwise the factory creates the page. Returns
        /// null when the navigation condition rejects the key.
        /// </summary>
        public IHistoryObject NavigateTo(NavigationFactory.PageType pageType, Func<object, bool> navigationCondition, object objectOrId, bool keepInHistory, params object[] parameters)
        {
            NavigationHistoryItem item = FindItem(pageType, objectOrId);
            Func<object, bool> condition = navigationCondition
                ?? (item != null && !item.SkipNavigationCondition ? item.NavigationCondition : null);
            if (condition != null && !condition(objectOrId))
                return null;

            if (item != null && item == ActiveHistoryItem && item.HistoryObject != null)
                return item.HistoryObject;

            LeaveActiveItem();

            if (item == null)
            {
                item = new NavigationHistoryItem(objectOrId) { PageType = pageType };
                HistoryList.Add(item);
            }
            item.KeepInHistory = keepInHistory;
            item.Params = parameters;
            item.NavigationCondition = navigationCondition ?? item.NavigationCondition;

            if (item.HistoryObject == null)
            {
                IHistoryObject page = NavigationFactory.CreatePage(pageType, objectOrId, parameters ?? new object[0]);
                page.Navigator.ParentNavigator = this;
                item.HistoryObject = page;
                item.HistoryObjectNavigator = page.Navigator;
            }
            else
            {
                Activate(item.HistoryObject);
            }

            ActiveHistoryItem = item;
            if (_owner != null)
                _owner.ChildViewModel = item.HistoryObject;

            Navigated?.Invoke(this, EventArgs.Empty);
            FireUpdateBreadCrumbs();
            return item.HistoryObject;
        }

        /// <summary>
        /// Like NavigateTo, but the page is always created anew: a current page of the same type
        /// and any history entry with the same key are dropped first.
        /// </summary>
        public IHistoryObject ForceNavigateTo(NavigationFactory.PageType pageType, object objectOrId, bool keepInHistory, params object[] parameters)
        {
            if (ActiveHistoryItem != null && ActiveHistoryItem.PageType == pageType)
            {
                NavigationHistoryItem active = ActiveHistoryItem;
                ActiveHistoryItem = null;
                RemoveItem(active);
            }

            NavigationHistoryItem item = FindItem(pageType, objectOrId);
            if (item != null)
                RemoveItem(item);

            return NavigateTo(pageType, objectOrId, keepInHistory, parameters);
        }

        public BreadCrumbsMenuItemViewModel CreateLevelUpBreadCrumbMenu(string title, NavigationFactory.PageType pageType, bool keepInHistory)
        {
            return CreateLevelUpBreadCrumbMenu(title, pageType, null, keepInHistory);
        }

        /// <summary>
        /// Breadcrumb that navigates the navigator holding this page (one level up).
        /// </summary>
        public BreadCrumbsMenuItemViewModel CreateLevelUpBreadCrumbMenu(string title, NavigationFactory.PageType pageType, object objectOrId, bool keepInHistory, params object[] parameters)
        {
            return new BreadCrumbsMenuItemViewModel(title, () => ParentNavigator?.NavigateTo(pageType, objectOrId, keepInHistory, parameters));
        }

        /// <summary>
        /// Breadcrumb that navigates this navigator (a child page of this page).
        /// </summary>
        public BreadCrumbsMenuItemViewModel CreateBreadCrumbMenu(string title, NavigationFactory.PageType pageType, bool keepInHistory)
        {
            return new BreadCrumbsMenuItemViewModel(title, () => NavigateTo(pageType, null, keepInHistory));
        }

        /// <summary>
        /// Shows text (such as the open tab) after the trail, in place of the previous such item.
        /// </summary>
        public void AddInformationItem(string text)
        {
            if (_mainNavigator == null)
                return;
            _mainNavigator.BreadCrumbs.Remove(_informationItem);
            _informationItem = new BreadCrumbsMenuItemViewModel(text);
            _mainNavigator.BreadCrumbs.Add(_informationItem);
        }

        /// <summary>
        /// Rebuilds the trail from the breadcrumbs of every page shown, from the main window down.
        /// </summary>
        public void FireUpdateBreadCrumbs()
        {
            Navigator main = _mainNavigator;
            if (main == null)
                return;

            main.BreadCrumbs.Clear();
            IHistoryObject page = main.ActiveHistoryItem?.HistoryObject;
            while (page != null)
            {
                foreach (BreadCrumbsMenuItemViewModel item in page.GetBreadCrumbs())
                    main.BreadCrumbs.Add(item);
                page = page.Navigator?.ActiveHistoryItem?.HistoryObject;
            }
        }

        public void DeleteFromHistory(NavigationFactory.PageType pageType, object objectOrId)
        {
            DeleteFromHistoryDown(pageType, objectOrId);
        }

        /// <summary>
        /// Removes the pages of the given type and key from this history and the nested ones.
        /// </summary>
        public void DeleteFromHistoryDown(NavigationFactory.PageType pageType, object objectOrId)
        {
            foreach (NavigationHistoryItem item in HistoryList.ToList())
            {
                if (!item.DeleteFromHistory(pageType, objectOrId))
                    continue;

                HistoryList.Remove(item);
                if (item == ActiveHistoryItem)
                {
                    ActiveHistoryItem = null;
                    if (_owner != null)
                        _owner.ChildViewModel = null;
                    Navigated?.Invoke(this, EventArgs.Empty);
                    FireUpdateBreadCrumbs();
                }
            }
        }

        private NavigationHistoryItem FindItem(NavigationFactory.PageType pageType, object objectOrId)
        {
            return HistoryList.FirstOrDefault(i => i.PageType == pageType &&
                (objectOrId == null ? i.ObjectOrId == null : objectOrId.Equals(i.ObjectOrId)));
        }

        /// <summary>
        /// The page being left is deactivated when it is kept in history, otherwise released.
        /// </summary>
        private void LeaveActiveItem()
        {
            NavigationHistoryItem previous = ActiveHistoryItem;
            if (previous == null)
                return;

            ActiveHistoryItem = null;
            previous.DeactivateOrRemoveObjects();
            if (!previous.KeepInHistory)
            {
                previous.RemoveObjects();
                HistoryList.Remove(previous);
            }
        }

        private void RemoveItem(NavigationHistoryItem item)
        {
            item.RemoveObjects();
            HistoryList.Remove(item);
        }

        private static void Activate(IHistoryObject page)
        {
            while (page != null)
            {
                page.Activate();
                page = page.Navigator?.ActiveHistoryItem?.HistoryObject;
            }
        }
    }
}
