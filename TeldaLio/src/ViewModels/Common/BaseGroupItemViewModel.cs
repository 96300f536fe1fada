/*
 * Base view model for items in the groups list: it holds IsSelected and IsEnabled flags that
 * notify bindings, a type tag, display text and a collection of child items. Selection toggled
 * through RequestSelectionChange, or raised by subclasses through InvokeOnSelectionChangedByClick,
 * fires OnSelectionChangedByClick so listeners can react to a click.
 */
using static TeldaLio.Utilites.Enums;
using TeldaLio.Utilites.Interfaces;
using System;
using System.Collections.ObjectModel;

namespace TeldaLio.ViewModels.Common
{
    public class BaseGroupItemViewModel : SimpleBaseViewModel, IGroupsListViewItem
    {
        private bool _isSelected;
        /// <summary>
        /// IsSubscribed, Type and DisplayValue are plain auto-properties that raise no
        /// PropertyChanged, unlike IsSelected and IsEnabled.
        /// </summary>
        public bool IsSubscribed { get; set; }
        public event EventHandler OnSelectionChangedByClick;

        public GroupsListViewItemType Type { get; set; }

        public string DisplayValue { get; set; }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                // Notifies even when the new value equals the old one.
                OnPropertyChanged("IsSelected");
            }
        }

        private bool _isEnabled;

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                _isEnabled = value;
                OnPropertyChanged("IsEnabled");
            }
        }

        public ObservableCollection<IGroupsListViewItem> SubItems { get; set; }

        /// <summary>
        /// Only the declaring class can raise an event, so subclasses call this to fire
        /// OnSelectionChangedByClick with a sender of their choosing.
        /// </summary>
        protected void InvokeOnSelectionChangedByClick(object sender)
        {
            OnSelectionChangedByClick?.Invoke(sender, EventArgs.Empty);
        }

        /// <summary>
        /// Flips IsSelected first, notifying bindings, so handlers of the event raised next already
        /// see the new state.
        /// </summary>
        public void RequestSelectionChange()
        {
            IsSelected = !IsSelected;
            OnSelectionChangedByClick?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Subclasses call this first, so SubItems is already an empty collection when their
        /// constructors use it.
        /// </summary>
        public BaseGroupItemViewModel()
        {
            IsEnabled = true;
            SubItems = new ObservableCollection<IGroupsListViewItem>();
        }
    }
}
