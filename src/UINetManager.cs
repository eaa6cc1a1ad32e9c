/*
 * Main-thread front end for the network thread. Connect, SendProto, CloseConnect and the UDP
 * methods only wrap requests into events and post them to ThreadPool.UINetLoop, so the sockets are
 * handled by UINetThread. Results come back on ThreadPool.MainLoop, where the constructor
 * registers handlers for connect success (1504) and close success (1505). The close handler stops
 * UDP listening, moves a logged-in status back to normal and resets all modules.
 */
using UnityEngine;
using System;
using System.Net;

public class UINetManager
{

    private ClientDataManager m_data;
    private static UINetManager m_Ins;
    private string m_ip;
    private int m_port;


    /// <summary>
    /// Runs once, on the first read of Instance, and that is when the 1504 and 1505 handlers are
    /// registered on the main loop.
    /// </summary>
    private UINetManager()
    {
        m_data = ClientDataManager.Instance;
        ThreadPool.MainLoop.AddEvent(1504, new Action<ConnectClientTcpSuccssEvent>(OnConnectSuccess));
        ThreadPool.MainLoop.AddEvent(1505, new Action<CloseClientTcpSuccess>(OnDisconnectSuccess));
    }

    public static UINetManager Instance
    {
        get
        {
            if (m_Ins == null)
            {
                m_Ins = new UINetManager();
            }
            return m_Ins;
        }
    }
    /// <summary>
    /// Returns the last IPv4 (InterNetwork) address in the host entry's list, or an empty string
    /// when the host has none.
    /// </summary>
    public string GetLocalIP()//获取本机IP
    {
        string hostName = Dns.GetHostName();//获取本机名
        IPAddress[] addressList = Dns.GetHostEntry(hostName).AddressList;
        string strAddr = string.Empty;
        foreach (IPAddress ipaddress in addressList)
        {
            if (ipaddress.AddressFamily.ToString() == "InterNetwork")
            {
                strAddr = ipaddress.ToString();
            }
        }
        return strAddr;//输出本地IP地址
    }
    /// <summary>
    /// 创建协议Event并发送至网络线程
    /// </summary>
    /// <param name="msgid"></param>
    /// <param name="data"></param>
    public void SendProto(int msgid, byte[] data)
    {
        // The id and length are cast to ushort, so only their low 16 bits reach the header; a
        // 70000-byte body would be declared as 4464 bytes. The 0xF1 prefix is the marker that
        // UINetThread.SearchTCPPackage looks for.
        byte[] header_data = ProtoManager.StructToBytes(new ProtoClientHeader
        {
            prefix = 0xF1,
            protoid = (ushort)msgid,
            datalen = (ushort)data.Length,
            sender_id = ClientDataManager.Instance.ClientUserID,
            receiver_id = 0 //RECEIVER_ALL, 无用，服务器直接依据转发层级转发
        });
        // The frame is the header bytes followed by the body, sized as the marshalled header size
        // plus the body length.
        byte[] d = new byte[data.Length + System.Runtime.InteropServices.Marshal.SizeOf(typeof(ProtoClientHeader))];
        Array.Copy(header_data, 0, d, 0, header_data.Length);
        Array.Copy(data, 0, d, header_data.Length, data.Length);
        SendClientTcpProtoEvent ev = new SendClientTcpProtoEvent();
        ev.data = d;
        ThreadPool.UINetLoop.PostEvent(ev);
    }

    public void Connect(string serverIp, int port)
    {
        StartTcpConnectEvent ev = new StartTcpConnectEvent();
        ev.ip = serverIp;
        ev.port = port;
        ThreadPool.UINetLoop.PostEvent(ev);
        Debuger.Log(DebugLogEnum.GAMESERVICE, string.Format("ev.ip {0}，ev.port{1}",serverIp,port));
    }

    private void OnConnectSuccess(ConnectClientTcpSuccssEvent ev)
    {
        Debuger.Log(DebugLogEnum.GAMESERVICE, "Connect Server Success");
    }

    public void CloseConnect()
    {
        Debuger.Log(DebugLogEnum.GAMESERVICE, "这里会主动关闭连接");
        ThreadPool.UINetLoop.PostEvent(new CloseClientTcpEvent());
        ThreadPool.MainLoop.SendEvent(new UIShowMessageEvent("未登录"));
    }
    private void OnDisconnectSuccess(CloseClientTcpSuccess ev)
    {
        Debuger.Log(DebugLogEnum.GAMESERVICE, "Disconnect Server");
        ThreadPool.UINetLoop.PostEvent(new StopClientUdpListenEvent());
        if (m_data.LoginStatus == ClientDataManager.LOGIN_STATUS_LOGINED)
            m_data.LoginStatus = ClientDataManager.LOGIN_STATUS_NORMAL;
        ThreadPool.MainLoop.SendEvent(new ResetAllModuleEvent());
    }

    public void StartListenUDPPort()
    {
        ThreadPool.UINetLoop.PostEvent(new StartClientUdpListenEvent());
    }

    public void StopListenUDPPort()
    {
        ThreadPool.UINetLoop.PostEvent(new StopClientUdpListenEvent());
    }
}
