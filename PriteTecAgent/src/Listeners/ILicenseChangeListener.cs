/*
 * Declares a callback that receives the license state as a single boolean.
 */
namespace PriteTec.Agent.Listeners
{
    public interface ILicenseChangeListener
    {
        void OnChange(bool license);
    }
}
