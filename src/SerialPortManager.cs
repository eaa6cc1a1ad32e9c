/*
 * Keeps a main-thread flag for the student-PC port. The constructor runs on the first Instance
 * access and subscribes to event 1572 on MainLoop.
 */
using System;

/// <summary>
/// 主线程上学生电脑串口的状态。端口由 SerialPortThread 自己查找和打开，状态以 1572 号事件报来。
/// </summary>
public class SerialPortManager
{
    private bool m_isConnected;
    private INotifier notifier;
    public bool IsConnected
    {
        get { return m_isConnected; }
    }

    static SerialPortManager m_Ins;

    public static SerialPortManager Instance
    {
        get
        {
            if (m_Ins == null)
            {
                m_Ins = new SerialPortManager();
            }
            return m_Ins;
        }
    }

    private SerialPortManager()
    {
        Debuger.Log(DebugLogEnum.GAMESERVICE, "SerialPortManager");
        m_isConnected = false;
        notifier = new Notifier(ThreadPool.MainLoop);
        notifier.AddEvent(1572, new Action<UpdateStudentPcPortStatusEvent>(OnUpdatePortStatus));
    }

    private void OnUpdatePortStatus(UpdateStudentPcPortStatusEvent ev)
    {
        // SerialPortThread posts "Connected : COMx", "OpenFailed: COMx" or "Disconnected : COMx";
        // only the first sets the flag.
        m_isConnected = ev.msg.StartsWith("Connected");
    }
}
