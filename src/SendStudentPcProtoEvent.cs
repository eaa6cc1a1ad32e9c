/// <summary>
/// A whole 0xA5 frame for the student-PC serial thread to write to its port.
/// </summary>
public class SendStudentPcProtoEvent : BaseEvent
{
    public byte[] data;
    public readonly int protoid = 1571;

    public SendStudentPcProtoEvent(byte[] _data)
        : base(1571)
    {
        data = _data;
    }
}
