/// <summary>
/// A message received from the server or a serial device, posted to MainLoop under its protocol
/// id. header is the frame's header (ProtoClientHeader from the network, T_V1_HEADER from the
/// video serial port); proto is the decoded message, or null when ProtoDef does not know the id.
/// </summary>
public class RecvProtoEvent : BaseEvent
{
    public object header;
    public object proto;

    public RecvProtoEvent(int protoid)
        : base(protoid)
    {
    }
}
