/*
 * Declares byte-exact payload layouts, the enums and bit flags that give their integer fields
 * meaning, and two fixed headers. Every struct uses sequential layout with Pack = 1, so
 * Marshal.SizeOf equals the sum of the field sizes, and a struct can be copied to or from a raw
 * byte buffer with Marshal.PtrToStructure or StructureToPtr. Under default marshalling each bool
 * field takes four bytes. Each ByValArray field is an inline block of exactly SizeConst elements.
 * Nested structs, including the bit-packed BRIREREL_PRO types inside T_V1_HEADER, are laid out
 * inline in their parent.
 */
using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// The sixteen flags take bits 0 to 15, so any combination fits a ushort such as keyboard_value; W
/// held with SHIFT is 1 | 16 = 17, and a key is tested with (value &amp; flag) != 0.
/// </summary>
[System.Flags]
public enum KeyBoard
{
    KEY_PRESSED_OFFSET_W = 1 << 0,
    KEY_PRESSED_OFFSET_S = 1 << 1,
    KEY_PRESSED_OFFSET_A = 1 << 2,
    KEY_PRESSED_OFFSET_D = 1 << 3,
    KEY_PRESSED_OFFSET_SHIFT = 1 << 4,
    KEY_PRESSED_OFFSET_CTRL = 1 << 5,
    KEY_PRESSED_OFFSET_Q = 1 << 6,
    KEY_PRESSED_OFFSET_E = 1 << 7,
    KEY_PRESSED_OFFSET_R = 1 << 8,
    KEY_PRESSED_OFFSET_F = 1 << 9,
    KEY_PRESSED_OFFSET_G = 1 << 10,
    KEY_PRESSED_OFFSET_Z = 1 << 11,
    KEY_PRESSED_OFFSET_X = 1 << 12,
    KEY_PRESSED_OFFSET_C = 1 << 13,
    KEY_PRESSED_OFFSET_V = 1 << 14,
    KEY_PRESSED_OFFSET_B = 1 << 15,
}
/// <summary>
/// Marshals to 12 bytes: three shorts at offsets 0–5, the two button bytes at 6 and 7,
/// keyboard_value at 8 and reserved at 10; Input_Device_Status_TC has the same fields in the same
/// order, so the same 12 bytes read as either.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct Input_Device_Status_RC
{
    public short mouse_x;
    public short mouse_y;
    public short mouse_z;
    public byte left_button_down;
    public byte right_button_down;
    public ushort keyboard_value;
    public ushort reserved;
};

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct Input_Device_Status_TC
{
    public short mouse_x;
    public short mouse_y;
    public short mouse_z;
    public byte left_button_down;
    public byte right_button_down;
    public ushort keyboard_value;
    public ushort reserved;
};

/// <summary>
/// The underlying type is stated as int, so a cast value is four bytes wide; the three members are
/// numbered 0 to 2 in order.
/// </summary>
public enum OrderServerType: int
{
     AddBuff = 0,
     RemoveBuff = 1,
     RemoveAllBuff = 2
}

/// <summary>
/// Invalid is 0, which is also default(RECOVERPOINT_LIGHTEFFECT), so an unset field reads as
/// Invalid rather than as one of the effects.
/// </summary>
public enum RECOVERPOINT_LIGHTEFFECT
{
    Invalid =0,
    Yellow_Breathe = 1,
    QuickFlashingLight =2,
    Circulation =3,
    White = 4,
    Yellow = 5,
    Normal = 6

}

/// <summary>
/// Numbering starts at 1, so default(MarkMapMode) is 0 and matches no member; a zeroed field must
/// be checked before it is treated as a mode.
/// </summary>
public enum MarkMapMode
{
     Flag=1,
     A=2,
     B=3,
     I=4,
     Other=5
}

/// <summary>
/// Marshals to 128 bytes: two inline blocks of four PerformanceSyncInfo, each entry four ints or 16
/// bytes, hero at offset 0 and infantry at 64.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct PerformanceSync
{
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
    public PerformanceSyncInfo[] hero;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
    public PerformanceSyncInfo[] infantry;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct PerformanceSyncInfo
{
    public int subPoint;
    public int hp;
    public int cachepower;
    public int shootspeed;
}
/// <summary>
/// Marshals to 24 bytes: the two version words at 0 and 4, the 12-byte deviceId at 8 and reserved
/// at 20.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct QueryRobotInfoResult
{
    public uint loader_version;
    public uint app_version;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
    public byte[] deviceId;

    public uint reserved;
};
/// <summary>
/// RESTART_ACK, SET_COUNTRY_CODE_ACK, SET_FREEQ_ID_ACK and SET_RC_PAIRING_ACK each marshal to one
/// byte holding result, so their layouts are identical.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct RESTART_ACK
{
    public byte result;
}
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct SET_COUNTRY_CODE_ACK
{
    public byte result;
}
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct SET_FREEQ_ID_ACK
{
    public byte result;
}
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct SET_RC_PAIRING_ACK
{
    public byte result;
}
/// <summary>
/// The version field is a fixed 32-byte block; reading always yields all 32 bytes, whatever part of
/// them holds content.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct ServerVersion
{
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] version;
};

/// <summary>
/// Starts at 1, so the default value 0 names no language.
/// </summary>
public enum LanguageOption
{
    SimplifyChinese = 1,
    English = 2,
    Japanese = 3
}
/// <summary>
/// With four-byte bools this is 44 bytes: two ints at 0–7, five bools at 8–27, uiExceptionBoxState
/// at 28, uiExceptionTime at 32 and the nested m_logicState inline at 36–43.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct ServerUIState
{
    public int robotUsrid;
    public int uiRobotBkImgState;
    public bool uiTopbarState;
    public bool uiTriCricState;
    public bool uiBloodState;
    public bool uiBuffGridState;
    public bool uiSelfCheckLayerState;
    public int uiExceptionBoxState;
    public float uiExceptionTime;
    public ServerLogicState m_logicState;
};
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct ServerLogicState
{
    public bool m_idConflict;
    public bool m_connectionState;
};

/// <summary>
/// Pack = 1 puts the three floats at offsets 2, 6 and 10 with no alignment padding, for 14 bytes; a
/// reader that aligns floats to 4 would misplace them.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct RaderInfoToClient
{
    public ushort targetRobotID;
    public float targetPosX;
    public float targetPosY;
    public float torwardAngle;
};

/// <summary>
/// Marshals to 24 bytes: teamid 0, isSendAll 1, the six robotid bytes 2–7, mode, enemy_id, ascii
/// and type at 8–11, screen_x and screen_y at 12 and 14, map_x and map_y at 16 and 20.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct MapClickInfoNotify
{
    public byte teamid;

    public byte isSendAll;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
    public byte[] robotid;

    public byte mode;

    public byte enemy_id;

    public byte ascii;

    public byte type;

    public ushort screen_x;

    public ushort screen_y;

    public float map_x;

    public float map_y;
};

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct Screen_Heart_Tick
{
    public byte state;
};

/// <summary>
/// A fixed 256-byte block; the marshaller reads all 256 bytes regardless of how much of it holds
/// content.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct JudgeMessage
{
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
    public byte[] message;
};

/// <summary>
/// bFirstBlood marshals as four bytes, so kill_count sits at offset 7 and the struct is 11 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct RobotDeathNotify
{
    public byte robotid_death;
    public byte robotid_killer;
    public byte deathReason;
    public bool bFirstBlood;
    public int kill_count;
};

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct RobotConnectStatusSync
{
    public int robotID;
    public int physicalStatus;
    public int logicStatus;
};

/// <summary>
/// Holds two SiloDevStatus entries inline, 2 × 37 = 74 bytes; the array read back always has two
/// elements.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct SiloDevStatusSyncData
{
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
    public SiloDevStatus[] silotDevStatus;
}

/// <summary>
/// The field keeps the name silotDevStatus but holds two four-byte MotoDoorStatus entries, 8 bytes
/// in all.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct MotoDoorDevStatusSyncData
{
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
    public MotoDoorStatus[] silotDevStatus;
}
/// <summary>
/// Marshals to 36 bytes: robotUserId, three four-byte bools, deathSubState at 16, then four more
/// bools at 20–35.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct RobotStatusNotify
{
    public int robotUserId;
    public bool connState;
    public bool joinState;
    public bool survivalState;
    public int deathSubState;
    public bool wifiWeak;
    public bool moduleOnline;
    public bool batteryLow;
    public bool idConflict;
};

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct MapAngleOffset
{
    public float yawOffset;
};
/// <summary>
/// Two ten-byte MagazineStatus entries, 20 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct MagazineStatusSyncData
{
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
    public MagazineStatus[] magazineStatus;
}
/// <summary>
/// logodata is always a 10000-byte inline block starting at offset 5, whatever dataLen holds, so
/// the struct is 10005 bytes and needs a buffer at least that large.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct TeamLogoNotify
{
    public byte TeamID;
    public int dataLen;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10000)]
    public byte[] logodata;
}

/// <summary>
/// Marshals to 1040 bytes: team_id at 0, team_name at 4, the 8-byte team_draw at 260, emblem at
/// 268, college_name at 524, college_logo at 780 and score at 1036.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct TeamNameAndLogo
{
    public int team_id;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
    public byte[] team_name;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
    public byte[] team_draw;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
    public byte[] emblem;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
    public byte[] college_name;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
    public byte[] college_logo;

    public int score;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct RecoverCardStatus
{
    public byte redcard;
    public byte bluecard;
};
/// <summary>
/// teamId and mineralType take one byte each, so value starts at offset 2 and the struct is 6
/// bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct MineralExchangeNotify
{
    public byte teamId;
    public byte mineralType;
    public int  value;
};
/// <summary>
/// Six count and state bytes, then the two 2-byte arrays at offsets 6 and 8, 10 bytes in all.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct MineralInfoSync
{
    public byte isRedConnect;
    public byte isBlueConnect;
    public byte redGoldCount;
    public byte redSilverCount;
    public byte blueGoldCount;
    public byte blueSilverCount;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
    public byte[] redInfraredState;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
    public byte[] blueInfraredState;
};




/// <summary>
/// With a four-byte bool this is 11 bytes: enable 0–3, time 4–7, then the three capture bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct RFIDInvalidInfo
{
    public bool enable;
    public float time;
    public byte capture0;
    public byte capture1;
    public byte capture2;
}
/// <summary>
/// enable takes four bytes, so team is at offset 4 and the struct is 5 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct IslandNotify
{
    public bool enable;
    public byte team;
}

/// <summary>
/// Marshals to 63 bytes: two 3-byte arrays, island (11 bytes) at 6, the two baseArea entries at 17,
/// the two outpostArea entries at 39, then the two blood point bytes at 61 and 62.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct RFIDSync
{
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
    public byte[] redUplands;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
    public byte[] blueUplands;
    
    public RFIDInvalidInfo island;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
    public RFIDInvalidInfo[] baseArea;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
    public RFIDInvalidInfo[] outpostArea;
    public byte redBloodPoint;
    public byte blueBloodPoint;
}

/// <summary>
/// Marshals to 2117 bytes: isLocal, the two round counters at 1 and 5, seven ints of records at
/// 9–36, and two 1040-byte TeamNameAndLogo entries at 37 and 1077.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct TeamNameAndLogos
{
    public byte isLocal;

    public int totalRound;

    public int currentRound;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7)]
    public int[] records;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
    public  TeamNameAndLogo[] teamsInfo;
}


/// <summary>
/// A 1-byte flag is followed by the 2-byte BRIREREL_PRO_VER_LEN_T, 3 bytes in all.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct T_V1_SOF_VERSION
{
    public byte flag;

    public BRIREREL_PRO_VER_LEN_T v1;
}

/// <summary>
/// The header is 3 + 1 + 1 + 1 + 2 + 1 + 2 = 11 bytes, so the payload starts at offset 11.
/// Changing the size of one of the BRIREREL_PRO_* fields changes every later offset.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct T_V1_HEADER
{
    public T_V1_SOF_VERSION sof;

    /// <summary>
    /// crc8 is at offset 3, right after the three sof bytes.
    /// </summary>
    public byte crc8;

    /// <summary>
    /// Each module field is one byte: sender at 4, receiver at 5.
    /// </summary>
    public BRIREREL_PRO_MOUDLE_T sender;

    public BRIREREL_PRO_MOUDLE_T receiver;

    /// <summary>
    /// seqnum takes offsets 6–7 in host byte order.
    /// </summary>
    public ushort seqnum;

    /// <summary>
    /// One byte at offset 8.
    /// </summary>
    public BRIREREL_PRO_CMD_TYPE_T cmd_type;

    /// <summary>
    /// Two bytes at 9–10; on a little-endian host the byte at 9 is Cmd_Set and the byte at 10 is
    /// Cmd_Id.
    /// </summary>
    public BRIREREL_PRO_CMD_T cmd_set_id;
}

/// <summary>
/// shooterSpdMaxHurt follows the float at offset 4, and the 12-byte table starts at 6, for 18
/// bytes; ShooterFreqLimit has the same shape.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct ShooterLimit
{
    public float shooterSpdThreshold;
    public ushort shooterSpdMaxHurt;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
    public byte[] shooterSpdHurtTab;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct ShooterFreqLimit
{
    public float shooterFreqThreshold;
    public ushort shooterFreqMaxHurt;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
    public byte[] shooterFreqHurtTab;
}
/// <summary>
/// The three nested structs are laid out inline after color, so the size depends on their own
/// layouts.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct RobotInitCfgTab
{
    public byte color;
    public MoudleNum moudleNum;
    public HealthCalc healthCalc;
    public GameLimit gameLimit;
}

/// <summary>
/// T_ROBOT and T_MODULE are both two bytes, type then id.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct T_ROBOT
{
    public byte type;
    public byte id;
};

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct T_MODULE
{
    public byte type;
    public byte id;
};

/// <summary>
/// Every value fits in one byte such as T_MODULE.type; PC is 0x80, the high bit alone, and ALL is
/// 0xFF.
/// </summary>
public enum ModuleType
{
    MAIN_CONTROLLER = 0x01,
    STRIKE_SENSOR = 0x02,
    SPEED_CHECKER = 0x03,
    RFID = 0x04,
    BLOOD_BAR = 0x05,
    CAMERA = 0x06,
    VIDEO_TRANSFER = 0x07,
    WIRELESS_LINK = 0x08,
    MOTOR_DRIVER = 0x09,
    ROBOT_CONTROL = 0x0A,
    BLOOD_POOL = 0x0B,
    TRAP = 0x0C,
    AIRCRAFT_TRIGGER = 0x0D,
    UWB = 0X0E,
    PC = 0x80,
    ALL = 0xFF
};

/// <summary>
/// Marshals to 14 bytes: flag 0, length 1–2, seq_num 3–4, robot 5–6, receiver 7–8, sender 9–10,
/// cmd_Id 11–12 and crc8 at 13.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct T_HEADER
{
    public byte flag;
    public ushort length;
    public ushort seq_num;
    public T_ROBOT robot;
    public T_MODULE receiver;
    public T_MODULE sender;
    public ushort cmd_Id;
    public byte crc8;
}

/// <summary>
/// Two bytes holding only checkSum.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct T_TAIL
{
    public ushort checkSum;
}


/// <summary>
/// Marshals to 97 bytes: the 2-byte userid, then the id, type and level bytes, cpuID at 5, fixHp at
/// 9, seventeen floats from 13 to 80, curRebornCD at 81, two floats at 85 and 89, and fixRebornCD
/// at 93.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct RobotBaseDataSync
{
    public ushort   userid;                //机器人ID
    public byte     id;                    //低级ID
    public byte     type;                  //机器人种类
    public byte     level;                 //机器人等级
    public uint     cpuID;                 //CPU ID   
    public int      fixHp;                 //最大血量
    public float    fixPower;               //最大底盘功率
    public float    fixPowerBufferRecoverable;    //最大可恢复功率缓冲
    public float    fixPowerBufferUnrecoverable;  //最大不可恢复功率缓冲
    public float    fixSmallSpeed;         //最大小弹速
    public float    fixSmallFreq;          //最大小弹频
    public float    fixSmallHeatEnergy;    //最大小弹热量
    public float    fixSmallHeatEnergyCoolRate;     //最大小弹热量冷却速度
    public float    fixSmallSpeed2;        //最大小弹速
    public float    fixSmallFreq2;         //最大小弹频
    public float    fixSmallHeatEnergy2;   //最大小弹热量
    public float    fixSmallHeatEnergyCoolRate2;    //最大小弹热量冷却速度
    public float    fixBigSpeed;           //最大大弹速
    public float    fixBigFreq;            //最大大弹频
    public float    fixBigHeatEnergy;      //最大大弹热量
    public float    fixBigHeatEnergyCoolRate;       //最大大弹热量冷却速度
    public float    expOffer;              //击杀后增加经验
    public float    curExpAddRate;          //击杀经验增长系数
    public int      curRebornCD;           //机器人复活剩余时间s
    public float    fixExpUpgradeNeed;     //升级所需经验
    public float    fixExpAddRate;         //击杀经验增长系数初始值
    public int      fixRebornCD;           //机器人复活剩余时间s初始值
}


/// <summary>
/// Pack = 1 keeps each one-byte field, such as rssi and warningCredit, directly against the next
/// float, so the floats after them are not 4-aligned; under default marshalling every bool here is
/// four bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct RobotSyncData
{
    public ushort   userid;                //机器人ID
    public ushort   curhp;                //当前血量
    public float    voltage;    //机器人电压
    public float    current;    //机器人电流
    public byte     rssi;    //机器人信号强度
    public float    curPower;              //当前底盘功率
    public byte     warningCredit;          //当前警告积分
    public float    cachePower;            //当前缓冲积分  
    public float    curSmallSpeed1;        //当前小弹速
    public float    curSmallFreq1;         //当前小弹频
    public float    curSmallHeatEnergy1;   //当前小弹热量
    public float    curSmallHeatEnergyCoolRate1;    //当前小弹热量冷却速度
    public int      smallShootNum1;        //小子弹发射数量
    public float    curSmallSpeed2;        //当前小弹速
    public float    curSmallFreq2;         //当前小弹频
    public float    curSmallHeatEnergy2;   //当前小弹热量
    public float    curSmallHeatEnergyCoolRate2;    //当前小弹热量冷却速度
    public int      smallShootNum2;        //小子弹发射数量
    public float    curBigSpeed;           //当前大弹速
    public float    curBigFreq;            //当前大弹频
    public float    curBigHeatEnergy;      //当前大弹热量
    public float    curBigHeatEnergyCoolRate;       //当前大弹热量冷却速度
    public float    curExp;                //当前积累经验 
    public int      byAttackTotal;         //总共被打伤害
    public byte     murderId;              //击杀自己的对手ID
    public int      smallBulletsShootCnt;  //小弹发射数量
    public int      bigBulletsShootCnt;    //大弹发射数量
    public int      hadBullet;             //远程摩擦轮实际剩余子弹数量
    public bool     power;				   //底盘供电（1=供电，0=断电）

	/////////////////////////////////////////////模块状态结构
	public byte     rfidNum;
	/// <summary>
	/// Each module group is a count byte followed by a fixed number of bool flags; all the flags
	/// are marshalled whatever the count byte holds, so the layout never depends on it.
	/// </summary>
	public bool     rfid0;
	public bool     rfid1;

	public byte     bloodNum;
	public bool     blood0;
	public bool     blood1;
	public bool     blood2;
	
	public byte     shooterDetectNum;
	public bool     shooterDetect0;
	public bool     shooterDetect1;
	public bool     shooterDetect2;
    public bool     hasshooterDetect0;//该模块是否从线上掉落
    public bool     hasshooterDetect1;//该模块是否从线上掉落
    public bool     hasshooterDetect2;//该模块是否从线上掉落
	
	public byte     uwbNum;
	public bool     uwb;
	
	/// <summary>
	/// Ten strike flags follow strikeNum, 40 bytes under default bool marshalling.
	/// </summary>
	public byte     strikeNum;
	public bool     strike0;
	public bool     strike1;
	public bool     strike2;
	public bool     strike3;
	public bool     strike4;
	public bool     strike5;
	public bool     strike6;
	public bool     strike7;
	public bool     strike8;
	public bool     strike9;
	
	public byte     cameraNum;
	public bool     camera;
	
	public byte     capNum;
	public bool     cap;  // 装甲版是否连接弹舱
	
	public bool     RebornRFID;   // 从未出生房复活占领RFID牌事件位标志量
	
	public float    x;                // 机器人坐标x
	public float    y;                 // 机器人坐标y
	public float    z;
	public float    compass;           // 底盘陀螺仪角度
	public float    coustomData1;      // 自定义数据1
	public float    coustomData2;      // 自定义数据2
	public float    coustomData3;      // 自定义数据3
	public byte     mask;
    /// <summary>
    /// rtsDmgData is eight ints, 32 bytes inline.
    /// </summary>
    public hp_change_detail_val rtsDmgData;
    /// <summary>
    /// BuffSlot is nested inline, so its four-byte buffPercentage and eight BuffItem entries follow
    /// rtsDmgData directly.
    /// </summary>
    public BuffSlot buffSlot;//Buff插槽数据
	public float remaindReviveTime; //死亡倒计时(取整数或者2位小数点)
    public int current_performance_point;//当前性能点数
    public int hpLevel;//血包级别
    public int chassisPowerLevel;//底盘功率级别
    public int shootSpeedLevel;//射速级别

}

/// <summary>
/// Two four-byte bools, then x, y and yaw, 20 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct RobotMapData
{
    public bool joinstate;

    public bool isAlive;
    public float x;
    public float y;
    public float yaw;
};

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct KillAchievementData
{
    public byte team;
    public byte killnum;
    public byte isace;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct RobotResurgenceNotify
{
    public byte robotId;
}

//状态
public enum LiftState
{
    /// <summary>
    /// Running is 0, so a zeroed LiftState reads as Running, not Up, Down or Error.
    /// </summary>
    Running = 0, //正在运行
    Up = 1,      //升起
    Down = 2,    //降下
    Error = 3,   //错误

    
    
}

/// <summary>
/// Values run 0 to 2 in the order shown, so a test such as level &gt;= LiftErrorLevel.Warning picks
/// Warning and Error.
/// </summary>
public enum LiftErrorLevel
{
    Normal = 0,
    Warning = 1,
    Error = 2
}
/// <summary>
/// None is 0, so default(LiftCommand) is None.
/// </summary>
public enum LiftCommand
{
    None = 0,
    Rise = 1,
    Fall = 2
}

/// <summary>
/// Auto is 0, so default(LiftControlType) is Auto.
/// </summary>
public enum LiftControlType
{
    Auto = 0,
    Manual = 1
}


/// <summary>
/// baseDevice, then gameProgress at 1 and passtime at 3, 7 bytes; LightEffectRecoverPoint and
/// LightEffectBlockHouse share this shape.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct LightEffectBaseDevice
{
    public byte baseDevice;
    public ushort gameProgress;

    public uint passtime;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct LightEffectRecoverPoint
{
    public byte recoverPoint;

    public ushort gameProgress;
    public uint passtime;
}
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct LightEffectHeartBeat
{
    public byte id;
}

/// <summary>
/// One byte teamID, then four state bytes, 5 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct MissleInfoNotify
{
    public byte teamID;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
    public byte[] states;
}

/// <summary>
/// Marshals to 11 bytes: teamID, id, curSpeed at 2, fixSpeed at 6 and isEffect at 10.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct MissleOverSpeedNotify
{
    public byte teamID;
    public byte id;
    public int curSpeed;
    public int fixSpeed;
    public byte isEffect;
}

/// <summary>
/// Invalid is 0, so default(Team) is Invalid.
/// </summary>
public enum Team
{
    Invalid = 0,
    Red = 1,
    Blue = 2
}

/// <summary>
/// Team counts Red and Blue from 1, while TeamType counts them from 0; for those two,
/// (TeamType)((int)team - 1) maps Red 1 to 0 and Blue 2 to 1, and Team.Invalid has no TeamType.
/// </summary>
public enum TeamType
{
    Red = 0,
    Blue = 1
}

/// <summary>
/// Marshals to 46 bytes: two uints, ten ushort counters from 8 to 27, AirSupportNum at 28 and four
/// uints from 30 to 45.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct TeamInfo
{
    public uint TotalHP;//总血量

    public uint CurrentHP;//己方总血量

    public ushort Warning1Count;//黄牌数量

    public ushort Warning2Count;//红牌数量

    public ushort Warning3Count;//黑牌数量

    public ushort TotalHurt;//己方当前总伤害量
    /// <summary>
    /// 兑弹机会
    /// </summary>
    public ushort BigBulletAvailableNum;
    /// <summary>
    /// 实际持有
    /// </summary>
    public ushort BigBulletQuotaNum;
    /// <summary>
    /// 可兑换
    /// </summary>
    public ushort BigBulletCanBuyNum;
    /// <summary>
    /// 兑换机会
    /// </summary>
    public ushort SmallBulletAvailableNum;
    /// <summary>
    /// 实际持有
    /// </summary>
    public ushort SmallBulletQuotaNum;
    /// <summary>
    /// 可兑换
    /// </summary>
    public ushort SmallBulletCanBuyNum;

    public ushort AirSupportNum;//空中支援次数

    public uint 血包数量;//己方占领站内血包 回血点数量

    public uint 中心增益点能量;//己方占领中心增益点积分

    public uint 金币数量;

    public uint TotalCoins;
}


/// <summary>
/// clientid is followed by three 性能体系_数据 entries inline from offset 1; the array read back always
/// holds three.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct S2C_性能体系_Notify_数据
{
    public byte clientid;
    
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
    public 性能体系_数据[] data;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct S2C_性能体系_Ack_设置性能类型
{
   public int result; //0 成功 1-主控离线 2-服务器内部错误 3-血量不足 4-功率不足
}

/// <summary>
/// clientid, then type at 1 and money at 5, 9 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct S2C_经济系统_Notify_数据
{
	public byte clientid;
	public int type; //0 占领中央岛 1保留
	public int money;
}
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct S2C_经济系统_Ack_兑换子弹
{
	public int result; //0 成功 1-主控离线 2-服务器内部错误 3-金币不足 4-子弹互斥 5-今日没有兑换次数
}

/// <summary>
/// clientid, then three ints at 1, 5 and 9, 13 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct S2C_设备上电状态_Notify
{
	public byte clientid;
	public int 底盘通电状态; //0-关 1-开
    public int 云台通电状态; //0-关 1-开
    public int 发射机构通电状态; //0-关 1-开
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct S2C_中心增益点_Notify_状态切换
{
	public int state; //0 已占领血包区 1-已占领能量区
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct S2C_中心增益点_Notify_添加血包
{
	public int teamid; //0红方 1蓝方
}

/// <summary>
/// The non-zero values are distinct bits, so several can be combined with | and tested with &amp;;
/// without [Flags], ToString of a combination such as 0x03 prints the number.
/// </summary>
public  enum MAGZINESTATUS
{
    MANAZINE_NOMAL = 0x0,                //normal
    MANAZINE_SPEED_BLOCK = 0x01,         //摩擦轮NG
    MANAZINE_MOTOR_BLOCK = 0x02,         //拨弹轮NG
    MANAZINE_EMP = 0x04,                 //模块版端接收到了电磁干扰
    MANAZINE_MOTOR_ERROR = 0x08,         //摩擦轮电机故障
    MANAZINE_SPEED_ERROR = 0x10,         //拨弹轮电机故障
};

/// <summary>
/// Two bytes, then four ushorts from offset 2, 10 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct MagazineStatus
{
    public byte     status;                //存储着什么之前看注释
    public byte     online;                //存储着什么之前看注释
    public ushort   curBullet;             //当前弹丸数量
    public ushort   TotalBullet;           //弹舱红外总数
    public ushort   priErrorCode;          //具体情况看EnumeratedTypes   C_SYSTEM_Error_CodeT
    public ushort   subErrorCode;          //具体情况看EnumeratedTypes   C_SYSTEM_Error_CodeT
};

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct RobotMoudleLife
{
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
    public byte[] data;
};

public enum SiloAnimation
{
    None = 0,
    Spread = 1,
    Shrink = 2
}

/// <summary>
/// Close is 0, so a zeroed value reads as Close.
/// </summary>
public enum SiloSatusType
{
    Close = 0,
    Freeze = 1,
    Running = 2,
    Opend = 3
}

/// <summary>
/// Marshals to 37 bytes: three bytes, speed at 3, angle at 5, two floats at 7 and 11,
/// opened_time_count at 15, the four-byte is_detection_windows at 19, missileCount at 23,
/// is_can_open at 27, silo_cooldown at 31 and the last two bytes at 35 and 36.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct SiloDevStatus
{
      public byte       online;               
      public byte       door_status;             
      public byte       floor_status;          
      public ushort     speed;                
      public ushort     angle;
      public float      countdown_time;      
      public float      shoot_check_countdown_time;      
      public int        opened_time_count;      
      public bool       is_detection_windows;      
      public int        missileCount; 
      public bool       is_can_open;
      public float      silo_cooldown;
      public byte       silo_error_code;
      public byte       missile_hit_count;
};
/// <summary>
/// Four single bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct MotoDoorStatus
{
     public byte    online;                 ///< 机器人是否在线
     public byte    door_is_open;           ///< 弹匣门开关状态 0:关 1:开
     public byte    door_is_auto;           ///< 是否处于自动状态 0-手动 1-自动    
     public byte    error;                  ///< 错误码
};

/// <summary>
/// Three ints, 12 bytes; IsValid is an int, not a bool.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct MissileHitNotify
{
      public int HitRobotID; 
      public int Damage; 
      public int IsValid; 
};

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct LightEffectBlockHouse
{
    public byte blockHouseOnBridge;
    public ushort gameProgress;
    public uint passtime;
}
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct SiloEnvDoorOpenCloseNotify
{
     public byte   TeamID;   
     public byte   DoorState;   
     public byte   DoorOpenCnt; 
};

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct SiteLight_Ack_Report
{
    public byte state;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct LineupWarning
{
    public byte TeamID;

    public byte IsFirstGame;
}
/// <summary>
/// A fixed 64-byte block.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct TechChanllengeStudentDataFromApp
{
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
    public byte[] data_arr;
}
/// <summary>
/// Two four-byte bools, then redShield at 8 and blueShield at 12, 16 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct SHIELDDATA
{
    public bool redHasShield;
    public bool blueHasShield;
    public int redShield;
    public int blueShield;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct RobotUpgradeNotify
{
    public byte robotId;

    public byte curLevel;
}
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct RobotFirstData
{
    public ushort userid;
}

/// <summary>
/// Marshals to 112 bytes: captureId, the four-byte islandFreeze, six floats from 8 to 31 and twenty
/// ints from 32 to 111.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct IslandEnergyData
{
    public int captureId;
    public bool islandFreeze;

    public float islandDisbleTime;
    public float islandFixDisbleTime;
    public float red_tempEnergy;
    public float blue_tempEnergy;
    public float red_cacheEnergy;
    public float blue_cacheEnergy;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
    public int[] robotsArr;
}
/// <summary>
/// finalMurdererID, team at 4, then twelve floats from 5 to 52, 53 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct RobotExpAddData
{
    public int finalMurdererID;
    public byte team;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
    public float[] expArray;
}
/// <summary>
/// Three ints, the four-byte isConnected at 12, then three ints, 28 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct RobotDataInfo
{
    public int RobotID;
    public int RobotType;
    public int CurHP;
    public int MaxHP;
    public bool isConnected;
    public int deadReason;//死亡类型
    public int behitedVal;//被伤害值
    public int totalAttack;//总输出
}
/// <summary>
/// robotID, then reason at 4, 5 bytes; the nested MessageReason enum adds nothing to the layout.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct KickOffRobotNotify
{
    public int robotID;
    /// <summary>
    /// reason is a byte, so comparing it with MessageReason.AdminKickoff needs a cast;
    /// (byte)MessageReason.AdminKickoff is 2.
    /// </summary>
    public byte reason;

    public enum MessageReason
    {
        AdminKickoff = 2,
    }
}

/// <summary>
/// No values are given, so members count from 0: None 0, Find 1, up to SetPowerBuffer 7; inserting
/// a member shifts all later values.
/// </summary>
public enum RobotCtrlCmdType
{
    None,
    Find,
    ChassisPowerOff,
    GimbalPowerOff,
    ShootPowerOff,
    ReviveProgress,
    KickOffRobot,
    SetPowerBuffer
}

/// <summary>
/// buffPercentage at offset 0, then eight BuffItem entries inline; the array read back always has
/// eight.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct BuffSlot
{
    public int buffPercentage;//0：表示此插槽为空 1 ~ 100：表示此插槽状态
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
    public BuffItem[] buffArray;
}
