/*
 * Maps each device-profile tab view model to the data template set on the matching property,
 * covering the general profile pages and the Rx300 pages; any unlisted item gets null. The type
 * tests run in order and the first match wins, so if one view model type derives from another, the
 * derived check must come first.
 */
using System.Windows;
using System.Windows.Controls;
using TeldaLio.ViewModels.Devices.Profile;
using TeldaLio.ViewModels.Devices.Profile.Rx300;

namespace TeldaLio.Styles.TemplateSelectors
{
    public class DeviceSettingsTabTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // ProfileInformationViewModel maps to DeviceInfoDataTemplate and
            // ProfileConnectionOptionsViewModel to ConnectionOptionDataTemplate.
            // Rx300AboutViewModel uses Rx300ProfileAboutDataTemplate, and the other branches use
            // the template named after their view model.
            if (item is ProfileInformationViewModel)
            {
                return DeviceInfoDataTemplate;
            }
            else if (item is ProfileConnectionOptionsViewModel)
            {
                return ConnectionOptionDataTemplate;
            }
            else if (item is ProfileServerGroupsViewModel)
            {
                return ProfileServerGroupsDataTemplate;
            }
            else if (item is ProfileLoginViewModel)
            {
                return ProfileLoginDataTemplate;
            }
            else if (item is ProfilePasswordViewModel)
            {
                return ProfilePasswordDataTemplate;
            }
            else if (item is ProfileUpdateViewModel)
            {
                return ProfileUpdateDataTemplate;
            }
            else if (item is ProfileNetworkViewModel)
            {
                return ProfileNetworkDataTemplate;
            }
            else if (item is Rx300ProfileGeneralViewModel)
            {
                return Rx300ProfileGeneralDataTemplate;
            }
            else if (item is Rx300ProfileConnectionOptionsViewModel)
            {
                return Rx300ProfileConnectionOptionsDataTemplate;
            }
            else if (item is Rx300ProfileServerGroupsViewModel)
            {
                return Rx300ProfileServerGroupsDataTemplate;
            }
            else if (item is Rx300ProfileKioskModeViewModel)
            {
                return Rx300ProfileKioskModeDataTemplate;
            }
            else if (item is Rx300ProfileDisplayViewModel)
            {
                return Rx300ProfileDisplayDataTemplate;
            }
            else if (item is Rx300ProfileAudioViewModel)
            {
                return Rx300ProfileAudioDataTemplate;
            }
            else if (item is Rx300AboutViewModel)
            {
                return Rx300ProfileAboutDataTemplate;
            }

            // Null is also returned for a null item, because no "is" test matches null.
            return null;
        }

        /// <summary>
        /// A template property that is left unset makes its branch return null.
        /// </summary>
        public DataTemplate DeviceInfoDataTemplate { get; set; }

        public DataTemplate ConnectionOptionDataTemplate { get; set; }

        public DataTemplate ProfileServerGroupsDataTemplate { get; set; }

        public DataTemplate ProfileLoginDataTemplate { get; set; }

        public DataTemplate ProfilePasswordDataTemplate { get; set; }

        public DataTemplate ProfileUpdateDataTemplate { get; set; }

        public DataTemplate ProfileNetworkDataTemplate { get; set; }

        public DataTemplate Rx300ProfileGeneralDataTemplate { get; set; }

        public DataTemplate Rx300ProfileConnectionOptionsDataTemplate { get; set; }

        public DataTemplate Rx300ProfileServerGroupsDataTemplate { get; set; }

        public DataTemplate Rx300ProfileKioskModeDataTemplate { get; set; }

        public DataTemplate Rx300ProfileDisplayDataTemplate { get; set; }

        public DataTemplate Rx300ProfileAudioDataTemplate { get; set; }

        public DataTemplate Rx300NetworkDataTemplate { get; set; }

        public DataTemplate Rx300ProfileAboutDataTemplate { get; set; }
    }
}
