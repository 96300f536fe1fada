/*
 * List item for a custom performance profile, built from an id and name pair whose key becomes
 * ProfileId and whose value becomes the display text.
 */
using System.Collections.Generic;
using System.Windows.Input;

namespace TeldaLio.ViewModels.Common
{
    public class CustomPerfomanceProfileItemViewModel : BaseGroupItemViewModel
    {
        public KeyValuePair<uint, string> PerformanceProfile { get; }
        public uint ProfileId => PerformanceProfile.Key;

        public CustomPerfomanceProfileItemViewModel(KeyValuePair<uint, string> Profile)
        {
            PerformanceProfile = Profile;
            DisplayValue = PerformanceProfile.Value;
        }
    }
}
