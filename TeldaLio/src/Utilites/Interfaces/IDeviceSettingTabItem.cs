/*
 * Settings tab contract: a caption, modified and validity checks, and a save.
 */
namespace TeldaLio.Utilites.Interfaces
{
    public interface IDeviceSettingTabItem
    {
        string TabCaption { get; set; }
        bool IsModified();
        bool IsValid();
        void Save();
    }
}
