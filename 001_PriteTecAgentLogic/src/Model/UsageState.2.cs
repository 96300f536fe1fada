namespace PriteTec.Agent.Logic.Model
{
    /// <summary>
    /// Whether a measured usage is within its threshold.
    /// </summary>
    public enum UsageStateValue
    {
        OK,ALERT
    }

    public enum AccountState {
        unknown, active, connected, disconnected
    }

    public enum AccountType {
        unknown, local, terminal, vspace
    }
}
