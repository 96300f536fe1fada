using System;
using TeldaLio.Navigation.BreadCrumbs.ViewModels;

namespace TeldaLio.ViewModels.Servers.Settings
{
    /// <summary>
    /// Base class for server settings
    /// </summary>
    public class BaseServerSettingsViewModel : DisposableBaseViewModel
    {
        /// <summary>
        /// Method is used for server settings that require executing some code
        /// once changed
        /// </summary>
        public void ChangePropertyValue<T>(ref T OldValue, T NewValue, VoidDelegate Delegate)
        {
            // The delegate runs only when the value really changes. Calling Equals on a null old
            // value throws for reference types.
            if (!OldValue.Equals(NewValue))
            {
                OldValue = NewValue;
                Delegate?.Invoke();
            }
        }

        // void delegate
        public delegate void VoidDelegate();
    }
}
