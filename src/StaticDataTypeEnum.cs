/// <summary>
/// Description  :  存放 固定类型枚举数据
/// </summary>
using UnityEngine;

/// <summary>
/// 战斗类型
/// </summary>
public class BattleTypeID
{
    /// <summary>
    /// Codes are grouped as hits 1-4, warning and over-limit penalties 5-9, offline and server kill
    /// 10-12, and recoveries and resets 13-17. HpChangeType, HitType, PunishType and DeathType
    /// reuse these numbers for the names they share, so a value from one class can be compared with
    /// another.
    /// </summary>
    public const int HIT_BULLET = 1;
    public const int HIT_GOLF = 2;
    public const int HIT_CRASH = 3;
    public const int HIT_MISSILE = 4;

    public const int WARNING = 5;
    public const int OVER_POWER = 6;
    public const int OVER_FREQ = 7;
    public const int OVER_SPEED = 8;
    public const int OVER_HEAT = 9;

    public const int MODULE_OFFLINE = 10;
    public const int WIFI_OFFLINE = 11;
    public const int SERVER_KILL = 12;

    public const int RECOVER_SAPPER = 13;
    public const int RECOVER_RFID = 14;
    public const int RECOVER_AIRPORT = 15;

    public const int SERVER_RESET = 16;
    public const int RECOVER_GUARD_KILL = 17;
}

/// <summary>
/// 扣血记录类型
/// </summary>
public class RecordType
{
    /// <summary>
    /// Record kinds run 1 to 3, and 0 has no name here, so a zeroed record field matches none of
    /// them.
    /// </summary>
    public const int HP_CHANGE = 1;
    public const int TRIGGER_EVENT = 2;
    public const int ROBOT_DEATH = 3;
}

/// <summary>
/// 扣血类型
/// </summary>
public class HpChangeType
{
    /// <summary>
    /// Indexed directly by the HpChangeType codes: its 18 entries cover index 0 ("none") through
    /// 17, so HpChangeDescription[OVER_HEAT] is element 9, "超热量". A code above 17 throws
    /// IndexOutOfRangeException.
    /// </summary>
    public static string[] HpChangeDescription = new string[] { "none", "小子弹", "高尔夫", "撞击", "哨兵子弹", "警告", "超功率", "超频率", "超速度", "超热量", "模块离线","Wifi离线","服务器杀死",
                                                                "工程车恢复","RFID恢复","停机坪恢复","服务器重置","哨兵击杀回血"};

    public const int HIT_GOLF = 2;
    /// <summary>
    /// Shares value 4 with BattleTypeID.HIT_MISSILE, and element 4 of HpChangeDescription reads
    /// "哨兵子弹".
    /// </summary>
    public const int HIT_GUN = 4;       // 4 no use
    public const int HIT_BULLET = 1;
    public const int HIT_CRASH = 3;

    public const int WARNING = 5;
    public const int OVER_POWER = 6;
    public const int OVER_FREQ = 7;
    public const int OVER_SPEED = 8;
    public const int OVER_HEAT = 9;

    public const int MODULE_OFFLINE = 10;
    public const int WIFI_OFFLINE = 11;
    public const int SERVER_KILL = 12;

    public const int RECOVER_SAPPER = 13;
    public const int RECOVER_RFID = 14;
    public const int RECOVER_AIRPORT = 15;

    public const int SERVER_RESET = 16;
    public const int RECOVER_GUARD_KILL = 17;
}
/// <summary>
/// Holds only the four hit codes, with the same values as BattleTypeID, and 4 keeps the name
/// HIT_MISSILE here.
/// </summary>
public class HitType
{
    public const int HIT_GOLF = 2;
    public const int HIT_MISSILE = 4;   // 4 no use
    public const int HIT_BULLET = 1;
    public const int HIT_CRASH = 3;
}
/// <summary>
/// Penalty codes match BattleTypeID, but 9 (OVER_HEAT) is absent here although DeathType has it.
/// </summary>
public class PunishType
{
    public const int WARNING = 5;
    public const int OVER_POWER = 6;
    public const int OVER_FREQ = 7;
    public const int OVER_SPEED = 8;
    public const int MODULE_OFFLINE = 10;
    public const int WIFI_OFFLINE = 11;
    public const int SERVER_KILL = 12;
}
/// <summary>
/// Causes of death use the hit and penalty numbers of BattleTypeID, including 9, but none of the
/// recovery codes 13 to 17.
/// </summary>
public class DeathType
{
    public const int HIT_GOLF = 2;
    public const int HIT_MISSILE = 4;   // 4 no use
    public const int HIT_BULLET = 1;
    public const int HIT_CRASH = 3;

    public const int WARNING = 5;
    public const int OVER_POWER = 6;
    public const int OVER_FREQ = 7;
    public const int OVER_SPEED = 8;
    public const int MODULE_OFFLINE = 10;
    public const int WIFI_OFFLINE = 11;
    public const int SERVER_KILL = 12;
    public const int OVER_HEAT = 9;
}

/// <summary>
///  警告等级
/// </summary>
public class WarningLevel
{
    /// <summary>
    /// The three levels are numbered from 1, so 0 is not a defined level.
    /// </summary>
    public const int LEVEL_ONE = 1;
    public const int LEVEL_TWO = 2;
    public const int LEVEL_THREE = 3;
}

/// <summary>
///  比赛进程
/// </summary>
public class GameProgressType
{
    /// <summary>
    /// Indexed by the progress codes below: it has 9 entries and no constant uses index 0 ("无").
    /// Description[BATTLE] is element 5, "对战", and Description[PAUSE] is the last one, element 8.
    /// </summary>
    public static string[] Description = new string[] { "无", "未开始", "3min倒计时", "20s自检", "5s倒计时", "对战", "比赛结算", "比赛确认", "比赛暂停" };
    public const int FREE = 1;
    public const int PREPARE = 2;
    public const int SELFCHECK = 3;
    public const int FREEZE = 4;
    public const int BATTLE = 5;
    public const int BATTLE_VALIDATE = 6;
    public const int BATTLE_CONFIRM = 7;
    public const int PAUSE = 8;
}

/// <summary>
/// Byte codes, so each fits in a single byte. The values come in separate blocks (0x01-0x08,
/// 0x23-0x29, 0x34-0x36, then 0x40, 0x50, 0x80, 0xFE, 0xFF), so they cannot serve as dense array
/// indices, and 0 is INVALID.
/// </summary>
public class RobotType
{
    public const byte INVALID = 0x00;
    public const byte INFANTRY = 0x01;
    public const byte HERO = 0x02;
    public const byte SAPPER = 0x03;
    public const byte GUARD = 0x04;
    public const byte AIRPLANE = 0x05;
    public const byte MISSILE_LAUNCHER = 0x06;
    public const byte RADAR = 0x07;
    public const byte OUTPOST = 0x08;

    public const byte SUPPLY = 0X23;
    public const byte ISLAND = 0X24;
    public const byte MAIN_BUFF = 0x25;           // 能量机关
    public const byte AIRPORT = 0x26;
    public const byte LIFT = 0x27;
    public const byte FLYCAT = 0x28;
    public const byte SUPPLYSCREEN = 0x29;
    public const byte FIREPOINT = 0x34;
    public const byte TIMNECOUNT = 0x35;
    public const byte GROUNDLIGHTEFFECT = 0x36;

    public const byte SERVERUI = 0x40;
    public const byte PCCLIENT = 0x50;

    public const byte BASESTATION = 0x80;
    public const byte ROBOT_BUT_BASE = 0XFE;
    public const byte ROBOT_TYPE_ALL = 0xFF;
}
/// <summary>
/// Module codes 1 to 15 run without gaps, then come three outliers. PC is 0x80, the same number as
/// RobotType.BASESTATION, so a value only means something together with the class it came from.
/// </summary>
public class DeviceType
{
    public const byte MAIN_CONTROLLER = 1;
    public const byte STRIKE_SENSOR = 2;
    public const byte SPEED_CHECKER = 3;
    public const byte RFID = 4;
    public const byte BLOOD_BAR = 5;
    public const byte CAMERA = 6;
    public const byte VIDEO_TRANSFER = 7;
    public const byte WIRELESS_LINK = 8;
    public const byte MOTOR_DRIVER = 9;
    public const byte ROBOT_CONTROL = 10;
    public const byte BLOOD_POOL = 11;
    public const byte TRAP = 12;
    public const byte AIRCRAFT_TRIGGER = 13;
    public const byte UWB = 14;
    public const byte POWERMGR = 15;

    public const byte BASEROBOT_MODULE = 0x93;
    public const byte PC = 0x80;
    public const byte ALL = 0xFF;
}
/// <summary>
/// WINNER_RED and WINNER_BLUE equal TeamIDType.TeamRed and TeamBlue (1 and 2), and 3 marks a tie.
/// </summary>
public class GameWinType
{
    public const int WINNER_RED = 1;
    public const int WINNER_BLUE = 2;
    public const int Tie = 3;
}
public class WinMode
{
    public const int BASEBLOOD = 1;
    public const int ALLROBOTBLOOD = 2;
    public const int ROBOTALIVENUMBER = 3;
}
public class GameModeType
{
    public const int STANDARD_MODE = 1;         // 标准模式
    public const int ICRA_MODE = 2;             // 协作模式
    public const int TECH_CHANLLENGE_MODE = 3;      // 科技挑战赛
    public const int STUDENT_MODE = 4;              // 科普赛模式
    public const int USER_A_MODE = 5;              // 自定义A模式
    public const int USER_B_MODE = 6;             // 自定义B模式
    public const int Individual_MODE = 7;             // 单挑模式
}
/// <summary>
/// This is a signed int because NOT_JOIN_BATTLE is -1. DEATH is 0, so a default-initialised int
/// reads as dead rather than as not joined.
/// </summary>
public class RobotStatusType
{
    public const int NOT_JOIN_BATTLE = -1;
    public const int DEATH = 0;
    public const int ALIVE = 1;
}
/// <summary>
/// Online is 1 and offline is 2, so a zero value is neither.
/// </summary>
public class ClientStatus
{
    public const int ONLINE = 1;
    public const int OFFLINE = 2;
}
/// <summary>
/// Buff identifiers run from 1 to 25 with no gaps.
/// </summary>
public class BuffID
{
    public const int BuffID_AddHPStatVal_LV1 = 1;
    public const int BuffID_AddHPStatVal_LV2 = 2;
    public const int BuffID_AddHPStatPCT_LV1 = 3;
    public const int BuffID_AddHPStatPCT_LV2 = 4;
    public const int BuffID_AddHPStatPCT_LV3 = 5;
    public const int BuffID_AddHPContVal_LV1 = 6;
    public const int BuffID_AddHPContVal_LV2 = 7;
    public const int BuffID_AddHPContPCT_LV1 = 8;
    public const int BuffID_AddHPContPCT_LV2 = 9;
    public const int BuffID_SubADPCT_LV1 = 10;
    public const int BuffID_SubADPCT_LV2 = 11;
    public const int BuffID_SubADPCT_LV3 = 12;
    public const int BuffID_SubADPCT_LV4 = 13;
    public const int BuffID_InCincibilityForever = 14;
    public const int BuffID_SubDefendence_LV1 = 15;
    public const int BuffID_SubDefendence_LV2 = 16;
    public const int BuffID_AccCoolRatePCT = 17;
    public const int BuffID_Giddy = 18;
    public const int BuffID_DeathDuration = 19;
    public const int BuffID_InCincibilityInTime = 20;
    public const int BuffID_RestorePCT = 21;
    public const int BuffID_SubADPCT_BaseNoGuard = 22;
    public const int BuffID_SubADPCT_BaseWithGuard = 23;
    public const int BuffID_SmallRune = 24;
    public const int BuffID_BigRune = 25;
}
public class BuffExcuteType
{
    public const int ADD_BUFF = 1;
    public const int REMOVE_BUFF = 2;
    public const int CLR_BUFF = 3;
}

/// <summary>
/// Colours are packed as 0xRRGGBB, as Red 0xFF0000 and Blue 0x0000FF show, and the Half variants
/// put 0x7F in place of 0xFF. These are static fields, not const, so any code may reassign them and
/// every reader sees the change.
/// </summary>
public class EnergyRune_LightColor
{
    public static uint Black = 0x000000;
    public static uint White = 0xFFFFFF;
    public static uint HalfWhite = 0x7F7F7F;
    public static uint Red = 0xFF0000;
    public static uint HalfRed = 0x7F0000;
    public static uint Blue = 0x0000FF;
    public static uint HalfBlue = 0x00007F;
    public static uint Orange = 0x8F1000;
    public static uint Cyan = 0x002013;
}
/// <summary>
/// Small states are 0 to 3 and big states 4 to 7, in the same phase order. A big state therefore
/// equals its small counterpart plus 4 (Big_Activating 6 = Small_Activating 2 + 4), and state / 4
/// gives the matching ATTACKRUNE_TYPE value (6 / 4 = 1, BigRune).
/// </summary>
public class AttackRuneLogicState
{
    public const byte Small_Disable = 0;
    public const byte Small_Available = 1;
    public const byte Small_Activating = 2;
    public const byte Small_Achieved = 3;
    public const byte Big_Disable = 4;
    public const byte Big_Available = 5;
    public const byte Big_Activating = 6;
    public const byte Big_Achieved = 7;
}
public class ATTACKRUNE_TYPE
{
    public const byte SmallRune = 0;
    public const byte BigRune = 1;
}
public class AirportType
{
    public const byte NoPlane = 0;
    public const byte HavePlane = 1;
}
/// <summary>
/// Team numbers are 1 and 2, so 0 belongs to neither team.
/// </summary>
public class TeamIDType
{
    public const byte TeamRed = 1;
    public const byte TeamBlue = 2;
}

/// <summary>
/// Values 0 and 5 to 8 line up with UIExceptionType: Reliving 5 = uiReliving, CanRelive 6 =
/// uiCanRelive, DeathInterval 7 = uiDeathResult and DeathByServerKill 8 = uiDeathByServerKill.
/// Values 1 to 4 are not defined here.
/// </summary>
public class RobotDeathType
{
    public const int Normal = 0;
    public const int Reliving = 5;
    public const int CanRelive = 6;
    public const int DeathInterval = 7;
    public const int DeathByServerKill = 8;
}
/// <summary>
/// Codes 1 to 4 cover battery, Wi-Fi and module states and have no counterpart in RobotDeathType.
/// </summary>
public class UIExceptionType
{
    public const int uiNormal = 0;
    public const int uiBatteryWeak = 1;
    public const int uiWifiWeak = 2;
    public const int uiModuleOffline = 3;
    public const int uiWifiOffline = 4;
    public const int uiReliving = 5;

    public const int uiCanRelive = 6;
    public const int uiDeathResult = 7;
    public const int uiDeathByServerKill = 8;
}

/// <summary>
/// Unlike RobotStatusType these start at 1, so uiRbNoJoin is 1 where NOT_JOIN_BATTLE is -1.
/// </summary>
public class UIRobotBkImgType
{
    public const int uiRbNoJoin = 1;
    public const int uiRbSurvivalJoin = 2;
    public const int uiRbDeadJoin = 3;
}

/// <summary>
/// Severity byte, with None at 0.
/// </summary>
public class SupplyFailType
{
    public const byte None = 0x00;
    public const byte Warning = 0x01;
    public const byte Error = 0x02;
}
/// <summary>
/// Error codes run 0x01 to 0x08, with None at 0x00.
/// </summary>
public class SupplyErrorCodeType
{
    public const byte None = 0x00;
    public const byte BulletGear0 = 0x01;
    public const byte BulletGear1 = 0x02;
    public const byte Loadselector0 = 0x03;
    public const byte Box0 = 0x04;
    public const byte Box1 = 0x05;
    public const byte Box2 = 0x06;
    public const byte Relase = 0x07;
    public const byte Scales = 0x08;
}
