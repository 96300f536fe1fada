/*
 * Empty base class for the services; it declares no members.
 */
namespace PriteTec.Agent.Logic.Service
{
    public class AbsService
    {
    }
}
