using System;
using System.IO;
using Talrazo;
using UnityEngine;

/// <summary>
/// Logs in to the match server with a seat and keeps the login alive. Login connects, sends the
/// seat once the TCP connection is up, and on the server's answer sets the client's identity and
/// posts the UILoginStatusEvent text that SettingPanel_Login matches. While logged in a heartbeat
/// goes out every second. Like AudioManager, the instance lives on its own GameObject.
/// </summary>
public class UILoginManager : MonoBehaviour
{
    private static UILoginManager m_instance;
    /// <summary>
    /// Set when the player logs out with the button rather than the heartbeat timing out.
    /// </summary>
    public bool Manual;
    private ClientDataManager m_data;
    private byte m_seat;
    private string m_name;
    private float m_heartBeatTimer;

    public static UILoginManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new GameObject("UILoginManager").AddComponent<UILoginManager>();
            }
            return m_instance;
        }
    }

    void Awake()
    {
        m_data = ClientDataManager.Instance;
        ThreadPool.MainLoop.AddEvent(1504, new Action<ConnectClientTcpSuccssEvent>(OnConnectSuccess));
        ThreadPool.MainLoop.AddEvent(1505, new Action<CloseClientTcpSuccess>(OnDisconnectSuccess));
        ThreadPool.MainLoop.AddEvent(ProtoDef.LoginClientAck, new Action<RecvProtoEvent>(OnLoginAck));
    }

    void OnDestroy()
    {
        ThreadPool.MainLoop.RemoveEvent(1504, new Action<ConnectClientTcpSuccssEvent>(OnConnectSuccess));
        ThreadPool.MainLoop.RemoveEvent(1505, new Action<CloseClientTcpSuccess>(OnDisconnectSuccess));
        ThreadPool.MainLoop.RemoveEvent(ProtoDef.LoginClientAck, new Action<RecvProtoEvent>(OnLoginAck));
        m_instance = null;
    }

    void Update()
    {
        if (m_data.LoginStatus != ClientDataManager.LOGIN_STATUS_LOGINED)
        {
            return;
        }
        m_heartBeatTimer += Time.deltaTime;
        if (m_heartBeatTimer >= 1.0f)
        {
            m_heartBeatTimer = 0;
            UINetManager.Instance.SendProto(ProtoDef.ClientHeartBeat, new byte[0]);
        }
    }

    /// <summary>
    /// seat 为机器人 ID：红方 1~6，蓝方 101~106
    /// </summary>
    public void Login(byte seat, string name)
    {
        Manual = false;
        m_seat = seat;
        m_name = name;
        UINetManager.Instance.Connect(ConfigManager.Instance.ServerIP, ClientDataManager.LOGIN_PORT);
    }

    public void Logout()
    {
        m_data.isLogouting = true;
        UINetManager.Instance.CloseConnect();
    }

    private void OnConnectSuccess(ConnectClientTcpSuccssEvent ev)
    {
        ClientLoginReq req = new ClientLoginReq();
        req.seat = m_seat;
        req.name = m_name;
        UINetManager.Instance.SendProto(ProtoDef.LoginClientReq, ProtoManager.StructToBytes(req));
    }

    private void OnDisconnectSuccess(CloseClientTcpSuccess ev)
    {
        m_data.isLogouting = false;
    }

    /// <summary>
    /// 0 登录成功；1 角色已存在；其他为服务器拒绝。失败时断开连接
    /// </summary>
    private void OnLoginAck(RecvProtoEvent ev)
    {
        ClientLoginAck ack = (ClientLoginAck)ev.proto;
        if (ack.result != 0)
        {
            UINetManager.Instance.CloseConnect();
            ThreadPool.MainLoop.PostEvent(new UILoginStatusEvent(ack.result == 1 ? "登录角色已存在" : "服务器拒绝"));
            return;
        }
        int team = Utility.GetTeamByRobotId(m_seat);
        m_data.ClientTeamID = (byte)team;
        m_data.ClientUserID = (byte)(team == TeamIDType.TeamRed ? UserID.CLIENT_RED1 + m_seat - RobotUserID.ROBOT_RED1 : UserID.CLIENT_BLUE1 + m_seat - RobotUserID.ROBOT_BLUE1);
        m_data.rdata = m_data.robotsData[m_seat];
        m_data.LoginStatus = ClientDataManager.LOGIN_STATUS_LOGINED;
        m_heartBeatTimer = 0;
        File.WriteAllBytes("./Login.bin", new byte[] { m_seat });
        UINetManager.Instance.StartListenUDPPort();
        ThreadPool.MainLoop.PostEvent(new UILoginStatusEvent("登录成功"));
    }
}
