/// <summary>
/// Sent on the main loop when the connection to the server is closed.
/// </summary>
public class ResetAllModuleEvent : BaseEvent
{
    public readonly int protoid = 506;

    public ResetAllModuleEvent()
        : base(506)
    {
    }
}
