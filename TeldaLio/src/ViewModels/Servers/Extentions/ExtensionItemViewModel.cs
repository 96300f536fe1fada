/*
 * Describes one premium feature tile. The constructor looks up a description and an icon path for
 * a feature type id in a shared static table, records the display name and the active flag, and
 * turns on the settings button only for the "HMON" type. The button handlers either show a fixed
 * purchase notice or raise OnNavigateToSettings, which the owning page subscribes to so it can
 * open the server settings.
 */
namespace TeldaLio.ViewModels.Servers.Extentions
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using TeldaLio.Utilites;
    using TeldaLio.Utilites.PageParamsAndValues;
    using TeldaLio.Views.Dialogs;
    using vSpaceConsoleCore;

    public class ExtensionItemViewModel : SimpleBaseViewModel
    {
        #region Static Fields:
        /// <summary>
        /// Keyed by feature type id, with "_NAME" and "_IMAGE" suffixed keys for the same id. The
        /// descriptions are read from application resources when the class is first used, so
        /// Application.Current must exist by then. The as string cast leaves null for any resource
        /// value that is not a string.
        /// </summary>
        public static Dictionary<string, string> FeatureDescriptionData = new Dictionary<string, string>
        {
            { "HMON", Application.Current.Resources["HealthMonitoringDescription"] as string},
            { "HMON_NAME", Application.Current.Resources["HealthMonitorName"] as string},
            { "HMON_IMAGE", "/Resources/Extensions/dashboard_icon_health.png" },

            { "VCAST", Application.Current.Resources["VCastDescription"] as string},
            { "VCAST_NAME", Application.Current.Resources["VCastMediaName"] as string},
            { "VCAST_IMAGE", "/Resources/Extensions/dashboard_icon_vcast.png" },

            { "VCASTMEDIASTRIAMING", Application.Current.Resources["MediaStreamingDescription"] as string},
            { "VCASTMEDIASTRIAMING_NAME", Application.Current.Resources["VCastMediaName"] as string},
            { "VCASTMEDIASTRIAMING_IMAGE", "/Resources/Extensions/dashboard_icon_vcast.png" },

            { "VCASTLEGACY", Application.Current.Resources["VCastLegacyStreamingDescription"] as string},
            { "VCASTLEGACY_NAME", Application.Current.Resources["VCastMojoName"] as string},
            { "VCASTLEGACY_IMAGE", "/Resources/Extensions/dashboard_icon_vcast.png" },
            
        };
        #endregion

        #region Public Properties:
        public bool IsActive { get; set; }
        public string ImagePath { get; set; }
        public string ExtensionName { get; set; }
        public string ExtensionProperty { get; set; }
        public bool IsHaveSettings { get; set; }
        public event EventHandler OnNavigateToSettings;

        /// <summary>
        /// Hidden rather than Collapsed, so a tile without settings keeps the same layout space as
        /// one with them.
        /// </summary>
        public Visibility ButtonsPanelVisibility
        {
            get { return IsHaveSettings ? Visibility.Visible : Visibility.Hidden; }
        }
        #endregion

        #region Public Methods:
        public void HowToByeButtonClick()
        {
            WarningDialogView.ShowWarningDialog(
                "Please, contact your GarroVia reseller or login to your GarroVia Management Portal to purchase the GarroVia Annual Maintenance Program (AMP).",
                "vSpace Console");
        }
        public void SettingsButtonClick()
        {
            // With no subscriber the null-conditional call does nothing.
            OnNavigateToSettings?.Invoke(this, EventArgs.Empty);
        }
        #endregion

        #region Constructors:
        /// <summary>
        /// TryGetValue leaves the out value null for an unknown TypeId, so an unlisted id gives an
        /// item with no description and no image rather than an exception. For example, "VCAST"
        /// gets the VCast description and the vcast icon path.
        /// </summary>
        public ExtensionItemViewModel(string TypeId, string Name, bool Active)
            : base()
        {
            this.ExtensionName = Name;
            string property;
            FeatureDescriptionData.TryGetValue(TypeId, out property);
            this.ExtensionProperty = property;
            string img;
            FeatureDescriptionData.TryGetValue(TypeId + "_IMAGE", out img);
            this.ImagePath = img;
            this.IsActive = Active;
            if (TypeId == "HMON")
                this.IsHaveSettings = true;
            else
                this.IsHaveSettings = false;
        }
        #endregion
    }
}
