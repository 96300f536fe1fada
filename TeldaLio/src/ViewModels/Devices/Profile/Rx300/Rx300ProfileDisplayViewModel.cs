using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using TeldaLio.Models;

namespace TeldaLio.ViewModels.Devices.Profile.Rx300
{
    /// <summary>
    /// Display tab of the Rx300 family: extend or mirror, the resolutions, where the secondary
    /// display sits, and the sleep timeout. The multi-display part is open in vSpace (thin) mode
    /// only.
    /// </summary>
    public class Rx300ProfileDisplayViewModel : ProfileOptionTab
    {
        private ProfileWrapper _profileWrapper;
        private bool _isThinMode;

        public static readonly string[] Resolutions = { "Automatic", "1024x768", "1280x720", "1280x1024", "1366x768", "1440x900", "1600x900", "1680x1050", "1920x1080", "1920x1200", "2560x1440", "3840x2160" };

        /// <summary>
        /// Secondary display position, as stored, to the text shown.
        /// </summary>
        public Dictionary<string, string> SecondaryDisplayPositions { get; } = new Dictionary<string, string>
        {
            { "right", "Right of primary" }, { "left", "Left of primary" }, { "top", "Above primary" }, { "bottom", "Below primary" }
        };

        public ObservableCollection<string> ResolutionsCollection { get; set; }

        public bool IsMirrorDisplay { get; set; }

        public bool IsExtendDisplay
        {
            get { return !IsMirrorDisplay; }
            set { IsMirrorDisplay = !value; }
        }

        public string PrimaryDisplayResolution { get; set; }
        public string SecondaryDisplayResolution { get; set; }
        public string MirrorDisplayResolution { get; set; }
        public string SelectedSecondaryDisplayPosition { get; set; }

        public Dictionary<int, string> SleepIfIdleForDictionary { get; set; }
        public KeyValuePair<int, string> SelectedSleepIfIdle { get; set; }

        public bool IsThinMode
        {
            get { return _isThinMode; }
            set
            {
                _isThinMode = value;
                OnPropertyChanged("IsThinMode");
            }
        }

        /// <summary>
        /// Follows the mode picked on the general tab.
        /// </summary>
        public void OnThinModeChanged(object sender, EventArgs e)
        {
            IsThinMode = !((Rx300ProfileGeneralViewModel)sender).IsApplicationMode;
        }

        /// <summary>
        /// Writes display settings with the secondary position given as stored text: right and
        /// bottom put the primary display first, right and left place them side by side.
        /// </summary>
        public static void SaveDisplaySettings(ProfileWrapper profileWrapper, string position, bool mirror, string primary, string secondary, string mirrorResolution, int idleTimeout)
        {
            bool first = position == "right" || position == "bottom";
            bool horizontal = position == "right" || position == "left";
            profileWrapper.SaveDisplaySettings(first, horizontal, mirror, primary, secondary, mirrorResolution, idleTimeout);
        }

        protected override void WriteChanges()
        {
            SaveDisplaySettings(_profileWrapper, SelectedSecondaryDisplayPosition, IsMirrorDisplay, PrimaryDisplayResolution, SecondaryDisplayResolution, MirrorDisplayResolution, SelectedSleepIfIdle.Key);
        }

        public Rx300ProfileDisplayViewModel(ProfileWrapper profileWrapper)
        {
            _profileWrapper = profileWrapper;
            TabCaption = "Display";

            _isThinMode = profileWrapper.GetOperationMode() != "application";
            IsMirrorDisplay = profileWrapper.GetMirrorDisplay() == "mirror";
            PrimaryDisplayResolution = profileWrapper.GetPrimaryDisplayResolution() ?? Resolutions[0];
            SecondaryDisplayResolution = profileWrapper.GetSecondaryDisplayResolution() ?? Resolutions[0];
            MirrorDisplayResolution = PrimaryDisplayResolution;

            // A stored resolution missing from the list is added so it stays selectable.
            ResolutionsCollection = new ObservableCollection<string>(Resolutions);
            foreach (var resolution in new[] { PrimaryDisplayResolution, SecondaryDisplayResolution })
                if (!ResolutionsCollection.Contains(resolution))
                    ResolutionsCollection.Add(resolution);

            SelectedSecondaryDisplayPosition = SecondaryDisplayPositions.ContainsKey(profileWrapper.GetSecondaryDisplayPosition() ?? "") ? profileWrapper.GetSecondaryDisplayPosition() : "right";

            SleepIfIdleForDictionary = ProfileWrapper.SleepIfIdleTimeouts;
            int timeout = (int)profileWrapper.GetScreenSaverTimeout();
            SelectedSleepIfIdle = SleepIfIdleForDictionary.ContainsKey(timeout) ? SleepIfIdleForDictionary.First(x => x.Key == timeout) : SleepIfIdleForDictionary.FirstOrDefault();
        }
    }
}
