/*
 * Protocol ids for two channels: network messages 1–53 and serial commands 2001–2007. The numbers
 * don't overlap, so a single table maps each incoming id to the type its bytes decode into.
 * GetType looks an id up there. An id that is only sent, or whose message carries nothing to read,
 * gets null, and a caller must then skip decoding. The receive path must pass the same id space
 * used here.
 */
using System;
using System.Collections.Generic;
using Talrazo;
using Talverix.Protocol;

/// <summary>
/// 协议号定义，以及收到的协议号对应的消息类型
/// </summary>
public class ProtoDef
{
    // 网络
    public const int LoginClientReq = 1; // 客户端 → 服务器：登录请求（ClientLoginReq）
    public const int LoginClientAck = 2;
    public const int ClientHeartBeat = 3; // 客户端 → 服务器：心跳，无负载
    /// <summary>
    /// ClientHeartBeatAck and ClientVersionQuery have no m_types entry, so GetType returns null for
    /// both.
    /// </summary>
    public const int ClientHeartBeatAck = 4;
    public const int ClientVersionQuery = 5;
    public const int ClientVersionAck = 6; // 客户端 → 服务器：ClientVersion
    public const int ServerVersionAck = 7;
    public const int FirstSyncAck = 8;
    public const int ServerSyncAck = 9;
    public const int ServerBaseSyncAck = 10;
    public const int CurGameProgressAck = 11;
    public const int RobotStatusNotifiy = 12;
    public const int TeamNameAndLogoAck = 13;
    public const int TeamLogoNotify = 14;
    public const int UpdateSupplyDataSync = 15;
    /// <summary>
    /// RuneSync and RuneSyncAck decode differently: RuneSync to the RuneSync type, RuneSyncAck to
    /// AttackRuneStatusSyncData.
    /// </summary>
    public const int RuneSync = 16;
    public const int RuneSyncAck = 17;
    public const int RuneNotify = 18;
    public const int SiloSyncAck = 19;
    public const int ShieldData = 20;
    public const int RFIDSync = 21;
    public const int AirplaneStatusInfo = 22;
    public const int AirportSync = 23;
    public const int SundryInfoSync = 24;
    public const int PerformanceSync = 25;
    public const int IslandEnergyDataSync = 26;
    public const int ResultDataAck = 27;
    public const int MapOffsetAck = 28;
    public const int SendEventTileZone = 29;
    public const int HitNotify = 30;
    public const int OverLimit = 31;
    public const int WarningAck = 32;
    public const int ShowMessage = 33;
    public const int RobotDeathNotify = 34;
    public const int RobotResurgenceNotify = 35;
    public const int RobotUpgradeNotify = 36;
    public const int KickOffRobotNotify = 37;
    public const int KillAchievement = 38;
    public const int ElevatorNotify = 39;
    public const int WeaponFire = 40;
    public const int RaderInfoToClient = 41;
    public const int MapClickInfo = 42; // 双向：发送与接收地图标记
    public const int S2C_性能体系_Notify_数据 = 43;
    /// <summary>
    /// This id decodes to S2C_性能体系_Ack_设置性能类型, so the id name and the type name differ.
    /// </summary>
    public const int S2C_性能体系_Ack_设置底盘类型 = 44;
    public const int C2S_性能体系_Req_设置底盘类型 = 45; // 客户端 → 服务器：C2S_性能体系_Req_设置性能类型
    /// <summary>
    /// The two centre buff point notifications, ids 46 and 47, each decode to the type of the same
    /// name.
    /// </summary>
    public const int S2C_中心增益点_Notify_添加血包 = 46;
    public const int S2C_中心增益点_Notify_状态切换 = 47;
    public const int S2C_设备上电状态_Notify = 48;
    /// <summary>
    /// Ids 49 through 51 are outgoing only and have no m_types entry.
    /// </summary>
    public const int GMCommand = 49; // 客户端 → 服务器：GameMangerCommand
    public const int SiloCtrlReq = 50; // 客户端 → 服务器：SiloCtrlReq
    public const int TuchuanSpeed = 51; // 客户端 → 服务器：vtm_speed_sync
    /// <summary>
    /// ServerToClient and StudentPCToClient both decode to CommunicationByteData, so only the id
    /// tells server data from student PC data.
    /// </summary>
    public const int ServerToClient = 52;
    public const int ClientToServer = 53; // 客户端 → 服务器：CommunicationByteData

    // 串口
    public const int CMD_ID_HEART_BEAT = 2001;
    public const int CMD_ID_QUERY_COUNTRY_CODE = 2002;
    public const int CMD_ID_SET_COUNTRY_CODE = 2003;
    public const int CMD_ID_SET_FREQ_ID = 2004;
    public const int CMD_ID_RESTART = 2005;
    /// <summary>
    /// CMD_ID_RECV_CUSTOM_DATA has no m_types entry, so GetType returns null for it.
    /// </summary>
    public const int CMD_ID_RECV_CUSTOM_DATA = 2006;
    public const int StudentPCToClient = 2007;

    /// <summary>
    /// The collection initializer calls Add, so a duplicate key throws when the class initializes
    /// and every ProtoDef access then fails. GetType only reads the table afterwards.
    /// </summary>
    private static readonly Dictionary<int, Type> m_types = new Dictionary<int, Type>
    {
        { LoginClientAck, typeof(ClientLoginAck) },
        { ServerVersionAck, typeof(ServerVersion) },
        { FirstSyncAck, typeof(FirstSync) },
        { ServerSyncAck, typeof(ServerSync) },
        { ServerBaseSyncAck, typeof(ServerBaseSync) },
        { CurGameProgressAck, typeof(CurrentProgress) },
        { RobotStatusNotifiy, typeof(RobotStatusNotify) },
        { TeamNameAndLogoAck, typeof(TeamNameAndLogos) },
        { TeamLogoNotify, typeof(TeamLogoNotify) },
        { UpdateSupplyDataSync, typeof(SupplySync) },
        { RuneSync, typeof(RuneSync) },
        { RuneSyncAck, typeof(AttackRuneStatusSyncData) },
        { RuneNotify, typeof(RuneNotify) },
        { SiloSyncAck, typeof(SiloDevStatusSyncData) },
        { ShieldData, typeof(SHIELDDATA) },
        { RFIDSync, typeof(RFIDSync) },
        { AirplaneStatusInfo, typeof(AirplaneStatusNotify) },
        { AirportSync, typeof(AirportSync) },
        { SundryInfoSync, typeof(SundryInfo) },
        { PerformanceSync, typeof(PerformanceSync) },
        { IslandEnergyDataSync, typeof(IslandEnergyData) },
        { ResultDataAck, typeof(ResultDataInfo) },
        { MapOffsetAck, typeof(MapAngleOffset) },
        { SendEventTileZone, typeof(EventTitleAndZoneNotify) },
        { HitNotify, typeof(HitNotify) },
        { OverLimit, typeof(OverLimitNotify) },
        { WarningAck, typeof(WarningNotify) },
        { ShowMessage, typeof(ShowMessage) },
        { RobotDeathNotify, typeof(RobotDeathNotify) },
        { RobotResurgenceNotify, typeof(RobotResurgenceNotify) },
        { RobotUpgradeNotify, typeof(RobotUpgradeNotify) },
        { KickOffRobotNotify, typeof(KickOffRobotNotify) },
        { KillAchievement, typeof(KillAchievementData) },
        { ElevatorNotify, typeof(ElevatorNotify) },
        { WeaponFire, typeof(WeaponFireNotify) },
        { RaderInfoToClient, typeof(RaderInfoToClient) },
        { MapClickInfo, typeof(MapClickInfoNotify) },
        { S2C_性能体系_Notify_数据, typeof(S2C_性能体系_Notify_数据) },
        { S2C_性能体系_Ack_设置底盘类型, typeof(S2C_性能体系_Ack_设置性能类型) },
        { S2C_中心增益点_Notify_添加血包, typeof(S2C_中心增益点_Notify_添加血包) },
        { S2C_中心增益点_Notify_状态切换, typeof(S2C_中心增益点_Notify_状态切换) },
        { S2C_设备上电状态_Notify, typeof(S2C_设备上电状态_Notify) },
        { ServerToClient, typeof(CommunicationByteData) },
        { CMD_ID_HEART_BEAT, typeof(VideoHeartBeat) },
        { CMD_ID_QUERY_COUNTRY_CODE, typeof(COUNTRY_CODE_ACK) },
        { CMD_ID_SET_COUNTRY_CODE, typeof(SET_COUNTRY_CODE_ACK) },
        { CMD_ID_SET_FREQ_ID, typeof(SET_FREEQ_ID_ACK) },
        { CMD_ID_RESTART, typeof(RESTART_ACK) },
        { StudentPCToClient, typeof(CommunicationByteData) },
    };

    /// <summary>
    /// The message type of an incoming id, or null for an id whose message has no payload or that
    /// the client does not read.
    /// </summary>
    public static Type GetType(int protoid)
    {
        Type type;
        // TryGetValue avoids the exception an indexer throws on a missing key. For example,
        // GetType(30) gives typeof(HitNotify), while GetType(1) gives null.
        return m_types.TryGetValue(protoid, out type) ? type : null;
    }
}
