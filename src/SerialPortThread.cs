using System;
using System.IO.Ports;
using System.Threading;
using System.Runtime.InteropServices;

/// <summary>
/// 学生电脑串口子线程：把 SendStudentPcProtoEvent 的 0xA5 帧写到串口，把收到的 0xA5 帧以
/// ProtoDef.StudentPCToClient 投到主线程。帧格式见 CommunicationCompiler。
/// </summary>
public class SerialPortThread : WorkerThread
{
    /// <summary>
    /// Null whenever no port is open. OnCheckDeviceNodes opens the port on the next one-second
    /// tick when this is null.
    /// </summary>
    private SerialPort m_curPort = null;
    /// <summary>
    /// Number of valid bytes at the start of m_cache. Each consumed frame is shifted out, so a
    /// frame always begins at index 0.
    /// </summary>
    private int m_len;
    //student_pc_usb
    [DllImport("DeviceInfo")]
    public static extern int GetStudentPCSerialPort();

    /// <summary>
    /// Receive buffer. A frame longer than this is rejected as a false start.
    /// </summary>
    private byte[] m_cache = new byte[10240];
    private DateTime m_lastTime = DateTime.Now;

    public SerialPortThread(EventLoop loop) : base(loop)
    {
    }

    /// <summary>
    /// One loop owns the port: it runs the once-per-second device check, dispatches queued events,
    /// and reads serial data only when the queue is empty.
    /// </summary>
    protected override void WorkerProc()
    {
        Debuger.Log(DebugLogEnum.GAMESERVICE, " Student PC Serial Port Start");

        m_loop.AddEvent(1571, new Action<SendStudentPcProtoEvent>(OnSendProto));

        BaseEvent ev = null;
        bool bQuit = false;
        while (!bQuit)
        {
            try
            {
                OnTimeTick();

                ev = m_loop.GetEvent();

                if (ev == null)
                {
                    OnDataReceive();
                    Thread.Sleep(2);
                    continue;
                }

                if (ev.id == 1000)
                {
                    ClosePort();
                    bQuit = true;
                    break;
                }
                this.m_loop.SendEvent(ev);
            }
            catch
            {
            }
        }
        Debuger.Log(DebugLogEnum.GAMESERVICE, "StudentPCPortThread Exit");
    }

    private void OnTimeTick()
    {
        DateTime now = DateTime.Now;
        double msDiff = (now - m_lastTime).TotalMilliseconds;
        if (msDiff > 1000.0)
        {
            m_lastTime = now;
            OnCheckDeviceNodes();
        }
    }

    private void OnCheckDeviceNodes()
    {
        // -1 means no student PC is present.
        int portnum = SerialPortThread.GetStudentPCSerialPort();
        if (m_curPort != null && portnum == -1)
        {
            ClosePort();
            return;
        }
        if (m_curPort == null && portnum != -1)
        {
            OpenPort("COM" + portnum);
        }
    }

    private void OpenPort(string portname)
    {
        try
        {
            m_curPort = new SerialPort(portname);
            m_curPort.BaudRate = 115200;
            m_curPort.DataBits = 8;
            m_curPort.Parity = Parity.None;
            m_curPort.StopBits = StopBits.One;
            m_curPort.ReadTimeout = 30;
            m_curPort.WriteTimeout = 30;
            m_curPort.Open();
            m_len = 0;
            ThreadPool.MainLoop.PostEvent(new UpdateStudentPcPortStatusEvent("Connected : " + portname));
        }
        catch (Exception e)
        {
            Debuger.Log(DebugLogEnum.GAMESERVICE, e.Message);
            if (m_curPort != null)
            {
                m_curPort.Dispose();
            }
            m_curPort = null;
            ThreadPool.MainLoop.PostEvent(new UpdateStudentPcPortStatusEvent("OpenFailed: " + portname));
        }
    }

    private void ClosePort()
    {
        if (m_curPort == null)
        {
            return;
        }

        string portName = m_curPort.PortName;
        try
        {
            if (m_curPort.IsOpen)
            {
                m_curPort.Close();
            }
            m_curPort.Dispose();
        }
        catch
        {
        }
        m_curPort = null;

        ThreadPool.MainLoop.PostEvent(new UpdateStudentPcPortStatusEvent("Disconnected : " + portName));
    }

    /// <summary>
    /// ev.data is a whole frame. It is dropped while no port is open.
    /// </summary>
    private void OnSendProto(SendStudentPcProtoEvent ev)
    {
        try
        {
            if (m_curPort != null && m_curPort.IsOpen)
            {
                m_curPort.Write(ev.data, 0, ev.data.Length);
            }
        }
        catch
        {
            this.ClosePort();
        }
    }

    private void OnDataReceive()
    {
        try
        {
            if (m_curPort == null || !m_curPort.IsOpen)
            {
                return;
            }
            int dataLength = m_curPort.Read(m_cache, m_len, m_cache.Length - m_len);
            if (dataLength == 0)
            {
                return;
            }
            m_len += dataLength;
            SearchPackage();
        }
        catch (TimeoutException)
        {
            // No data on an idle link.
        }
        catch
        {
            m_len = 0;
            this.ClosePort();
        }
    }

    /// <summary>
    /// Extracts every complete frame in m_cache: 0xA5, the data length n (2 bytes), the sequence
    /// number, the CRC8 of bytes 0–3, the command id (2 bytes), n data bytes, and the CRC16 of all
    /// that, low byte first. The command id and the data go to the main loop as a
    /// CommunicationByteData. Returns once less than a full frame remains.
    /// </summary>
    private void SearchPackage()
    {
        // 5 header bytes, 2 for the command id and 2 for the CRC16.
        while (m_len >= 9)
        {
            if (m_cache[0] != 0xA5 || CRCCheck_VideoSerialPort.GetCRC8(m_cache, 4) != m_cache[4])
            {
                RelocateHeader();
                continue;
            }

            int sz = (m_cache[1] | (m_cache[2] << 8)) + 9;
            if (sz > m_cache.Length)
            {
                RelocateHeader();
                continue;
            }
            if (m_len < sz)
            {
                return;
            }

            ushort crc = CRCCheck_VideoSerialPort.GetCRC16(m_cache, sz - 2);
            if ((crc & 0xFF) == m_cache[sz - 2] && ((crc >> 8) & 0xFF) == m_cache[sz - 1])
            {
                // From the command id up to the CRC16.
                byte[] proto_data = new byte[sz - 7];
                Array.Copy(m_cache, 5, proto_data, 0, sz - 7);

                RecvProtoEvent ev = new RecvProtoEvent(ProtoDef.StudentPCToClient);
                ev.proto = ProtoManager.BytesToStruct(proto_data, 0, ProtoDef.GetType(ProtoDef.StudentPCToClient));
                ThreadPool.MainLoop.PostEvent(ev);
            }

            // A frame with a bad CRC16 is dropped whole.
            Array.Copy(m_cache, sz, m_cache, 0, m_len - sz);
            m_len -= sz;
        }
    }

    /// <summary>
    /// Drops byte 0 and everything up to the next 0xA5, or empties the buffer if none is found.
    /// </summary>
    private void RelocateHeader()
    {
        int i = 1;
        for (; i < m_len; i++)
        {
            if (m_cache[i] == 0xA5)
                break;
        }
        Array.Copy(m_cache, i, m_cache, 0, m_len - i);
        m_len -= i;
    }
}
