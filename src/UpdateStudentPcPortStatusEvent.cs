/// <summary>
/// 学生电脑串口的状态，由串口线程投到主线程。打开时 msg 为 "Connected : " 加端口名，
/// SerialPortManager 把其他内容都当作未连接。
/// </summary>
public class UpdateStudentPcPortStatusEvent : BaseEvent
{
    public string msg;
    public readonly int protoid = 1572;

    public UpdateStudentPcPortStatusEvent(string _msg)
        : base(1572)
    {
        msg = _msg;
    }
}
