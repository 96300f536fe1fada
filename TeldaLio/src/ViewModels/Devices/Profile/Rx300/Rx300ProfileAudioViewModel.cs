/*
 * Audio tab that shows the profile's audio output and input device names as two lists the user can
 * reorder with up and down buttons, and that saves the resulting order together with the
 * show-audio-source flag. Each list has a selection handler that keeps at most one item selected
 * and tracks it in a private list. The move handlers shift that item by one place. WriteChanges
 * reads the DisplayValue strings in their current on-screen order, passes them to
 * Rx300.SaveAudioSettings and then takes a new snapshot. IsModified and IsValid both return true
 * in every case.
 */
using TeldaLio.Models;
using TeldaLio.Utilites.Interfaces;
using TeldaLio.ViewModels.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace TeldaLio.ViewModels.Devices.Profile.Rx300
{
    public class Rx300ProfileAudioViewModel : ProfileOptionTab
    {        
        #region Fields

        /// <summary>
        /// The profile wrapper supplies the initial lists and flag, and receives the saved order.
        /// </summary>
        private ProfileWrapper _profileWrapper;

        #region Initial values

        /// <summary>
        /// These hold copies of the list order and the flag, taken by SetInitialProperties at
        /// construction and after each save. They are new lists that hold the same item objects.
        /// </summary>
        private List<IGroupsListViewItem> _oldInputList;
        private List<IGroupsListViewItem> _oldOutputList;
        private bool _oldIsShowAudioSourceButton;   

        #endregion                

        /// <summary>
        /// Each of these lists holds at most one item, the single selection maintained by the
        /// selection handlers, and the move methods read it with First().
        /// </summary>
        private List<IGroupsListViewItem> _selectedInputList;
        private List<IGroupsListViewItem> _selectedOutputList;            

        #endregion

        #region Properties

        public bool IsShowAudioSourceButton { get; set; }        

        public GroupsListViewModel OutputListViewModel { get; set; }
        public GroupsListViewModel InputListViewModel { get; set; }        

        #endregion        

        #region OnChanged routines

        /// <summary>
        /// Only events whose sender is an AudioItemViewModel are handled. Other senders, such as
        /// collection-level changes, leave the selection untouched.
        /// </summary>
        private void OnInputSelectionOrCollectionChanged(object sender, EventArgs e)
        {
            if (sender is AudioItemViewModel)
            {
                var currentItem = (AudioItemViewModel)sender;
                // The flag is read before the loop because the loop also clears currentItem, which
                // would otherwise lose the user's choice.
                bool isSelected = currentItem.IsSelected;

                foreach (var item in InputListViewModel.ItemsList)
                {
                    item.IsSelected = false;
                }

                _selectedInputList.Clear();

                if (isSelected)
                {
                    // Only the item that raised the event is re-selected, so at most one input
                    // stays selected. Deselecting it leaves nothing selected.
                    currentItem.IsSelected = isSelected;
                    _selectedInputList.Add(currentItem);
                }
            }
        }

        /// <summary>
        /// This mirrors the input handler for the output list and enforces single selection in the
        /// same way.
        /// </summary>
        private void OnOutputSelectionOrCollectionChanged(object sender, EventArgs e)
        {
            if (sender is AudioItemViewModel)
            {
                var currentItem = (AudioItemViewModel)sender;
                bool isSelected = currentItem.IsSelected;

                foreach (var item in OutputListViewModel.ItemsList)
                {
                    item.IsSelected = false;
                }

                _selectedOutputList.Clear();

                if (isSelected)
                {
                    currentItem.IsSelected = isSelected;
                    _selectedOutputList.Add(currentItem);
                }
            }
        }

        #endregion

        #region Common routines

        private void InitOutputListCollection()
        {
            // A null AudioOutput leaves the list empty. The handler is still attached so later
            // selections are tracked.
            if (_profileWrapper.Rx300.AudioOutput != null)
            {
                foreach (var audioItem in _profileWrapper.Rx300.AudioOutput)
                    OutputListViewModel.ItemsList.Add(new AudioItemViewModel {DisplayValue = audioItem});
            }

            // The handler is attached after filling the list, so adding the initial items does not
            // go through it.
            OutputListViewModel.SelectionOrCollectionChanged += OnOutputSelectionOrCollectionChanged;
        }

        private void MoveOutputUp()
        {
            if (_selectedOutputList.Count > 0)
            {
                var selectedItem = _selectedOutputList.First();
                var index = OutputListViewModel.ItemsList.IndexOf(selectedItem);

                // The first item cannot move up. For example, the item at index 2 is removed and
                // reinserted at 1, which swaps it with the item above it.
                if (index > 0)
                {
                    OutputListViewModel.ItemsList.RemoveAt(index);
                    OutputListViewModel.ItemsList.Insert(index - 1, selectedItem);
                }
            }
        }

        private void MoveOutputDown()
        {
            if (_selectedOutputList.Count > 0)
            {
                var selectedItem = _selectedOutputList.First();
                var listLength = OutputListViewModel.ItemsList.Count;
                var index = OutputListViewModel.ItemsList.IndexOf(selectedItem);

                // In [A,B,C], moving A (index 0) removes it to give [B,C] and reinserts it at 1 to
                // give [B,A,C]. Moving C (index 2) fails the check 3 < 3 and does nothing.
                if (index + 1 < listLength)
                {
                    OutputListViewModel.ItemsList.RemoveAt(index);
                    OutputListViewModel.ItemsList.Insert(index + 1, selectedItem);
                }
            }
        }

        private void InitInputListCollection()
        {
            // This mirrors the output setup, and a null AudioInput leaves the input list empty.
            if (_profileWrapper.Rx300.AudioInput != null)
            {
                foreach (var audioItem in _profileWrapper.Rx300.AudioInput)
                    InputListViewModel.ItemsList.Add(new AudioItemViewModel {DisplayValue = audioItem});
            }

            InputListViewModel.SelectionOrCollectionChanged += OnInputSelectionOrCollectionChanged;
        }

        private void MoveInputUp()
        {
            if (_selectedInputList.Count > 0)
            {
                var selectedItem = _selectedInputList.First();
                var index = InputListViewModel.ItemsList.IndexOf(selectedItem);

                if (index > 0)
                {
                    // Removing and then reinserting moves the same object, so it stays the one
                    // held in _selectedInputList and can keep moving.
                    InputListViewModel.ItemsList.RemoveAt(index);
                    InputListViewModel.ItemsList.Insert(index - 1, selectedItem);
                }
            }
        }

        private void MoveInputDown()
        {
            if (_selectedInputList.Count > 0)
            {
                var selectedItem = _selectedInputList.First();
                var listLength = InputListViewModel.ItemsList.Count;
                var index = InputListViewModel.ItemsList.IndexOf(selectedItem);

                // The last input cannot move down, using the same index arithmetic as
                // MoveOutputDown.
                if (index + 1 < listLength)
                {
                    InputListViewModel.ItemsList.RemoveAt(index);
                    InputListViewModel.ItemsList.Insert(index + 1, selectedItem);
                }
            }
        }

        /// <summary>
        /// This records the current order and flag as the new baseline. It runs at the end of
        /// construction and after each save.
        /// </summary>
        private void SetInitialProperties()
        {
            _oldInputList = new List<IGroupsListViewItem>();
            foreach (var item in InputListViewModel.ItemsList)
            {
                _oldInputList.Add(item);
            }

            _oldOutputList = new List<IGroupsListViewItem>();
            foreach (var item in OutputListViewModel.ItemsList)
            {
                _oldOutputList.Add(item);
            }

            _oldIsShowAudioSourceButton = IsShowAudioSourceButton;
        }

        #endregion

        #region Methods

        protected override void WriteChanges()
        {
            // Each item is cast to AudioItemViewModel, which holds because the Init methods add
            // only that type. The list order becomes the saved device order.
            var inputListToWrite = InputListViewModel.ItemsList.Select(x => ((AudioItemViewModel)x).DisplayValue).ToList();
            var outputListToWrite = OutputListViewModel.ItemsList.Select(x => ((AudioItemViewModel)x).DisplayValue).ToList();

            // The output list is passed before the input list, which is the reverse of the order
            // in which they were built above.
            _profileWrapper.Rx300.SaveAudioSettings(outputListToWrite, inputListToWrite, IsShowAudioSourceButton);

            SetInitialProperties();
        }

        /// <summary>
        /// Returning true means the tab reports changes whenever it is asked, whatever was edited.
        /// </summary>
        public override bool IsModified()
        {
            return true;
        }

        public override bool IsValid()
        {
            return true;
        }

        #endregion

        /// <summary>
        /// The selection lists are created before the Init calls because the handlers attached
        /// there write to them. The snapshot is taken last, once both lists are filled.
        /// </summary>
        public Rx300ProfileAudioViewModel(ProfileWrapper profileWrapper)
        {
            TabCaption = "Audio";

            _profileWrapper = profileWrapper;
            IsShowAudioSourceButton = _profileWrapper.Rx300.IsShowAudioSourceButton;

            _selectedOutputList = new List<IGroupsListViewItem>();
            // Add and remove buttons are hidden, so the user can only reorder the existing
            // entries.
            OutputListViewModel = new GroupsListViewModel { AddRemoveButtonVisibility = Visibility.Collapsed, UpDownButtonVisibility = Visibility.Visible };
            InitOutputListCollection();

            OutputListViewModel.OnMoveUp += (s, e) =>
            {
                MoveOutputUp();
            };

            OutputListViewModel.OnMoveDown += (s, e) =>
            {
                MoveOutputDown();
            };

            _selectedInputList = new List<IGroupsListViewItem>();
            InputListViewModel = new GroupsListViewModel { AddRemoveButtonVisibility = Visibility.Collapsed, UpDownButtonVisibility = Visibility.Visible };
            InitInputListCollection();

            InputListViewModel.OnMoveUp += (s, e) =>
            {
                MoveInputUp();
            };

            InputListViewModel.OnMoveDown += (s, e) =>
            {
                MoveInputDown();
            };

            SetInitialProperties();
        }
    }
}
