/*
 * Event types for the client network lifecycle, with ids 1504 to 1508. Each one passes its id to
 * BaseEvent and repeats it in a read-only protoid field. UINetThread posts 1504 and 1505 to the
 * main loop. It handles 1506 to 1508 on its own loop, where they start and stop UDP listening and
 * carry an asynchronous TCP connect result.
 */
using System.Net.Sockets;

public class ConnectClientTcpSuccssEvent : BaseEvent
{
    public TcpClient client;
    public  readonly int protoid = 1504;
    public ConnectClientTcpSuccssEvent()
        :base(1504)
    {

    }

    public ConnectClientTcpSuccssEvent(TcpClient _tcp)
            : base(1504)
    {
        client = _tcp;
    }
}

public class CloseClientTcpSuccess : BaseEvent
{
    public readonly int protoid = 1505;

    public CloseClientTcpSuccess()
            : base(1505)
    {

    }
}

public class StartClientUdpListenEvent : BaseEvent
{
    public readonly int protoid = 1506;

    public StartClientUdpListenEvent()
            : base(1506)
    {

    }
}

public class StopClientUdpListenEvent : BaseEvent
{
    public readonly int protoid = 1507;

    public StopClientUdpListenEvent()
            : base(1507)
    {

    }
}


public class ClientConnectIAsyncResultEvent : BaseEvent
{
    /// <summary>
    /// Holds the handle from BeginConnect so that OnConnectResult can check IsCompleted.
    /// </summary>
    public System.IAsyncResult result;
    public readonly int protoid = 1508;
    public ClientConnectIAsyncResultEvent()
            : base(1508)
    {

    }

    public ClientConnectIAsyncResultEvent(System.IAsyncResult _res)
            : base(1508)
    {
        result = _res;
    }
}
