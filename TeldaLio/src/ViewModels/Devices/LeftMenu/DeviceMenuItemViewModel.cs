/*
 * Represents one entry of the device left menu for binding. It holds the entry's type, label and
 * selection state, and passes select and remove requests to subscribers through events without
 * acting on them itself. When it is built from a menu object, its label follows that object's
 * renames. Delete deletes the object, then removes this item from every list registered in
 * ParentCollectionsList.
 */
using System;
using System.Collections.Generic;

using static TeldaLio.Utilites.Enums;
using System.Windows;

namespace TeldaLio.ViewModels.Devices.LeftMenu
{
    public class DeviceMenuItemViewModel : SimpleBaseViewModel
    {
        #region Events
        public event EventHandler OnSelectChange;

        public event EventHandler OnRemove;
        #endregion

        #region Props

        public LeftDeviceMenuItemTypeAndUiState MenuType { get; set; }

        /// <summary>
        /// Visible only for DevicesGroup, Profile and HwProfile entries. Hidden keeps the button's
        /// layout space for all other types.
        /// </summary>
        public Visibility DeleteButtonVisibility
        {
            get => MenuType == LeftDeviceMenuItemTypeAndUiState.DevicesGroup || MenuType == LeftDeviceMenuItemTypeAndUiState.Profile || MenuType == LeftDeviceMenuItemTypeAndUiState.HwProfile
                ? Visibility.Visible
                : Visibility.Hidden;
        }

        /// <summary>
        /// Lists that hold this item. The creator registers them, and Delete removes the item from
        /// each one.
        /// </summary>
        public List<IList<DeviceMenuItemViewModel>> ParentCollectionsList;

        private bool _isSelected;
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                _isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }

        public Utilites.Interfaces.IDeviceLeftMenuObject MenuObject { get; set; }

        private string _label;
        public string Label
        {
            get
            {
                return _label;
            }
            set
            {
                _label = value;
                OnPropertyChanged("Label");
            }
        }

        #endregion

        #region Methods

        private void Init(LeftDeviceMenuItemTypeAndUiState menuType, string label)
        {
            MenuType = menuType;

            Label = label;

            ParentCollectionsList = new List<IList<DeviceMenuItemViewModel>>();
        }

        public void ChangeSelect()
        {
            if (OnSelectChange != null)
            {
                OnSelectChange(this, EventArgs.Empty);
            }
        }

        public void Remove()
        {
            if (OnRemove != null)
            {
                OnRemove(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Needs MenuObject, which only the menu-object constructor sets; with the label-only
        /// constructor this throws. The object is deleted first, so if that throws, the item stays
        /// in its lists.
        /// </summary>
        public void Delete()
        {
            MenuObject.Delete();

            foreach (var itemList in ParentCollectionsList)
            {
                itemList.Remove(this);
            }
        }

        #endregion

        #region Ctor

        public DeviceMenuItemViewModel(LeftDeviceMenuItemTypeAndUiState menuType,
            Utilites.Interfaces.IDeviceLeftMenuObject menuObject)
            : base()
        {
            Init(menuType, menuObject.MenuLabel);

            MenuObject = menuObject;

            // Keeps Label in step with the object's name each time the object raises its rename
            // event.
            MenuObject.OnRenameEvent += delegate (object s, EventArgs e)
            {
                Label = menuObject.MenuLabel;
            };
        }

        public DeviceMenuItemViewModel(LeftDeviceMenuItemTypeAndUiState menuType, string label)
            : base()
        {
            Init(menuType, label);
        }

        #endregion
    }
}
