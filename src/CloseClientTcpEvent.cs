/// <summary>
/// Event without payload whose id 1503 selects its EventLoop handlers.
/// </summary>
public class CloseClientTcpEvent : BaseEvent
{
    public readonly int protoid = 1503;

    public CloseClientTcpEvent()
        : base(1503)
    {
    }
}
