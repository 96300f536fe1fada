namespace TeldaLio.Utilites.Interfaces
{
    /// <summary>
    /// Header shown above the tabs of a device settings page.
    /// </summary>
    public interface IDeviceSettingsHeader
    {
        string ProfileName { get; set; }
    }
}
