/*
 * Declares a callback that receives an alert as a JSON string.
 */
namespace PriteTec.Agent.Listeners
{
    public interface IAlertListener
    {
        void Alert(string jsonStr);
    }
}
