/*
 * Network worker thread that owns the client's TCP socket and its UDP multicast socket. Its loop
 * takes events from UINetLoop and passes them to the connect, close, send and UDP handlers. When
 * the queue is empty, it polls both sockets, splits the received bytes into header-plus-body
 * frames and posts each frame to the main loop as a RecvProtoEvent. A connect runs asynchronously:
 * the BeginConnect callback only posts its result back as an event, and the callback does not
 * touch the socket fields. TCP bytes build up in m_tcpcache across polls, while each UDP datagram
 * is parsed on its own.
 */
using System.Net.Sockets;
using System;

public class UINetThread : WorkerThread
{
    /// <summary>
    /// 通讯相关成员
    /// </summary>
    private byte[] m_tcpcache = new byte[15000];
    private byte[] m_udpcache = new byte[10240];
    private TcpClient m_tcpclient;
    private NetworkStream m_tcpstream;
    /// <summary>
    /// Count of valid bytes at the front of m_tcpcache. An incomplete frame stays here until more
    /// data arrives.
    /// </summary>
    private int m_tcpcacheLen = 0;
    private UdpClient m_udpclient;
    /// <summary>
    /// Bytes of the current datagram in m_udpcache; set back to 0 after each datagram is parsed.
    /// </summary>
    private int m_udpcacheLen = 0;
    /// <summary>
    /// True from a successful BeginConnect until OnConnectResult runs; while it is set, new connect
    /// requests are ignored.
    /// </summary>
    private bool m_bConnecting;

    public UINetThread(EventLoop loop)
        : base(loop)
    {

    }

    protected override void WorkerProc()
    {
        Debuger.Log(DebugLogEnum.GAMESERVICE, "NetThread Start");
        EventLoop loop = ThreadPool.UINetLoop;
        loop.AddEvent(1502, new Action<SendClientTcpProtoEvent>(OnSendProto));
        loop.AddEvent(1501, new Action<StartTcpConnectEvent>(OnStartConnect));
        loop.AddEvent(1503, new Action<CloseClientTcpEvent>(OnCloseConnect));
        loop.AddEvent(1506, new Action<StartClientUdpListenEvent>(OnStartListenUDP));
        loop.AddEvent(1507, new Action<StopClientUdpListenEvent>(OnStopListenUDP));
        loop.AddEvent(1508, new Action<ClientConnectIAsyncResultEvent>(OnConnectResult));
        
        while (true)
        {
            // A null event means the queue is empty, and only then are the sockets polled, so
            // queued requests are served before any reading.
            BaseEvent ev = loop.GetEvent();
            if (ev == null)
            {
                try
                {
                    bool bTCPNoMsg = false;
                    bool bUDPNoMsg = false;
                    if (OnReceiveTCPProto() == false)
                    {
                        bTCPNoMsg = true;
                    }
                    if (OnReceiveUDPProto() == false)
                    {
                        bUDPNoMsg = true;
                    }
                    // The 10 ms sleep happens only when neither socket had data, so a busy
                    // connection is drained without pausing.
                    if (bTCPNoMsg && bUDPNoMsg)
                    {
                        System.Threading.Thread.Sleep(10);
                    }
                }
                catch (Exception e)
                {
                    // Any receive error discards both partial buffers, so the next read starts a
                    // fresh frame.
                    m_udpcacheLen = 0;
                    m_tcpcacheLen = 0;
                    Debuger.LogError(DebugLogEnum.GAMESERVICE, "Recv TCP or UDP Error\n");
                    Debuger.LogError(DebugLogEnum.GAMESERVICE, e.Message + e.StackTrace + e.Source);
                }
            }
            else if (ev.id == 1000)
            {
                break;
            }
            else
            {
                // Other events are passed to loop.SendEvent, alongside the handlers registered
                // above.
                loop.SendEvent(ev);
            }
        }
        OnDestroy();
        Debuger.Log(DebugLogEnum.GAMESERVICE, "Exit NetThread");
    }
    /// <summary>
    /// Releases the TCP socket on thread exit without posting CloseClientTcpSuccess, unlike
    /// CloseTcpConnection.
    /// </summary>
    private void OnDestroy()
    {
        if (m_tcpclient == null) return;
        if (m_tcpclient.Connected)
        {
            m_tcpclient.Client.Disconnect(false);
        }
        m_tcpstream?.Close();
        m_tcpclient.Close();
        m_tcpstream = null;
        m_tcpclient = null;
    }
    /// <summary>
    /// tcp连接结果
    /// </summary>
    /// <param name="ev"></param>
    private void OnConnectResult(ClientConnectIAsyncResultEvent ev)
    {
        // Success needs a completed operation, a client that is still present and Connected being
        // true; any other case is a failure.
        if (ev.result.IsCompleted && m_tcpclient != null && m_tcpclient.Connected == true)
        {
            // Writes give up after 50 ms. A timeout surfaces as an exception in OnSendProto, which
            // then closes the connection.
            m_tcpclient.SendTimeout = 50;
            m_tcpstream = m_tcpclient.GetStream();
            ThreadPool.MainLoop.PostEvent(new ConnectClientTcpSuccssEvent(m_tcpclient));
            Debuger.Log(DebugLogEnum.GAMESERVICE, "Tcp Ready");
        }
        else
        {
            Debuger.Log(DebugLogEnum.GAMESERVICE, "Tcp Failed");
            if (m_tcpclient != null)
            {
                m_tcpclient.Close();
                m_tcpclient = null;
            }
            ThreadPool.MainLoop.PostEvent(new UILoginStatusEvent("TCP连接失败"));
        }
        // Cleared on both paths so that a later StartTcpConnectEvent is accepted again.
        m_bConnecting = false;
    }
    private void OnStartConnect(StartTcpConnectEvent ev)
    {

        Debuger.Log(DebugLogEnum.GAMESERVICE, "发起tcp连接，当前连接状态为{0}", m_bConnecting ? "连接" : "未连接");
        string ip = ev.ip;
        int port = ev.port;
        
            try
            {
                // A request that arrives while a connect is in flight is left to the pending
                // result, which reports success or failure.
                if (m_bConnecting == true)
                {
                    //连接中...
                    Debuger.Log(DebugLogEnum.GAMESERVICE, "TCP为连接状态");
                    return;
                }
                
                // An existing connection is dropped here without posting CloseClientTcpSuccess, so
                // the main loop does not reset its modules for this reconnect.
                if (m_tcpclient != null && m_tcpclient.Connected)
                {
                    //断开连接，先暴力断开吧
                    m_tcpclient.Client.Disconnect(false);
                    m_tcpclient.Close();
                    m_tcpclient = null;
                    m_tcpstream = null;
                    Debuger.LogError(DebugLogEnum.GAMESERVICE, "开始连接，tcp不为空，主动断开连接");
                }
                m_tcpclient = new TcpClient();
                // OnConnectCallback runs when the connect completes and only posts the result back
                // as a 1508 event.
                m_tcpclient.BeginConnect(ip, port, OnConnectCallback, null);
                // Set only after BeginConnect returns, so a throw from it leaves the flag false
                // and a retry possible.
                m_bConnecting = true;
            }
            catch (ArgumentNullException e)
            {
                if (m_tcpclient != null)
                {
                    m_tcpclient.Close();
                    m_tcpclient = null;
                    m_tcpstream = null;
                }
                Debuger.LogError(DebugLogEnum.GAMESERVICE, "关闭或开启TCP捕获到异常");
                Debuger.LogError(DebugLogEnum.GAMESERVICE, "ArgumentNullException: {0}", e);
                // On these two exception types, the client is released and this loop's event queue
                // is cleared.
                m_loop.ClearEventQueue();
            }
            catch (SocketException e)
            {
                if (m_tcpclient != null)
                {
                    m_tcpclient.Close();
                    m_tcpclient = null;
                    m_tcpstream = null;
                }
                Debuger.LogError(DebugLogEnum.GAMESERVICE, "关闭或开启TCP捕获到异常");
                Debuger.LogError(DebugLogEnum.GAMESERVICE, "SocketException: {0}", e);
                m_loop.ClearEventQueue();
            }
        
    }
    /// <summary>
    /// 连接服务器回调
    /// </summary>
    /// <param name="ar"></param>
    private void OnConnectCallback(System.IAsyncResult ar)
    {
        // Forwarding the result as an event lets OnConnectResult work on m_tcpclient from the
        // loop's thread rather than the callback's.
        m_loop.PostEvent(new ClientConnectIAsyncResultEvent(ar));
    }
    /// <summary>
    /// 关闭连接
    /// </summary>
    /// <param name="ev"></param>
    private void OnCloseConnect(CloseClientTcpEvent ev)
    {
        CloseTcpConnection();
    }
    /// <summary>
    /// Posts CloseClientTcpSuccess only when a client existed, so closing with no client sends the
    /// main loop no notice.
    /// </summary>
    private void CloseTcpConnection()
    {
        try
        {
            if (m_tcpclient != null)
            {
                if (m_tcpclient.Connected)
                {
                    m_tcpclient.Client.Disconnect(false);
                }
                m_tcpstream?.Close();
                m_tcpclient.Close();
                m_tcpstream = null;
                m_tcpclient = null;
                ThreadPool.MainLoop.PostEvent(new CloseClientTcpSuccess());
                Debuger.Log(DebugLogEnum.GAMESERVICE, "Close Tcp successful");
            }
        }
        catch
        {
            // If disconnecting throws, the stream and client are closed anyway, but no success
            // event is posted.
            m_tcpstream?.Close();
            m_tcpclient.Close();
            m_tcpstream = null;
            m_tcpclient = null;
            Debuger.LogError(DebugLogEnum.GAMESERVICE, "Tcp close fail");
        }

    }
    /// <summary>
    /// 发送TCP协议数据
    /// </summary>
    /// <param name="ev"></param>
    private void OnSendProto(SendClientTcpProtoEvent ev)
    {
        byte[] data = ev.data;
        try
        {
            // Data sent before the connect result has opened the stream is dropped without an
            // error.
            if (m_tcpstream != null)
            {
                m_tcpstream.Write(data, 0, data.Length);  
            }
        }
        catch
        {
            // A write failure, including a send timeout, closes the socket, and the main loop is
            // then reset through CloseClientTcpSuccess.
            CloseTcpConnection();
            Debuger.LogError(DebugLogEnum.GAMESERVICE, string.Format("[func OnSendProto]TCP 写入失败导致手动关闭tcp 连接"));
        }
        
    }
    /// <summary>
    /// 接受TCP数据
    /// </summary>
    /// <returns></returns>
    private bool OnReceiveTCPProto()
    {
        if (m_tcpstream == null || m_tcpclient == null)
        {
            return false;
        }
        // Checking DataAvailable keeps Read from blocking the loop when nothing has arrived.
        if (m_tcpstream.DataAvailable == false) return false;
        // Reads into the free tail of the cache, appending to any partial frame kept from earlier
        // polls.
        m_tcpcacheLen += m_tcpstream.Read(m_tcpcache, m_tcpcacheLen, m_tcpcache.Length - m_tcpcacheLen);
        // A total of zero means Read gave no bytes and nothing was cached. The exception is caught
        // in WorkerProc.
        if (m_tcpcacheLen == 0)
        {
            throw new Exception("OnReceiveProto No Data\n");
        }
        SearchTCPPackage();
        return true;
    }
    /// <summary>
    /// 解析TCP接收的数据
    /// </summary>
    private void SearchTCPPackage()
    {
        // All offsets below come from the marshalled size of ProtoClientHeader.
        int head_size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(ProtoClientHeader));
        while (true)
        {
            if (m_tcpcacheLen < 0)
            {
                throw new Exception("SearchPackage m_index < 0");
            }
            if (m_tcpcacheLen == 0)
            {
                return;
            }
            if (m_tcpcacheLen < head_size)
            {
                return;
            }
            // The buffer must start with the 0xF1 prefix. Otherwise the bytes up to the next 0xF1
            // are discarded, which may leave too few bytes for a header.
            if (m_tcpcache[0] != 0xF1)
            {
                RelocateTcpHeader();
            }
            if (m_tcpcacheLen < head_size)
            {
                return;
            }
            ProtoClientHeader header = (ProtoClientHeader)ProtoManager.BytesToStruct(m_tcpcache, 0, typeof(ProtoClientHeader));
            // A declared body that could never fit in the 15000-byte cache is not treated as a
            // frame. Only its first byte is dropped, and the search restarts at the next 0xF1.
            if (head_size + header.datalen > m_tcpcache.Length)
            {
                //包长度超出缓存，丢弃此包头并重新定位
                RelocateTcpHeader();
                continue;
            }
            //头部接收到则append到事件队列
            if (m_tcpcacheLen < head_size + header.datalen)
            {
                return; //数据不够，等待后续数据
            }
            byte[] proto_data = new byte[header.datalen];
            Array.Copy(m_tcpcache, head_size, proto_data, 0, proto_data.Length);
            //处理数据，得到对象。
            Type type = ProtoDef.GetType(header.protoid);
            object proto = null;
            // An id with no registered type still produces an event, with proto left null.
            if (type != null)
            {
                proto = ProtoManager.BytesToStruct(proto_data, 0, type);
            }
            RecvProtoEvent ev = new RecvProtoEvent(header.protoid);
            ev.header = header;
            ev.proto = proto;
            ThreadPool.MainLoop.PostEvent(ev);
            // Example, say head_size is 10: with 30 cached bytes and datalen 8, the frame uses 18
            // bytes. The last 12 bytes move to index 0, and m_tcpcacheLen becomes 12 before the
            // next pass.
            if (m_tcpcacheLen == proto_data.Length + head_size)
            {
                m_tcpcacheLen = 0;
                break;
            }
            else
            {
                Array.Copy(m_tcpcache, head_size + proto_data.Length, m_tcpcache, 0, m_tcpcacheLen - proto_data.Length - head_size);
                m_tcpcacheLen -= proto_data.Length + head_size;
            }
        }
    }
    /// <summary>
    /// 开始监听UDP端口
    /// </summary>
    /// <param name="ev"></param>
    private void OnStartListenUDP(StartClientUdpListenEvent ev)
    {
        try
        {
            if (m_udpclient != null)
            {
                StopListenUDP();
            }
            // Binds only after any previous client is closed. The group and interface addresses
            // come from ConfigManager, and any failure leaves UDP off with only a log line.
            m_udpclient = new UdpClient(53628);
            m_udpclient.JoinMulticastGroup(System.Net.IPAddress.Parse(ConfigManager.Instance.MulticastGroup), System.Net.IPAddress.Parse(ConfigManager.Instance.MulticastInterface));
            Debuger.Log(DebugLogEnum.GAMESERVICE, "Udp Ready");
        }
        catch (Exception e)
        {
            m_udpclient = null;
            Debuger.Log(DebugLogEnum.GAMESERVICE, e.Message);
        }
    }


    private void OnStopListenUDP(StopClientUdpListenEvent ev)
    {
        StopListenUDP();
    }

    private void StopListenUDP()
    {
        try
        {
            if (m_udpclient != null)
            {
                m_udpclient.Close();
                m_udpclient = null;
                Debuger.Log(DebugLogEnum.GAMESERVICE, "Udp Closed");
            }
        }
        catch (Exception e)
        {
            Debuger.Log(DebugLogEnum.GAMESERVICE, e.Message);
        }
    }

    private bool OnReceiveUDPProto()
    {
        if (m_udpclient == null || m_udpclient == null)
        {
            return false;
        }
        // Checking Available avoids a blocking Receive when no datagram is waiting.
        if (m_udpclient.Available == 0) return false;
        System.Net.IPEndPoint RemotePoint = null;
        byte[] data = m_udpclient.Receive(ref RemotePoint);
        // Oversized datagrams are dropped but still count as activity, so the loop does not sleep.
        if (data.Length > m_udpcache.Length)
        {
            Debuger.LogError(DebugLogEnum.GAMESERVICE, "UDP packet too large, dropped\n");
            return true;
        }
        Array.Copy(data, m_udpcache, data.Length);
        m_udpcacheLen = data.Length;
        if (m_udpcacheLen == 0)
        {
            throw new Exception("OnReceiveProto No Data\n");
        }
        SearchUDPPackage();
        // Each datagram is parsed alone. A trailing incomplete frame is dropped here and never
        // joined with the next datagram.
        m_udpcacheLen = 0;
        return true;
    }

    private void SearchUDPPackage()
    {
        int head_size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(ProtoClientHeader));
        while (true)
        {
            if (m_udpcacheLen < 0)
            {
                throw new Exception("SearchPackage m_index < 0");
            }
            if (m_udpcacheLen == 0)
            {
                return;
            }
            if (m_udpcacheLen < head_size)
            {
                return;
            }
            // There is no check of the 0xF1 prefix here; the header is read straight from the
            // start of the datagram and of each following frame.
            ProtoClientHeader header = (ProtoClientHeader)ProtoManager.BytesToStruct(m_udpcache, 0, typeof(ProtoClientHeader));
            //头部接收到則append到事件隊列
            if (m_udpcacheLen < head_size + header.datalen)
            {
                return;//數據不夠，等待後續數據
            }
            byte[] proto_data = new byte[header.datalen];
            Array.Copy(m_udpcache, head_size, proto_data, 0, proto_data.Length);
            //處理數據，得到對象。
            Type type = ProtoDef.GetType(header.protoid);
            object proto = null;
            if (type != null)
            {
                proto = ProtoManager.BytesToStruct(proto_data, 0, type);
            }
            RecvProtoEvent ev = new RecvProtoEvent(header.protoid);
            ev.header = header;
            ev.proto = proto;
            ThreadPool.MainLoop.PostEvent(ev);
            if (m_udpcacheLen == proto_data.Length + head_size)
            {
                m_udpcacheLen = 0;
                break;
            }
            else
            {
                Array.Copy(m_udpcache, head_size + proto_data.Length, m_udpcache, 0, m_udpcacheLen - proto_data.Length - head_size);
                m_udpcacheLen -= proto_data.Length + head_size;
            }
        }
    }

    /// <summary>
    /// Drops bytes up to the next 0xF1 after index 0. Starting at 1 means the byte at the front is
    /// always skipped. With 6 bytes and 0xF1 at index 4, two bytes move to the front and the length
    /// becomes 2. With no 0xF1, the whole cache is emptied.
    /// </summary>
    private void RelocateTcpHeader()
    {
        int index = 1;
        for (; index < m_tcpcacheLen; index++)
        {
            if (m_tcpcache[index] == 0xF1)
            {
                break;
            }
        }
        Array.Copy(m_tcpcache, index, m_tcpcache, 0, m_tcpcacheLen - index);
        m_tcpcacheLen -= index;
    }
  
}
