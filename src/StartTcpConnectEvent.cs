/// <summary>
/// Event 1501 carrying an ip string and a port number.
/// </summary>
public class StartTcpConnectEvent : BaseEvent
{
    public string ip;
    public int port;
    public readonly int protoid = 1501;

    public StartTcpConnectEvent()
        : base(1501)
    {
    }
}
