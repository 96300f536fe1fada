/*
 * Holds a tree of group items for a list control, with flags that show, hide, enable or disable
 * the add, remove, refresh and move buttons. OnAddItem, OnRemoveItem, Refresh, MoveUp and MoveDown
 * do no work of their own; each raises its matching event with this view model as sender and
 * EventArgs.Empty, and the owner does the work. The constructor hooks ItemsList so that each item
 * added, and each of its sub-items, passes click selections on through
 * SelectionOrCollectionChanged. Any change to ItemsList or to an item's SubItems raises that event
 * as well. Each item's IsSubscribed flag keeps these hooks from being attached more than once.
 */
using TeldaLio.Utilites;
using TeldaLio.Utilites.Interfaces;
using System;
using System.Collections.ObjectModel;
using System.Windows;

namespace TeldaLio.ViewModels.Common
{
    public class GroupsListViewModel: SimpleBaseViewModel
    {
        /// <summary>
        /// These three raise no PropertyChanged, so a value set after the view has bound is not
        /// pushed to it.
        /// </summary>
        public Visibility RefreshButtonVisibility { get; set; }
        public Visibility UpDownButtonVisibility { get; set; }
        public Visibility AddRemoveButtonVisibility { get; set; }

        public event EventHandler OnAddItemEvent;
        public event EventHandler OnRemoveItemEvent;
        public event EventHandler OnRefreshList;
        public event EventHandler OnMoveUp;
        public event EventHandler OnMoveDown;
        /// <summary>
        /// For a click the sender is the clicked item or sub-item; for any collection change,
        /// including a change to an item's SubItems, the sender is ItemsList.
        /// </summary>
        public event EventHandler SelectionOrCollectionChanged;

        private bool _isDeleteButtonEnabled;
        private bool _isAddButtonEnabled;
        private bool _isMoveUpButtonEnabled;
        private bool _isMoveDownButtonEnabled;

        public bool IsDeleteButtonEnabled
        {
            get { return _isDeleteButtonEnabled; }
            // Raises PropertyChanged even when the new value equals the old one.
            set { _isDeleteButtonEnabled = value; OnPropertyChanged("IsDeleteButtonEnabled"); }
        }
        public bool IsAddButtonEnabled
        {
            get { return _isAddButtonEnabled; }
            set { _isAddButtonEnabled = value; OnPropertyChanged("IsAddButtonEnabled"); }
        }
        public bool IsMoveUpButtonEnabled
        {
            get { return _isMoveUpButtonEnabled; }
            set { _isMoveUpButtonEnabled = value; OnPropertyChanged("IsMoveUpButtonEnabled"); }
        }
        public bool IsMoveDownButtonEnabled
        {
            get { return _isMoveDownButtonEnabled; }
            set { _isMoveDownButtonEnabled = value; OnPropertyChanged("IsMoveDownButtonEnabled"); }
        }


        public ObservableCollection<IGroupsListViewItem> ItemsList { get; set; }

        public void OnAddItem()
        {
            var handler = OnAddItemEvent;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
        public void OnRemoveItem()
        {
            var handler = OnRemoveItemEvent;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
        public void Refresh()
        {
            var handler = OnRefreshList;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
        public void MoveUp()
        {
            var handler = OnMoveUp;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
        public void MoveDown()
        {
            var handler = OnMoveDown;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        public GroupsListViewModel()
        {
            // By default refresh and move buttons are hidden and add/remove are shown.
            RefreshButtonVisibility = Visibility.Collapsed;
            UpDownButtonVisibility = Visibility.Collapsed;
            AddRemoveButtonVisibility = Visibility.Visible;

            // Backing fields are set directly, so construction raises no notifications; delete
            // stays disabled (false) until an owner enables it.
            _isAddButtonEnabled = true;
            _isMoveUpButtonEnabled = true;
            _isMoveDownButtonEnabled = true;

            ItemsList = new ObservableCollection<IGroupsListViewItem>();
            // Runs for every kind of change; removes and resets carry null NewItems, so they only
            // reach the notification at the end.
            ItemsList.CollectionChanged += (s, e) =>
            {
                if (e.NewItems != null)
                {
                    foreach (IGroupsListViewItem newListItem in e.NewItems)
                    {
                        // An item that was hooked before, for example one removed and added again,
                        // is not hooked a second time, so each click raises the event once.
                        if (!newListItem.IsSubscribed)
                        {
                            newListItem.OnSelectionChangedByClick += (s2, e2) =>
                            {
                                var handler = SelectionOrCollectionChanged;
                                if (handler != null)
                                {
                                    handler(s2, EventArgs.Empty);
                                }
                            };

                            // Sub-items added to this item later are hooked here, and every change
                            // to the item's SubItems also raises the shared event.
                            newListItem.SubItems.CollectionChanged += (s3, e3) =>
                            {
                                if (e3.NewItems != null)
                                {
                                    foreach (IGroupsListViewItem newSubListItem in e3.NewItems)
                                    {
                                        if (!newSubListItem.IsSubscribed)
                                        {
                                            newSubListItem.OnSelectionChangedByClick += (s4, e4) =>
                                            {
                                                var handler = SelectionOrCollectionChanged;
                                                if (handler != null)
                                                {
                                                    handler(s4, EventArgs.Empty);
                                                }
                                            };
                                            newSubListItem.IsSubscribed = true;
                                        }
                                    }
                                }

                                // Uses s from the outer handler, so the sender is ItemsList, not
                                // the SubItems collection that changed.
                                var handler2 = SelectionOrCollectionChanged;
                                if (handler2 != null)
                                {
                                    handler2(s, EventArgs.Empty);
                                }
                            };
                            // Sub-items the item already holds when it is added are hooked the same way.
                            foreach (IGroupsListViewItem oldSubListItem in newListItem.SubItems)
                            {
                                if (!oldSubListItem.IsSubscribed)
                                {
                                    oldSubListItem.OnSelectionChangedByClick += (s5, e5) => SelectionOrCollectionChanged?.Invoke(s5, EventArgs.Empty);
                                    oldSubListItem.IsSubscribed = true;
                                }
                            }
                            // Set only after the item's own hooks and its sub-items' hooks are
                            // attached.
                            newListItem.IsSubscribed = true;
                        }
                    }
                }

                // Example: adding an item that already holds two sub-items hooks the item, its
                // SubItems collection and both sub-items, then raises one notification with
                // ItemsList as sender.
                var handler = SelectionOrCollectionChanged;
                if (handler != null)
                {
                    handler(s, EventArgs.Empty);
                }
            };
        }
    }
}
