/*
 * Declares a callback that receives an agent configuration record as its argument.
 */
using PriteTec.Common.Db.Records;

namespace PriteTec.Agent.Listeners
{
    public interface IConfigChangeListener
    {
        void OnChange(AgentConfigRecord configRecord);
    }
}
