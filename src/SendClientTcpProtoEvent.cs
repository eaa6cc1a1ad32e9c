/// <summary>
/// A whole frame, header and payload, for the network thread to write to the TCP stream.
/// </summary>
public class SendClientTcpProtoEvent : BaseEvent
{
    public byte[] data;
    public readonly int protoid = 1502;

    public SendClientTcpProtoEvent()
        : base(1502)
    {
    }
}
