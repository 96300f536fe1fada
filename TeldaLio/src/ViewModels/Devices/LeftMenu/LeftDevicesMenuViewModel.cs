/*
 * Holds the left device menu: two fixed entries, All Devices and LAN, plus observable lists of
 * subnet, group and profile items, with every item also kept in one flat list. Items added through
 * AddToCollections report selection changes and removal requests back here. Both end in
 * NavigateToMenu, which keeps one item selected and raises OnDeviceMenuNavigate when the selection
 * moves. The Add methods show dialogs, add the new item and select it. Separately, the view pushes
 * measured heights into the height properties, and UpdateListBoxesMaxHeight splits the leftover
 * space among three list boxes by their required heights.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using TeldaLio.Models;
using TeldaLio.Utilites.CustomEventArgs;
using TeldaLio.Utilites.Interfaces;
using TeldaLio.Views.Dialogs;
using static TeldaLio.Utilites.Enums;

namespace TeldaLio.ViewModels.Devices.LeftMenu
{
    public class LeftDevicesMenuViewModel : SimpleBaseViewModel
    {
        #region fields

        /// <summary>
        /// Every item in insertion order, with the fixed entries first. Selection and fallback
        /// lookups search this list, and each item also gets it in its ParentCollectionsList.
        /// </summary>
        private IList<DeviceMenuItemViewModel> _allMenuItems;

        /// <summary>
        /// Item last reported through Navigate; it is compared against the new selection to decide
        /// whether OnDeviceMenuNavigate is raised again.
        /// </summary>
        private DeviceMenuItemViewModel _currentSelectedItem;

        #endregion

        #region constructor

        public LeftDevicesMenuViewModel()
        {
            // The fixed entries only set properties in AddToCollections, so they can be added
            // before the three observable lists exist. A subnet, group or profile item added
            // before those lists are created would hit a null collection.
            _allMenuItems = new List<DeviceMenuItemViewModel>();

            AddToCollections(new DeviceMenuItemViewModel(LeftDeviceMenuItemTypeAndUiState.AllDevices, "All Devices"));
            AddToCollections(new DeviceMenuItemViewModel(LeftDeviceMenuItemTypeAndUiState.Lan, "LAN"));

            SubnetMenuItems = new ObservableCollection<DeviceMenuItemViewModel>();
            GroupMenuItems = new ObservableCollection<DeviceMenuItemViewModel>();
            ProfileMenuItems = new ObservableCollection<DeviceMenuItemViewModel>();
        }

        #endregion

        #region events

        /// <summary>
        /// Raised with the selected item's menu object and type when the selection moves to a
        /// different item.
        /// </summary>
        public event EventHandler<DeviceNavigationEventArgs> OnDeviceMenuNavigate;

        /// <summary>
        /// Raised after a confirmed removal, before the fallback item is selected.
        /// </summary>
        public event EventHandler<DeviceNavigationEventArgs> OnDeleteItemEvent;

        #endregion

        #region getters and setters

        public DeviceMenuItemViewModel AllDevicesItemViewModel { get; set; }

        public DeviceMenuItemViewModel LanDevicesItemViewModel { get; set; }

        public ObservableCollection<DeviceMenuItemViewModel> SubnetMenuItems { get; set; }

        public ObservableCollection<DeviceMenuItemViewModel> GroupMenuItems { get; set; }

        public ObservableCollection<DeviceMenuItemViewModel> ProfileMenuItems { get; set; }

        private double _actualMenuHeight = 0;
        /// <summary>
        /// Setting the total height always recomputes the list box limits.
        /// </summary>
        public double ActualMenuHeight
        {
            get
            {
                return _actualMenuHeight;
            }
            set
            {
                _actualMenuHeight = value;
                UpdateListBoxesMaxHeight();
            }
        }

        private double _menuPermanentHeight1 = 0;
        /// <summary>
        /// The permanent heights are subtracted in FreeSpaceForListBox but trigger no
        /// recomputation; they take effect on the next change of ActualMenuHeight or a required
        /// height.
        /// </summary>
        public double MenuPermanentHeight1
        {
            get
            {
                return _menuPermanentHeight1;
            }
            set
            {
                _menuPermanentHeight1 = value;
            }
        }

        private double _menuPermanentHeight2 = 0;
        public double MenuPermanentHeight2
        {
            get
            {
                return _menuPermanentHeight2;
            }
            set
            {
                _menuPermanentHeight2 = value;
            }
        }

        private double _menuPermanentHeight3 = 0;
        public double MenuPermanentHeight3
        {
            get
            {
                return _menuPermanentHeight3;
            }
            set
            {
                _menuPermanentHeight3 = value;
            }
        }

        private double _menuPermanentHeight4 = 0;
        public double MenuPermanentHeight4
        {
            get
            {
                return _menuPermanentHeight4;
            }
            set
            {
                _menuPermanentHeight4 = value;
            }
        }

        private double _menuPermanentHeight5 = 0;
        public double MenuPermanentHeight5
        {
            get
            {
                return _menuPermanentHeight5;
            }
            set
            {
                _menuPermanentHeight5 = value;
            }
        }

        private double _listBox1RequiredHeight = 0;
        /// <summary>
        /// Required heights recompute the limits only when the value actually changes.
        /// </summary>
        public double ListBox1RequiredHeight
        {
            get
            {
                return _listBox1RequiredHeight;
            }
            set
            {
                if (_listBox1RequiredHeight != value)
                {
                    _listBox1RequiredHeight = value;
                    UpdateListBoxesMaxHeight();
                }
            }
        }

        private double _listBox2RequiredHeight = 0;
        public double ListBox2RequiredHeight
        {
            get
            {
                return _listBox2RequiredHeight;
            }
            set
            {
                if (_listBox2RequiredHeight != value)
                {
                    _listBox2RequiredHeight = value;
                    UpdateListBoxesMaxHeight();
                }
            }
        }

        private double _listBox3RequiredHeight = 0;
        public double ListBox3RequiredHeight
        {
            get
            {
                return _listBox3RequiredHeight;
            }
            set
            {
                if (_listBox3RequiredHeight != value)
                {
                    _listBox3RequiredHeight = value;
                    UpdateListBoxesMaxHeight();
                }
            }
        }

        /// <summary>
        /// Actual heights are only tested for being positive, to tell whether any list box has been
        /// measured; setting them recomputes nothing.
        /// </summary>
        public double ListBox1ActualHeight { get; set; }
        public double ListBox2ActualHeight { get; set; }
        public double ListBox3ActualHeight { get; set; }

        /// <summary>
        /// The menu height minus the fixed block margins, which add up to 56, and minus the five
        /// permanent heights. For a menu 600 high with permanent heights summing to 144, this gives
        /// 600 - 56 - 144 = 400.
        /// </summary>
        public double FreeSpaceForListBox
        {
            get
            {
                return ActualMenuHeight - (FirstBlockMargin.Top + FirstBlockMargin.Bottom) 
                    - (SecondBlockMargin.Top + SecondBlockMargin.Bottom) - (ThirdBlockMargin.Top + ThirdBlockMargin.Bottom)
                    - MenuPermanentHeight1 - MenuPermanentHeight2 - MenuPermanentHeight3
                    - MenuPermanentHeight4 - MenuPermanentHeight5;
            }
        }

        private double _listBox1MaxHeight = 0;
        public double ListBox1MaxHeight
        {
            get
            {
                return _listBox1MaxHeight;
            }
            set
            {
                // Negative limits are ignored, and the previous value stays.
                if (value >= 0)
                {
                    _listBox1MaxHeight = value;
                    OnPropertyChanged("ListBox1MaxHeight");
                }
            }
        }

        private double _listBox2MaxHeight = 0;
        public double ListBox2MaxHeight
        {
            get
            {
                return _listBox2MaxHeight;
            }
            set
            {
                if (value >= 0)
                {
                    _listBox2MaxHeight = value;
                    OnPropertyChanged("ListBox2MaxHeight");
                }
            }
        }

        private double _listBox3MaxHeight = 0;
        public double ListBox3MaxHeight
        {
            get
            {
                return _listBox3MaxHeight;
            }
            set
            {
                if (value >= 0)
                {
                    _listBox3MaxHeight = value;
                    OnPropertyChanged("ListBox3MaxHeight");
                }
            }
        }

        /// <summary>
        /// Gives the two larger list boxes one shared limit: the smaller of their required heights
        /// less smallDelta. The backing fields are written by reference, so the non-negative check
        /// in the setters does not apply, and the change notifications are raised here instead.
        /// </summary>
        private void AddDelta(double firstBlock, ref double property1, double secondBlock, ref double property2, double smallDelta)
        {
            double smallBlock = firstBlock > secondBlock ? secondBlock : firstBlock;
            property1 = property2 = (smallBlock - smallDelta);

            OnPropertyChanged("ListBox1MaxHeight");
            OnPropertyChanged("ListBox2MaxHeight");
            OnPropertyChanged("ListBox3MaxHeight");
        }

        /// <summary>
        /// Caps the three list boxes so their limits fit the free space, trimming the tallest
        /// first. Until some list box has a positive actual height, or whenever the required
        /// heights already fit, each limit is simply the whole free space.
        /// </summary>
        private void UpdateListBoxesMaxHeight()
        {
            double freeSpace = FreeSpaceForListBox;
            if ((ListBox1ActualHeight > 0) || (ListBox2ActualHeight > 0) || (ListBox3ActualHeight > 0))
            {
                double[] lBoxesRequired = new[] { ListBox1RequiredHeight, ListBox2RequiredHeight, ListBox3RequiredHeight };
                double lBoxesRequireSum = lBoxesRequired.Sum();
                // Sorting the copy yields the smallest, middle and largest requirement while the
                // properties still say which box each belongs to.
                Array.Sort(lBoxesRequired);

                if (lBoxesRequireSum > freeSpace)
                {
                    double minLBox = lBoxesRequired[0], middleLBox = lBoxesRequired[1], maxLBox = lBoxesRequired[2];
                    double difMaxMiddle = maxLBox - middleLBox, difMiddleMin = middleLBox - minLBox;

                    double overSpace = lBoxesRequireSum - freeSpace;
                    // Case one: shrinking only the largest box is enough, so every limit becomes
                    // largest - overSpace. Required heights of 50, 100 and 300 with 400 free give
                    // an overSpace of 50 and a limit of 250, and 50 + 100 + 250 = 400.
                    if (overSpace <= difMaxMiddle)
                    {
                        double newMaxValue = middleLBox + difMaxMiddle - overSpace;
                        ListBox1MaxHeight = ListBox2MaxHeight = ListBox3MaxHeight = newMaxValue;
                    }
                    else if (overSpace < (difMiddleMin * 2 + difMaxMiddle))
                    {
                        // Case two: the largest box comes down past the middle one, and both share
                        // the rest of the excess. Required heights of 50, 100 and 300 with 200
                        // free give an overSpace of 250 and d = (250 - 200) / 2 = 25. The smallest
                        // box keeps 50 and the other two get 100 - 25 = 75, a total of 200.
                        double d = ((overSpace - difMaxMiddle) / 2);
                        // When two boxes tie for the smallest, the first in box order is the one
                        // kept at its required height.
                        if (ListBox1RequiredHeight == minLBox)
                        {
                            ListBox1MaxHeight = ListBox1RequiredHeight;
                            AddDelta(ListBox2RequiredHeight, ref _listBox2MaxHeight, ListBox3RequiredHeight, ref _listBox3MaxHeight, d);
                        }
                        else if (ListBox2RequiredHeight == minLBox)
                        {
                            ListBox2MaxHeight = ListBox2RequiredHeight;
                            AddDelta(ListBox1RequiredHeight, ref _listBox1MaxHeight, ListBox3RequiredHeight, ref _listBox3MaxHeight, d);
                        }
                        else
                        {
                            ListBox3MaxHeight = ListBox3RequiredHeight;
                            AddDelta(ListBox1RequiredHeight, ref _listBox1MaxHeight, ListBox2RequiredHeight, ref _listBox2MaxHeight, d);
                        }
                    }
                    else
                    {
                        // Case three: the excess reaches even the smallest box, and the formula
                        // reduces to freeSpace / 3 for every box, so 120 free gives 40 each. A
                        // negative free space is ignored by the setters.
                        double newMaxValue = minLBox - ((minLBox * 3 - freeSpace) / 3);
                        ListBox1MaxHeight = ListBox2MaxHeight = ListBox3MaxHeight = newMaxValue;
                    }
                }
                else
                {
                    ListBox1MaxHeight = ListBox2MaxHeight = ListBox3MaxHeight = freeSpace;
                }
            }
            else
            {
                ListBox1MaxHeight = ListBox2MaxHeight = ListBox3MaxHeight = freeSpace;
            }
            
        }

        public Thickness FirstBlockMargin { get; } = new Thickness(0, 8, 0, 8);
        
        public Thickness SecondBlockMargin { get; } = new Thickness(0, 8, 0, 8);

        public Thickness ThirdBlockMargin { get; } = new Thickness(0, 8, 0, 16);

        #endregion

        #region private methods


        /// <summary>
        /// Requires a current selection; the event carries that item's menu object and type.
        /// </summary>
        private void Navigate()
        {
            var e = new DeviceNavigationEventArgs();
            e.NavigationObject = _currentSelectedItem.MenuObject;
            e.MenuType = _currentSelectedItem.MenuType;

            OnDeviceMenuNavigate?.Invoke(this, e);
        }

        private void OnDeleteItem(object sender, EventArgs e)
        {
            var menuItemViewModel = (DeviceMenuItemViewModel)sender;

            // Nothing changes unless the user confirms the dialog.
            var warningDialog = new WarningDialogView("vSpace Console", $"Are you sure you want to remove {menuItemViewModel.MenuObject.MenuLabel}?", "Remove", "Cancel");
            if (warningDialog.ShowDialog() == true)
            {
                menuItemViewModel.Delete();

                OnDeleteItemEvent?.Invoke(this, new DeviceNavigationEventArgs() { NavigationObject = menuItemViewModel.MenuObject, MenuType = menuItemViewModel.MenuType });

                // The next selection is the last item of the same type in the flat list. When
                // there is none, subnets fall back to LAN and all other types to All Devices.
                DeviceMenuItemViewModel menuItemViewModelForSelect = _allMenuItems.LastOrDefault(x => x.MenuType == menuItemViewModel.MenuType) 
                    ?? (menuItemViewModel.MenuType != LeftDeviceMenuItemTypeAndUiState.Subnet ? AllDevicesItemViewModel : LanDevicesItemViewModel);

                NavigateToMenu(menuItemViewModelForSelect);
            }
        }

        private void AddToCollections(DeviceMenuItemViewModel deviceMenuItemViewModel)
        {
            // Fixed entries are only stored in their properties. List entries are also added to
            // their observable list, which is recorded in the item's ParentCollectionsList
            // alongside the flat list.
            switch (deviceMenuItemViewModel.MenuType)
            {
                case LeftDeviceMenuItemTypeAndUiState.AllDevices: 
                    AllDevicesItemViewModel = deviceMenuItemViewModel; 
                    break;

                case LeftDeviceMenuItemTypeAndUiState.Lan: 
                    LanDevicesItemViewModel = deviceMenuItemViewModel; 
                    break;

                case LeftDeviceMenuItemTypeAndUiState.Subnet: 
                    SubnetMenuItems.Add(deviceMenuItemViewModel);
                    deviceMenuItemViewModel.ParentCollectionsList.Add(SubnetMenuItems); 
                    break;

                case LeftDeviceMenuItemTypeAndUiState.DevicesGroup: 
                    GroupMenuItems.Add(deviceMenuItemViewModel);
                    deviceMenuItemViewModel.ParentCollectionsList.Add(GroupMenuItems); 
                    break;

                case LeftDeviceMenuItemTypeAndUiState.Profile: 
                    ProfileMenuItems.Add(deviceMenuItemViewModel);
                    deviceMenuItemViewModel.ParentCollectionsList.Add(ProfileMenuItems); 
                    break;

            }

            // Every item, fixed or listed, reports its selection changes and removal requests to
            // this view model.
            deviceMenuItemViewModel.OnSelectChange += OnItemSelectionChange;
            deviceMenuItemViewModel.OnRemove += OnDeleteItem;
            _allMenuItems.Add(deviceMenuItemViewModel);
            deviceMenuItemViewModel.ParentCollectionsList.Add(_allMenuItems);
        }

        private void NavigateToMenu(DeviceMenuItemViewModel menuItem, bool fireNavigationEvent = true)
        {
            // An item not yet selected becomes the only selected one; if it already reports
            // selected, the other items are left as they are.
            if (!menuItem.IsSelected)
            {
                foreach (var menuItemViewModel in _allMenuItems)
                    menuItemViewModel.IsSelected = false;
                menuItem.IsSelected = true;
            }

            var previousSelectedItem = _currentSelectedItem;

            // The current item is the first selected one in list order, or null when none is
            // selected.
            _currentSelectedItem = _allMenuItems.FirstOrDefault(x => x.IsSelected);

            // The event fires only when the selection moves to another item and the caller allows
            // it, so selecting the same item again is silent.
            if ((previousSelectedItem == null || !previousSelectedItem.Equals(_currentSelectedItem)) && fireNavigationEvent)
                Navigate();
        }

        #endregion

        #region events eventhandlers

        /// <summary>
        /// Handler for a menu item selecting.
        /// </summary>
        private void OnItemSelectionChange(object sender, EventArgs e)
        {
            NavigateToMenu((DeviceMenuItemViewModel)sender);
        }

        #endregion

        #region public methods

        /// <summary>
        /// call to deselect all menuItem
        /// </summary>
        public void Deselect()
        {
            foreach (var menuItemViewModel in _allMenuItems)
                menuItemViewModel.IsSelected = false;
            // With no current item, the next NavigateToMenu raises the navigation event even for
            // the same item.
            _currentSelectedItem = null;
        }

        /// <summary>
        /// Adds menu item object.
        /// </summary>
        /// <param name="type">type of the menu item</param>
        /// <param name="menuObject">device that only provide menu data.</param>
        public void AddMenuItem(LeftDeviceMenuItemTypeAndUiState type, IDeviceLeftMenuObject menuObject)
        {
            AddToCollections(new DeviceMenuItemViewModel(type, menuObject));
        }

        /// <summary>
        /// selects menu item according to a given id and type
        /// </summary>
        /// <param name="id">id of a menu item</param>
        /// <param name="type">type of a menu item</param>
        public void SelectMenuByIdAndType(object id, LeftDeviceMenuItemTypeAndUiState type)
        {
            if(type == LeftDeviceMenuItemTypeAndUiState.AllDevices)
                SelectAllDevicesMenu();
            else if (type == LeftDeviceMenuItemTypeAndUiState.Lan)
                SelectLanDevicesMenu();
            else
            {
                // Non-int ids are searched as -1. When no item of the type has the id, All Devices
                // is selected, and unlike the two fixed selections this path raises the navigation
                // event.
                int idLocal = id == null
                    ? -1
                    : id is int
                        ? (int) id
                        : -1;

                NavigateToMenu(_allMenuItems.FirstOrDefault(x =>
                                   x.MenuObject != null && x.MenuObject.Id == idLocal && x.MenuType == type) ??
                               AllDevicesItemViewModel);
            }
        }

        public void SelectAllDevicesMenu()
        {
            // Selects without raising OnDeviceMenuNavigate.
            NavigateToMenu(AllDevicesItemViewModel, false);
        }

        public void SelectLanDevicesMenu()
        {
            NavigateToMenu(LanDevicesItemViewModel, false);
        }

        public void AddSubnet()
        {
            var dialog = new AddSubnetDialogView();
            if (dialog.ShowDialog() == true)
            {
                SubnetWrapper subnetModel = dialog.SubnetModel;
                // Only a subnet with a positive Id is added; it is then the last subnet item and
                // is selected with a navigation event.
                if (subnetModel.Id > 0)
                {
                    AddMenuItem(LeftDeviceMenuItemTypeAndUiState.Subnet, subnetModel);
                    NavigateToMenu(SubnetMenuItems.LastOrDefault());
                }
            }
        }

        public void AddGroup()
        {
            var dialog = new AddEditDialogView(
                20,
                "Add New Group",
                "",
                "",
                "Enter Group Name",
                "Add",
                "Cancel",
                new System.Text.RegularExpressions.Regex("^[a-zA-Z0-9 _#-]+$"),
                okClickAction: (string Name) =>
                {
                    // Rejects blank names, the two fixed entry names and names already listed by
                    // App.Core.DeviceGroups. The reserved-name check trims the name, and the
                    // duplicate check is an exact, case-sensitive match on the trimmed name.
                    if (string.IsNullOrWhiteSpace(Name))
                    {
                        WarningDialogView.ShowWarningDialog("Please, enter group name.");
                        return false;
                    }
                    else if (Name.Trim() == "LAN" || Name.Trim() == "All Devices")
                    {
                        WarningDialogView.ShowWarningDialog("Reserved name. Please, enter different name.");
                        return false;
                    }
                    else
                    {
                        //remove all white spaces at the end and beginning
                        var trimedName = Name.TrimStart(new Char[] { }).TrimEnd(new Char[] { });

                        List<System.Tuple<UInt32, string>> groupList = new List<Tuple<uint, string>>();

                        App.Core.DeviceGroups(groupList);

                        foreach (System.Tuple<UInt32, string> item in groupList)
                        {
                            if (trimedName == item.Item2)
                            {
                                WarningDialogView.ShowWarningDialog("The name already exists. Please, enter different name.");
                                return false;
                            }
                        }
                    }
                    return true;
                }
           );

            if (dialog.ShowDialog() == true)
            {
                //remove all white spaces at the end and beginning
                var TrimedDialogValue = dialog.Value.TrimStart(new Char[] { }).TrimEnd(new Char[] { });

                // The group is added to the menu only when the returned id is not UInt32.MaxValue.
                UInt32 new_item_id = App.Core.DeviceGroupAdd(TrimedDialogValue);

                if (new_item_id != UInt32.MaxValue)
                {
                    DeviceGroupModel deviceGroupModel = new DeviceGroupModel(new_item_id, TrimedDialogValue);
                    AddMenuItem(LeftDeviceMenuItemTypeAndUiState.DevicesGroup, deviceGroupModel);
                    NavigateToMenu(GroupMenuItems.LastOrDefault());
                }
            }
        }

        public void AddProfile()
        {
           
            var dialog = new NewProfileDialogView();
            if (dialog.ShowDialog() == true)
            {
                // The dialog's view model supplies the record id, device id and profile name, and
                // a confirmed dialog always adds and selects the new profile.
                var Result = (ViewModels.Dialogs.NewProfileDialogViewModel)dialog.DataContext;
                ProfileWrapper profileModel = new Models.ProfileWrapper(Result.record_id_,Result.device_id_, Result.profile_name_);
                AddMenuItem(LeftDeviceMenuItemTypeAndUiState.Profile, profileModel);
                NavigateToMenu(ProfileMenuItems.LastOrDefault());
            }
        }

        public void AddProfileFromSettings(ProfileWrapper newProfile)
        {
            // A null profile skips the add, but the last existing profile is still selected. Last
            // throws InvalidOperationException when there are no profiles.
            if (newProfile != null)
                AddMenuItem(LeftDeviceMenuItemTypeAndUiState.Profile, newProfile);
            NavigateToMenu(ProfileMenuItems.Last());
        }

        #endregion

    }
}
