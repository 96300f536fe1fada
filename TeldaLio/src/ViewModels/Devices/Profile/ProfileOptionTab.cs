/*
 * Base class for a profile settings tab, exposing a caption and an apply-button visibility.
 */
using System.Windows;
using TeldaLio.Utilites;

namespace TeldaLio.ViewModels.Devices.Profile
{
    public abstract class ProfileOptionTab : SimpleBaseViewModel, TeldaLio.Utilites.Interfaces.IDeviceSettingTabItem
    {
        public string TabCaption { get; set; }

        public Visibility ApplyButtonVisibility { get; set; }

        /// <summary>
        /// IsModified and IsValid both default to true, so a subclass that overrides only
        /// WriteChanges writes on every Save.
        /// </summary>
        public virtual bool IsModified()
        {
            return true;
        }

        public virtual bool IsValid()
        {
            return true;
        }

        protected virtual void WriteChanges()
        {
        }

        /// <summary>
        /// Writes only when the tab is both valid and modified.
        /// </summary>
        public void Save()
        {
            if (IsValid() && IsModified())
                WriteChanges();
        }

        protected ProfileOptionTab()
        {
            ApplyButtonVisibility = Visibility.Visible;
        }
    }
}
