using System;
using System.Collections.Generic;

/// <summary>
/// 协议号定义，以及收到的协议号对应的消息类型
/// </summary>
public class ProtoDef
{
    // 串口
    public const int CMD_ID_HEART_BEAT = 2001;
    public const int CMD_ID_QUERY_COUNTRY_CODE = 2002;
    public const int CMD_ID_SET_COUNTRY_CODE = 2003;
    public const int CMD_ID_SET_FREQ_ID = 2004;
    public const int CMD_ID_RESTART = 2005;
    public const int CMD_ID_RECV_CUSTOM_DATA = 2006;
    public const int StudentPCToClient = 2007;
    public const int ServerToClient = 2008;
    public const int ClientToServer = 2009;

    private static readonly Dictionary<int, Type> m_types = new Dictionary<int, Type>
    {
        { CMD_ID_HEART_BEAT, typeof(VideoHeartBeat) },
        { CMD_ID_QUERY_COUNTRY_CODE, typeof(COUNTRY_CODE_ACK) },
        { CMD_ID_SET_COUNTRY_CODE, typeof(SET_COUNTRY_CODE_ACK) },
        { CMD_ID_SET_FREQ_ID, typeof(SET_FREEQ_ID_ACK) },
        { CMD_ID_RESTART, typeof(RESTART_ACK) },
        { StudentPCToClient, typeof(CommunicationByteData) },
        { ServerToClient, typeof(CommunicationByteData) },
    };

    /// <summary>
    /// The message type of an incoming id, or null for an id the client does not read.
    /// </summary>
    public static Type GetType(int protoid)
    {
        Type type;
        return m_types.TryGetValue(protoid, out type) ? type : null;
    }
}
