/*
 * Runs a worker thread that owns one serial port to a video device, sending framed commands and
 * turning received frames into events for the main loop. WorkerProc registers the event handlers
 * and then loops: OnTimeTick checks once a second whether the device port appeared or vanished and
 * sends a heartbeat, and queued events are dispatched. When the queue is empty, OnDataReceive
 * reads bytes into m_cache for SearchPackage to split into frames. Outgoing messages are built
 * with header and CRCs by SendVideoProto and written by SendProto, and port status changes go to
 * ThreadPool.MainLoop as text events.
 */
using System;
using System.Collections;
using UnityEngine;
using System.IO;
using System.IO.Ports;
using System.Threading;
using System.Runtime.InteropServices;

/// <summary>
/// 图片流传输子线程
/// </summary>
public class VideoSerialPortThread : WorkerThread
{
    /// <summary>
    /// Null whenever no port is open. OpenPort sets it, ClosePort clears it, and the receive and
    /// send paths check it first.
    /// </summary>
    private SerialPort m_curPort = null;
    /// <summary>
    /// Number of valid bytes at the start of m_cache. SearchPackage removes consumed frames from
    /// the front and shifts the rest down.
    /// </summary>
    private int m_len;
    //video_usb
    [DllImport("DeviceInfo")]
    public static extern int GetVideoSerialPort();

    /// <summary>
    /// Receive buffer; a frame whose declared length exceeds its 10240 bytes is rejected as a bad
    /// header.
    /// </summary>
    private byte[] m_cache = new byte[10240];
    /// <summary>
    /// Held for the whole read-and-parse step so that m_cache and m_len are not changed by two
    /// readers at once.
    /// </summary>
    private object m_lockCache = new object();
    private DateTime m_lastTime = DateTime.Now;

    public VideoSerialPortThread(EventLoop loop) : base(loop)
    {
    }
    protected override void WorkerProc()
    {
        Debuger.Log(DebugLogEnum.GAMESERVICE, " Video Serial Port Start");
        
        // The handlers registered here run when m_loop.SendEvent is given an event of the matching
        // id.
        m_loop.AddEvent(1561, new Action<VideoOpenSerialPortEvent>(OnOpenPort));
        m_loop.AddEvent(1562, new Action<VideoCloseSerialPortEvent>(OnClosePort));
        m_loop.AddEvent(1563, new Action<VideoSendSerialProtoEvent>(OnSendProto));
        m_loop.AddEvent(1565, new Action<SendOpenAutoIPEvent>(OnVideoOpenAutoIP));
        m_loop.AddEvent(1567, new Action<SendOpenNDISaverEvent>(OnOpenNDISaver));
        m_loop.AddEvent(1566, new Action<SendTCInputStatusEvent>(OnSendInputStatus));


        BaseEvent ev = null;
        bool bQuit = false;
        while (!bQuit)
        {
            // Any exception from a handler or from the tick is swallowed, so the loop keeps
            // running.
            try
            {
                //获取事件
                OnTimeTick();

                // OnTimeTick has already run on this pass, so the device check and heartbeat keep
                // their one-second pace whether or not events are waiting.
                ev = m_loop.GetEvent();

                // Serial input is polled only when no event is waiting, and the thread then sleeps
                // 2 ms so an idle loop does not spin.
                if (ev == null)
                {
                    OnDataReceive();
                    Thread.Sleep(2);
                    continue;
                }

                // Event id 1000 ends the thread after closing the port; every other event is
                // passed to m_loop.SendEvent.
                if (ev.id == 1000)
                {
                    OnQuitThread();
                    bQuit = true;
                    break;
                }
                this.m_loop.SendEvent(ev);
            }
            catch
            {
            }
        }
        Debuger.Log(DebugLogEnum.GAMESERVICE, "VideoPortThread Exit");
    }
    /// <summary>
    /// Wraps ev.input with command 0x0304 and encodes it with
    /// CommunicationCompiler.Encoder_A5_WithTail. The result is sent as the payload of a frame
    /// addressed to the VISION device's RECEIVER_V3 module instead of the fixed default receiver.
    /// </summary>
    private void OnSendInputStatus(SendTCInputStatusEvent ev)
    {
        TCCommunicationByteData data = new TCCommunicationByteData();
        data.input = ev.input;
        data.cmd = 0x0304;
        byte[] package = CommunicationCompiler.Encoder_A5_WithTail(data);
        this.SendVideoProto(0x09, Video2019Cmd.CMD_ID_TC_INPUT_STATUS, 0x00, package, (ushort)package.Length, (int)Video2019Cmd.DEVICE_TYPE.VISION, (int)Video2019Cmd.MODULE_ID_VISION_CMD_APP.RECEIVER_V3);
    }

    //开启自瞄
    private void OnVideoOpenAutoIP(SendOpenAutoIPEvent ev)
    {
        // Starts Config/AutoIP.exe under ev.path with no window. Closing looks the process up by
        // name, and ProcessName leaves out the .exe extension.
        if (ev.isOpen)
        {
            System.Diagnostics.Process process = new System.Diagnostics.Process();
            process.EnableRaisingEvents = false;
            process.StartInfo.FileName = Path.Combine(ev.path, "Config/AutoIP.exe");
            process.StartInfo.CreateNoWindow = true;
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.RedirectStandardOutput = true;
            process.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
            process.Start();
        }
        else
        {
            closeProc("AutoIP");
        }
    }

    private void OnOpenNDISaver(SendOpenNDISaverEvent ev)
    {
    }
    /// <summary>
    /// Every running process whose ProcessName equals ProcName exactly is asked to close its main
    /// window. It is killed if that request returns false, which CloseMainWindow does for a process
    /// without a main window. Returns true if at least one process matched.
    /// </summary>
    private bool closeProc(string ProcName)
    {
        bool hasClose = false;
        //returns all processes(program) ArrayList
        ArrayList RunPro = new ArrayList();
        String processName = "";
        System.Diagnostics.Process[] proc = System.Diagnostics.Process.GetProcesses();
        foreach (System.Diagnostics.Process process in proc)
        {
            processName = process.ProcessName;
            //returns all processes(program) ArrayList
            RunPro.Add(processName);
            if (processName == ProcName)
            {
                if (!process.CloseMainWindow())
                {
                    process.Kill();
                }
                hasClose = true;
            }
        }
        return hasClose;
    }

    private void OnQuitThread()
    {
        this.ClosePort();
    }

    /// <summary>
    /// Fires when more than 1000 ms have passed since m_lastTime, then restarts the count from now:
    /// a pass at 1001 ms fires, and the next firing needs a pass after 2001 ms. The port check runs
    /// before the heartbeat, so a port opened on this tick receives it. With no port open,
    /// SendProto drops the heartbeat.
    /// </summary>
    private void OnTimeTick()
    {
        DateTime now = DateTime.Now;
        double msDiff = (now - m_lastTime).TotalMilliseconds;
        if (msDiff > 1000.0)
        {
            m_lastTime = now;
            OnCheckDeviceNodes();

            this.SendVideoProto(0x09, Video2019Cmd.CMD_ID_HEART_BEAT, 0x0000, null, 0);
        }
    }
    /// <summary>
    /// Serializes the struct and maps its proto id to the device command id. The frame goes to the
    /// default receiver of the five-argument overload.
    /// </summary>
    private void OnSendProto(VideoSendSerialProtoEvent ev )
    {
        byte[] package = ProtoManager.StructToBytes(ev.proto);
        ushort cmd_id = (ushort)Video2019ProtoIDConvertor.GetVideoCmdID(ev.proto_id);
        this.SendVideoProto((byte)Video2019Cmd.UartCmdSetType.ROBOT_GO_2019, cmd_id, 0x0000, package, (ushort)package.Length);
    }

    /// <summary>
    /// Writes only to an open port. A failed write, including one exceeding the 30 ms write
    /// timeout, closes the port, and the next OnCheckDeviceNodes reopens it if the device is still
    /// present.
    /// </summary>
    private void SendProto(byte[] package)
    {
        try
        {
            if (m_curPort != null && m_curPort.IsOpen)
            {
                m_curPort.Write(package, 0, package.Length);
            }
        }
        catch
        {
            this.ClosePort();
        }
    }
    private void OnOpenPort(VideoOpenSerialPortEvent ev)
    {
        string portname = ev.portname;
        OpenPort(portname);
    }

    /// <summary>
    /// Any port already held is closed first, so only one is open at a time. The number is read
    /// from everything after the first three characters, so "COM7" parses to 7. A non-numeric
    /// suffix, or a name of three characters or fewer, throws into the catch, which reports
    /// OpenFailed.
    /// </summary>
    private void OpenPort(string portname)
    {
        if (m_curPort != null)
            ClosePort();

        try
        {
            String validPortName = portname;
            int portNumber = Int32.Parse(portname.Substring(3));
            if (portNumber >= 10)
            {
                validPortName = portname;
            }
            m_curPort = new SerialPort(validPortName);
            m_curPort.BaudRate = 921600 * 1;
            m_curPort.DataBits = 8;
            m_curPort.Parity = Parity.None;
            m_curPort.StopBits = StopBits.One;
            // The 30 ms read timeout keeps each polling Read in OnDataReceive short when no data
            // arrives.
            m_curPort.ReadTimeout = 30;
            m_curPort.WriteTimeout = 30;    // 增加Write超时
            Thread.Sleep(100);
            m_curPort.Open();
            ThreadPool.MainLoop.PostEvent(new VideoUpdateSerialPortStatusEvent("Connected : " + portname));
        }
        catch (Exception e)
        {
            Debuger.Log(DebugLogEnum.GAMESERVICE, e.Message);
            Debuger.Log(DebugLogEnum.GAMESERVICE, e.StackTrace);
            // A port that was created but not opened is closed and disposed, so m_curPort ends up
            // null and the next device check can retry.
            if (m_curPort != null)
            {
                m_curPort.Close();
                m_curPort.Dispose();
            }
            m_curPort = null;
            ThreadPool.MainLoop.PostEvent(new VideoUpdateSerialPortStatusEvent("OpenFailed: " + portname));
        }
    }

    private void M_curPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
    {
        this.OnDataReceive();
    }
    /// <summary>
    /// Reads at most 1024 bytes and never more than the space left in m_cache, so with m_len at
    /// 9800 only 440 bytes fit. The new bytes are appended after m_len, and SearchPackage then
    /// consumes complete frames.
    /// </summary>
    public void OnDataReceive()
    {
        try
        {
            lock (m_lockCache)
            {
                if (m_curPort == null)
                {
                    return;
                }
                if (!m_curPort.IsOpen)
                {
                    return;
                }
                byte[] data = new byte[1024];
                int dataLength = m_curPort.Read(data, 0, Math.Min(data.Length, m_cache.Length - m_len));
                if (dataLength == 0)
                {
                    return;
                }
                Array.Copy(data, 0, m_cache, m_len, dataLength);
                m_len += dataLength;
                SearchPackage();
            }
        }
        catch (Exception e)
        {
            // A read timeout only means no data has arrived yet, so the buffer and port stay as
            // they are. Any other error drops the buffered bytes and closes the port.
            if (e.GetType() == typeof(TimeoutException))
            {
                return;
            }
            if (e.Message.EndsWith("has timed-out."))
            {
                return;
            }
            m_len = 0;
            this.ClosePort();
        }
    }

    /// <summary>
    /// Loops until the buffer is empty or holds only an incomplete frame. A frame starts with 0x55
    /// and has a header checked by SearchHeader. Its length, read from the header, must lie between
    /// header_size + 2 and 10240, and it ends with a CRC16 of everything before its last two bytes.
    /// </summary>
    private void SearchPackage()
    {
        int header_size = Marshal.SizeOf(typeof(T_V1_HEADER));

        while (true)
        {
            if (m_len < 0)
            {
                throw new Exception("SearchPackage m_index < 0");
            }
            if (m_len == 0)
            {
                return;
            }
            if (m_len < header_size +2 )
                return;

            // The buffer is not at a start byte, so bytes are dropped up to the next 0x55 and
            // parsing tries again.
            if (m_cache[0] != 0x55)
            {
                RelocateHeader();
                continue;
            }
            else
            {
                T_V1_HEADER header = new T_V1_HEADER();
                if (!SearchHeader(ref header))
                {
                    RelocateHeader();
                    continue;
                }

                if (header.sof.v1.Length < header_size + 2 || header.sof.v1.Length > m_cache.Length)
                {
                    RelocateHeader();
                    continue;
                }

                // The header is valid but the rest of the frame has not arrived, so parsing waits
                // for more bytes without discarding anything.
                if (m_len < header.sof.v1.Length)
                {
                    return;
                }

                int sz = header.sof.v1.Length;
                ushort verFinal = CRCCheck_VideoSerialPort.GetCRC16(m_cache, header.sof.v1.Length - 2);
                // The CRC16 is compared low byte first: for Length 20 it covers bytes 0 to 17, its
                // low byte must equal byte 18 and its high byte byte 19. On a mismatch the whole
                // declared frame is dropped, not only its first byte.
                if (((verFinal & 0xFF) != m_cache[header.sof.v1.Length - 2]) || (((verFinal >> 8 ) & 0xFF) != m_cache[header.sof.v1.Length - 1]))
                {
                    Array.Copy(m_cache, sz, m_cache, 0, m_len - sz);
                    m_len -= sz;
                    continue;
                }

                // The payload runs from offset 11 up to the CRC, which is sz - 13 bytes, so Length
                // 20 gives 7 bytes at offsets 11 to 17.
                byte[] proto_data = new byte[sz - 13];
                Array.Copy(m_cache, 11, proto_data, 0, sz - 13);
                int id = Video2019ProtoIDConvertor.GetProtoDefCmdID(header.cmd_set_id.Cmd_Id);
                // Command ids that map to 0 are consumed without an event. A known id without a
                // registered type still posts an event whose proto is null.
                if (id != 0)
                {
                    object recv_proto = null;
                    Type t = ProtoDef.GetType(id);
                    if (t == null)
                    {
                        recv_proto = null;
                    }
                    else
                    {
                        recv_proto = ProtoManager.BytesToStruct(proto_data, 0, t);
                    }

                    RecvProtoEvent ev = new RecvProtoEvent(id);
                    ev.proto = recv_proto;
                    ev.header = header;
                    ThreadPool.MainLoop.PostEvent(ev);
                }
                
                Array.Copy(m_cache, sz, m_cache, 0 , m_len - sz);
                m_len -= sz;

                continue;
            }
        }
    }
    /// <summary>
    /// Scanning starts at index 1, so the byte at 0, which failed as a start, is always discarded
    /// and the loop makes progress. With m_len 10 and the next 0x55 at index 4, 4 bytes are dropped
    /// and 6 remain; with no 0x55 at all the buffer empties.
    /// </summary>
    private void RelocateHeader()
    {
        int i = 1;
        for (; i < m_len; i++)
        {
            if (m_cache[i] == 0x55)
                break;
        }
        Array.Copy(m_cache, i, m_cache, 0, m_len - i);
        m_len -= i;
    }


    //返回值 - 是否可以读下一个整包
    private bool SearchHeader(ref T_V1_HEADER header)
    {
        byte mark = m_cache[0];
        if (mark != 0x55)
        {
            return false;
        }

        // The header CRC8 covers bytes 0 to 2 and must equal byte 3; only then is the header
        // struct decoded from the buffer.
        byte crcHeader = CRCCheck_VideoSerialPort.GetCRC8(m_cache, 3);
        if (crcHeader != m_cache[3])
        {
            return false;
        }

        header = (T_V1_HEADER)(ProtoManager.BytesToStruct(m_cache, 0, typeof(T_V1_HEADER)));
        return true;
    }

    private void OnClosePort(VideoCloseSerialPortEvent ev)
    {
        ClosePort();
    }
    /// <summary>
    /// Without a port it still posts a "Disconnected : Exception" status. Otherwise the port is
    /// closed and disposed with any error ignored, m_curPort becomes null, and the status carries
    /// the saved port name.
    /// </summary>
    public void ClosePort()
    {
        if (m_curPort == null)
        {
            ThreadPool.MainLoop.PostEvent(new VideoUpdateSerialPortStatusEvent("Disconnected : Exception"));
            return;
        }

        string portName = "";
        try
        {
            if (m_curPort != null)
            {
                portName = m_curPort.PortName;
            }
            if (m_curPort != null && m_curPort.IsOpen)
            {
                m_curPort.Close();
            }
            m_curPort.Dispose();
        }
        catch
        {
        }
        m_curPort = null;

        ThreadPool.MainLoop.PostEvent(new VideoUpdateSerialPortStatusEvent("Disconnected : " + portName));
    }

    public void OnCheckDeviceNodes()
    {
        // A result of -1 means there is no device port; otherwise the number forms the port name,
        // so 5 opens "COM5". An open port is closed only when the device disappears, and a port is
        // opened only when none is held.
        int portnum = VideoSerialPortThread.GetVideoSerialPort();
        if( m_curPort != null && portnum ==-1)
        {
            //先将打开com断开
            ClosePort();
            return;
        }
        if (m_curPort == null &&  portnum != -1)
        {
            string name = "COM" + portnum;
            OpenPort(name);
        }
    }
    //请求
    public void SendVideoProto(byte cmd_set, ushort cmdid, ushort seq, byte[] data, ushort sendlen)
    {
        // A frame is header + payload + 2 CRC bytes. For example, a 5-byte payload gives Length =
        // header size + 7. Length has 14 bits, so the total must stay below 16384.
        int header_size = Marshal.SizeOf(typeof(T_V1_HEADER));
        int total_len = header_size + 2;
        if (data != null && sendlen > 0)
        {
            total_len += sendlen;
        }

        byte[] protocol_packet_total = new byte[total_len];
        Array.Clear(protocol_packet_total, 0, total_len);

        T_V1_HEADER header = new T_V1_HEADER();
        header.sof = new T_V1_SOF_VERSION();
        header.sof.flag = 0x55;
        header.sof.v1 = new BRIREREL_PRO_VER_LEN_T();
        header.sof.v1.Length = (ushort)total_len;
        header.sof.v1.Version = 1;
        header.receiver = new BRIREREL_PRO_MOUDLE_T();
        header.receiver.Moudle_Type = 0x0e;//控制板
        header.receiver.Moudle_Id = 0;

        header.sender = new BRIREREL_PRO_MOUDLE_T();
        header.sender.Moudle_Type = 10;
        header.sender.Moudle_Id = 4;
        header.cmd_type = new BRIREREL_PRO_CMD_TYPE_T();
        header.cmd_type.Cmd_Type = 0;
        header.cmd_type.Cmd_Ack = 2;
        header.cmd_type.Encrypt_Type = 0;
        header.cmd_set_id = new BRIREREL_PRO_CMD_T();
        header.cmd_set_id.Cmd_Set = 0x09;
        
        header.cmd_set_id.Cmd_Id = cmdid;
        header.seqnum = seq;

        byte[] svFrame = ProtoManager.StructToBytes(header.sof);
        // The header CRC8 is computed over the serialized sof alone and stored in the header
        // before the header is serialized, so the CRC travels inside the copied header bytes.
        header.crc8 = CRCCheck_VideoSerialPort.GetCRC8(svFrame, svFrame.Length);

        Array.Copy(ProtoManager.StructToBytes(header), protocol_packet_total, header_size);
        if (data != null && sendlen > 0)
        {
            Array.Copy(data, 0, protocol_packet_total, header_size, sendlen);
        }
        // The frame CRC16 covers the header and payload and is appended right after them. For a
        // heartbeat with sendlen 0 it covers header_size bytes and sits at offset header_size.
        byte[] crc_bytes = ProtoManager.StructToBytes(CRCCheck_VideoSerialPort.GetCRC16(protocol_packet_total, header_size + sendlen));
        Array.Copy(crc_bytes, 0, protocol_packet_total, header_size + sendlen, crc_bytes.Length);

        SendProto(protocol_packet_total);
    }

    //请求
    public void SendVideoProto(byte cmd_set, ushort cmdid, ushort seq, byte[] data, ushort sendlen,int recv_type,int recv_id)
    {
        // Same frame layout as the five-argument overload, except that the receiver module type
        // and id come from recv_type and recv_id instead of 0x0e and 0.
        int header_size = Marshal.SizeOf(typeof(T_V1_HEADER));
        int total_len = header_size + 2;
        if (data != null && sendlen > 0)
        {
            total_len += sendlen;
        }

        byte[] protocol_packet_total = new byte[total_len];
        Array.Clear(protocol_packet_total, 0, total_len);

        T_V1_HEADER header = new T_V1_HEADER();
        header.sof = new T_V1_SOF_VERSION();
        header.sof.flag = 0x55;
        header.sof.v1 = new BRIREREL_PRO_VER_LEN_T();
        header.sof.v1.Length = (ushort)total_len;
        header.sof.v1.Version = 1;
        header.receiver = new BRIREREL_PRO_MOUDLE_T();
        // The casts keep only the low byte of each int.
        header.receiver.Moudle_Type = (byte)recv_type;
        header.receiver.Moudle_Id = (byte)recv_id;

        header.sender = new BRIREREL_PRO_MOUDLE_T();
        header.sender.Moudle_Type = 10;
        header.sender.Moudle_Id = 4;
        header.cmd_type = new BRIREREL_PRO_CMD_TYPE_T();
        header.cmd_type.Cmd_Type = 0;
        header.cmd_type.Cmd_Ack = 2;
        header.cmd_type.Encrypt_Type = 0;
        header.cmd_set_id = new BRIREREL_PRO_CMD_T();
        header.cmd_set_id.Cmd_Set = 0x09;

        header.cmd_set_id.Cmd_Id = cmdid;
        header.seqnum = seq;

        byte[] svFrame = ProtoManager.StructToBytes(header.sof);
        header.crc8 = CRCCheck_VideoSerialPort.GetCRC8(svFrame, svFrame.Length);

        Array.Copy(ProtoManager.StructToBytes(header), protocol_packet_total, header_size);
        if (data != null && sendlen > 0)
        {
            Array.Copy(data, 0, protocol_packet_total, header_size, sendlen);
        }
        byte[] crc_bytes = ProtoManager.StructToBytes(CRCCheck_VideoSerialPort.GetCRC16(protocol_packet_total, header_size + sendlen));
        Array.Copy(crc_bytes, 0, protocol_packet_total, header_size + sendlen, crc_bytes.Length);

        SendProto(protocol_packet_total);
    }
}
