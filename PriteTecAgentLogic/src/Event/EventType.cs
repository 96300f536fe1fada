/*
 * Names the three kinds of agent event: alert, info and monitor.
 */
namespace PriteTec.Agent.Logic.Event
{
    public enum EventType
    {
        ALERT, INFO, MONITOR
    }
}
