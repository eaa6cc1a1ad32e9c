using System.Runtime.InteropServices;

/// <summary>
/// One byte, the sender and receiver fields of T_V1_HEADER: Moudle_Type in the low 4 bits (0–15),
/// Moudle_Id in the high 4 bits (0–15). The constants are module types.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct BRIREREL_PRO_MOUDLE_T
{
    public const int HOST_MOUDLE = 0x00;
    public const int CENTER_CONTROLLER_MODULE = 0x01;
    public const int FRIENDLY_CONTROLLER_MODULE = 0x02;
    public const int MOTION_CONTROLLER_MODULE = 0x03;
    public const int VISION_MODULE = 0x04;

    public byte Raw;

    public byte Moudle_Type
    {
        get { return (byte)(Raw & 0x0F); }
        set { Raw = (byte)((Raw & 0xF0) | (value & 0x0F)); }
    }

    public byte Moudle_Id
    {
        get { return (byte)(Raw >> 4); }
        set { Raw = (byte)((Raw & 0x0F) | ((value & 0x0F) << 4)); }
    }
}

/// <summary>
/// Two one-byte fields make 2 bytes with no padding. Length is 14 bits (0–16383, enough for the
/// 10240-byte receive buffer): its low 8 bits in LStart, its high 6 bits in the low 6 bits of HLen.
/// Version is the top 2 bits of HLen (0–3).
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct BRIREREL_PRO_VER_LEN_T
{
    public byte LStart;
    public byte HLen;

    public ushort Length
    {
        get { return (ushort)(LStart | ((HLen & 0x3F) << 8)); }
        set
        {
            LStart = (byte)(value & 0xFF);
            HLen = (byte)((HLen & 0xC0) | ((value >> 8) & 0x3F));
        }
    }

    public byte Version
    {
        get { return (byte)(HLen >> 6); }
        set { HLen = (byte)((HLen & 0x3F) | ((value & 0x03) << 6)); }
    }
}

/// <summary>
/// One byte, cmd_type of T_V1_HEADER: Cmd_Type in the low 4 bits (0–15; the constants are its
/// values), Cmd_Ack in the next 2 bits (0–3), Encrypt_Type in the top 2 bits (0–3).
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct BRIREREL_PRO_CMD_TYPE_T
{
    public const int CMD_TYPE_VERIFY = 0x00;
    public const int CMD_TYPE_REQUEST = 0x01;
    public const int CMD_TYPE_ACK = 0x02;
    public const int CMD_TYPE_PUSH = 0x03;
    public const int CMD_TYPE_BULLETIN = 0x04;

    public byte Raw;

    public byte Cmd_Type
    {
        get { return (byte)(Raw & 0x0F); }
        set { Raw = (byte)((Raw & 0xF0) | (value & 0x0F)); }
    }

    public byte Cmd_Ack
    {
        get { return (byte)((Raw >> 4) & 0x03); }
        set { Raw = (byte)((Raw & 0xCF) | ((value & 0x03) << 4)); }
    }

    public byte Encrypt_Type
    {
        get { return (byte)(Raw >> 6); }
        set { Raw = (byte)((Raw & 0x3F) | ((value & 0x03) << 6)); }
    }
}

/// <summary>
/// Two bytes, cmd_set_id of T_V1_HEADER: Cmd_Set in the low byte, Cmd_Id in the high byte (0–255).
/// Each constant is a whole raw value, for example 0x06B0 is set 0xB0, id 0x06.
/// Several constants share a value, for example 0x00AB, 0x01B0, 0x06B0, 0x0100, 0x0101, 0x0102,
/// 0x0106, 0x010A, 0x010B, 0xA0 to 0xA6, 0xAA, 0xD0 and 0x01 to 0x08. The value alone cannot tell
/// such constants apart, and two constants with the same value cannot both be case labels in one
/// switch.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct BRIREREL_PRO_CMD_T
{
    //common
    public const int BRIREREL_PRO_ARM_CONTROL = 0X0001; //武装控制

    public const int BRIREREL_PRO_HIT_DETECTION = 0x0003; //打击检测上传

    public const int BRIREREL_PRO_UPLOAD_RCHEARTBEAT = 0x0008; //遥控器心跳

    public const int BRIREREL_PRO_BATTLE_INFO = 0x0009; //对战信息

    public const int BRIREREL_PRO_GOAL_INFO = 0x000A; //丸子投射检测上传

    /// <summary>
    /// 0xAA is also the value of USE_BLUE_WHITE_BUG and CAP_SERVO_ANGLE_SELECT below.
    /// </summary>
    public const int BRIREREL_PRO_SHOOTER_HEAT_CTRL_SHOOT_SPD_0 = 0x00AA; //射击热量控制(射速模式下频率设置为 0)
    /// <summary>
    /// This has the same value as BRIREREL_PRO_RESTART_ACK.
    /// </summary>
    public const int BRIREREL_PRO_SHOOTER_HEAT_CTRL_SHOOT_FREQ_0 = 0x00AB; //射击热量控制(射频模式下速度设置为 0)
    public const int BRIREREL_PRO_VISION_INFO = 0x000B; //视觉信息

    public const int BRIREREL_PRO_GYRO_INFO = 0x000C; //陀螺仪数据

    public const int BRIREREL_PRO_YAW_CPU_RESET = 0x000E; //CPU重置云台

    public const int BRIREREL_PRO_CHASSIS_BUFF_SET = 0x0010;

    public const int BRIREREL_PRO_CAP_CTRL = 0x0011; //弹舱开关

    public const int BRIREREL_PRO_CAP_SET = 0x0013; //弹舱开关设置
    public const int BRIREREL_PRO_TEST_CMD_1 = 0x0014;
    public const int BRIREREL_PRO_TEST_CMD_2 = 0x0015;
    public const int BRIREREL_PRO_ARM_INIT = 0x0016;

    public const int BRIREREL_PRO_GAME_STATE = 0x00A0; //比赛状态

    /// <summary>
    /// This has the same value as SHOOTER_HEAT_CTRL_SHOOT_FREQ_0 above.
    /// </summary>
    public const int BRIREREL_PRO_RESTART_ACK = 0x00AB; //重启ack

    public const int BRIREREL_PRO_IOT_REBORN_SET = 0x01AB; //iot复活位置设置

    public const int BRIREREL_PRO_SET_DEV_ID_CMD = 0x01AD; //设置dev id
    public const int BRIREREL_PRO_GET_DEV_ID_CMD = 0x02AD; //读取dev id

    public const int BRIREREL_PRO_SET_TEAM_DEV_ID_CMD = 0x01AE; //设置 teamdev id
    public const int BRIREREL_PRO_GET_TEAM_DEV_ID_CMD = 0x02AE; //读取 teamdev id

    public const int BRIREREL_PRO_MOTION_RESET = 0x0021; //举升数据重置

    public const int BRIREREL_PRO_SET_FIELD_POS = 0x01A1; //设置场地位置
    public const int BRIREREL_PRO_MAP_MARK_GETI = 0x01A2; //获取I点坐标

    public const int BRIREREL_PRO_BACK_RED_MINIMAP = 0x01A3; //回传红方小地图坐标数据

    public const int BRIREREL_PRO_BACK_BLUE_MINIMAP = 0x01A4; //回传蓝方小地图坐标数据

    public const int BRIREREL_PRO_MAP_MARK_CTRL = 0x0309; //中心码盘的位置获取

    public const int BRIREREL_PRO_POINT_INFO = 0x01AF; //触发的点添加  请求枚举如下typedef

    /// <summary>
    /// 0x01B0 is also the value of SET_HP_INFO_HERO_1 and MODULE_TEAM_LOGO.
    /// </summary>
    public const int BRIREREL_PRO_SET_HP_INFO1 = 0x01B0; //设置不同的血量值，用于场上基地的扣血
    /// <summary>
    /// 0x1B0 equals 0x01B0.
    /// </summary>
    public const int BRIREREL_PRO_SET_HP_INFO_HERO_1 = 0x1B0; //设置 英雄 02枪管 15HP 子弹 速度限制
    public const int BRIREREL_PRO_SET_HP_INFO_HERO_2 = 0x2B0; //设置 英雄 04枪管 30HP 子弹 速度限制
    public const int BRIREREL_PRO_SET_HP_INFO_3 = 0x3B0; //设置工程的血量信息
    public const int BRIREREL_PRO_SET_HP_INFO_INFANTRY_1 = 0x4B0; //设置 步兵 02枪管 15HP 子弹 速度限制
    public const int BRIREREL_PRO_SET_HP_INFO_INFANTRY_2 = 0x5B0; //设置 步兵 04枪管 30HP 子弹 速度限制
    /// <summary>
    /// 0x6B0 equals 0x06B0, the value of SET_COUNTRY_CODE_CMD.
    /// </summary>
    public const int BRIREREL_PRO_SET_HP_INFO_SENTRY = 0x6B0; //设置哨兵血量信息

    public const int BRIREREL_PRO_SET_COUNTRY_CODE_CMD = 0x06B0; //设置国家码

    public const int BRIREREL_PRO_SET_FREQ_ID_CMD = 0x07B0; //设置跳频ID

    public const int BRIREREL_PRO_SET_RC_PAIRING_CTL_CMD = 0x08B0; //设置遥控器对码命令

    public const int BRIREREL_PRO_SET_POWER_LIMIT_CMD = 0x09B0; //设置底盘功率限制
    public const int BRIREREL_PRO_SET_KICK_OFF_ROBOT_CMD = 0x0AB0; //设置踢人命令

    public const int BRIREREL_PRO_SET_ANGLE_REF = 0x01c0; //设置角度对齐参考

    public const int BRIREREL_PRO_SET_ANGLE_OFFSET = 0x01B1; //设置角度偏差
    public const int BRIREREL_PRO_SET_FIXED_LIFT_COMPENSATION_POWER = 0x08B1; //设置底盘额外功率份额
    public const int BRIREREL_PRO_SET_START_COUNTDOWN = 0x0900; //设置启动比赛倒计时
    public const int BRIREREL_PRO_SET_FIXED_TEAM_STATUS = 0x01B2; //设置队伍的属性数值
    public const int BRIREREL_PRO_SET_FIXED_TEAM_DUMMY_STATUS = 0x02B2; //设置队伍是否显示假人

    public const int BRIREREL_PRO_GET_CURRENT_TEAM_HP = 0x02B1; //获取当前队伍血量

    public const int BRIREREL_PRO_SET_FIELD_PARAM = 0x0401; //设置场地数据
    public const int BRIREREL_PRO_SET_AIRCRAFT_POS = 0x0402; //设置飞机坐标

    //Voltage LCD
    public const int BRIREREL_PRO_VOLATAGE = 0xA1; //电压数值显示
    //Module
    public const int BRIREREL_PRO_SUGGEST_REBOT_CONFIG = 0x40c0; //根据武备上报信息建议重构

    public const int BRIREREL_PRO_VISION_LGL_STATE = 0x41C0; //视觉状态上传
    /// <summary>
    /// This has the same value as SYNC_SILO_DEV_STATUS. The next two members share 0x101 and 0x102
    /// with SYNC_DOOR_DEV_STATUS and RECOVER_CARD_STATUS.
    /// </summary>
    public const int BRIREREL_PRO_MODULE_STATE = 0x0100; //武备状态上传
    public const int BRIREREL_PRO_MODULE_RED_BLUE_BLOOD = 0x0101; //外备红蓝点血量
    public const int BRIREREL_PRO_MODULE_BLOOD_AMOUNT_AFFEECTED = 0x0102; //外备血量被影响程度

    /// <summary>
    /// This has the same value as MODULE_BUFF_SLOT.
    /// </summary>
    public const int BRIREREL_PRO_MODULE_STRIKE_AMOUNT_AFFEECTED = 0x0106; //装甲版伤害量
    public const int BRIREREL_PRO_MODULE_RFID_INFO = 0x0105; //增益点状态上传（RFID）

    public const int BRIREREL_PRO_MODULE_ARM_CONTROL = 0x0104; //武装控制

    /// <summary>
    /// 0x010B is also the value of BLOCK_HOUSE.
    /// </summary>
    public const int BRIREREL_PRO_MODULE_TIMESTAMP = 0x010B; //发送IOT时间戳
    public const int BRIREREL_PRO_MODULE_CARD_MODE = 0x010E; //电卡增益获取机制

    public const int Brirerel_Pro_Module_Heartbeat = 0x010F; //武备心跳
    public const int BRIREREL_PRO_MODULE_SCREEN_HEART = 0x0112; //地图终端是否连接
    public const int BRIREREL_PRO_MODULE_TEAM_LOGO = 0x01B0; //发送队徽到client


    public const int BRIREREL_PRO_SYNC_SILO_DEV_STATUS = 0x100; //掩体状态同步
    public const int BRIREREL_PRO_SYNC_DOOR_DEV_STATUS = 0x101; //掩体门状态同步
    public const int BRIREREL_PRO_RECOVER_CARD_STATUS = 0x102; //资源增益卡
    public const int BRIREREL_PRO_CHASSIS_POWER_EXCEED_2000W = 0x103; //底盘功率大于2000W

    public const int BRIREREL_PRO_MODULE_BUFF_SLOT = 0x0106;//buff槽状态切换
    public const int BRIREREL_PRO_ISLAND_ENERGY = 0x022;//前哨战据点占领数据
    public const int BRIREREL_PRO_MODULE_SILO = 0x99; //掩体开关
    public const int BRIREREL_PRO_MODULE_TRAP = 0x9A; //自动翻板
    public const int BRIREREL_PRO_MODULE_LIGHT_EFFECT = 0x9B; //灯条
    public const int BRIREREL_PRO_MODULE_MOTOR_DRIVER = 0x9C; //发射机构器
    public const int BRIREREL_PRO_MODULE_WARNING_SENSOR = 0x9D; //裁判系统预警模块接口
    /// <summary>
    /// 0x010A is also the value of LIGHTEDFFECT_RECOVER.
    /// </summary>
    public const int BRIREREL_PRO_MODULE_CAP_VOLTAGE = 0x010A; //电容能量温度

    public const int BRIREREL_PRO_MAGAZINE_STATUS = 0x010C; //弹仓状态

    public const int BRIREREL_PRO_SILO_STATUS = 0x010D; //预警程序给界面发的数据

    public const int BRIREREL_PRO_MISSILE_HIT_NOTIFY = 0x107;

    public const int BRIREREL_PRO_LIGHTEDFFECT_BASE = 0x109;

    public const int BRIREREL_PRO_LIGHTEDFFECT_RECOVER = 0x10A;     //复活
    public const int BRIREREL_PRO_BLOCK_HOUSE = 0x10B; //武备上报给 国内工控机的堡垒灯
    public const int BRIREREL_PRO_MODULE_INFO_COLLECT = 0x9E; //武备上报相关信息
    //MOTION CONTROLLER

    //HOST TO MOTION RACK
    public const int BRIREREL_PRO_LIFT_HOST_UP = 0xA2; //举升机构升起

    public const int BRIREREL_PRO_LIFT_HOST_FALL = 0xA3; //举升机构下降

    public const int BRIREREL_PRO_HOST_DEBUG_SPEED = 0xA4; //调试模式下发送速度

    public const int BRIREREL_PRO_HOST_NORMAL_SPEED = 0xA5; //普通模式n 下发送速度

    public const int BRIREREL_PRO_LIFT_MODE = 0xA6; //举升机构运行模式

    public const int BRIREREL_PRO_LIFT_RESET = 0xA7; //重置举升机构

    public const int BRIREREL_PRO_LIFT_CONFIG = 0xA8; //举升配置数据

    //蓝方定义的bug宏
    public const int BRIREREL_PRO_USE_BLUE_WHITE_BUG = 0xAA; //蓝方白框bug

    //MOTIONRACK TPP HOST
    public const int BRIREREL_PRO_LIFT_STATE_REPORT = 0xB1; //状态安全信息上报

    public const int BRIREREL_PRO_LIFT_CURRENT_HIGHT = 0xB2; //发送当前高度

    public const int BRIREREL_PRO_LIFT_LEDNOTIFY = 0xB3; //灯光提示

    public const int BRIREREL_PRO_LIFT_TEMPERATURE = 0xB4; //上传温度

    public const int BRIREREL_PRO_LIFT_WARNING_INFO = 0xB5; //上传报警信息

    //战报数据
    public const int BRIREREL_PRO_STATIC_DATA_REPORT = 0xC0; //历史远程吊射点击杀数
    public const int BRIREREL_PRO_ROBOT_MYKILLNUM_ACE = 0xC1; //我的机器人击杀数
    public const int BRIREREL_PRO_CLIENT_REQUEST = 0xC2; //客户端请求同步数据

    public const int BRIREREL_PRO_PLAYER_CHANGE = 0xC5; //切换观察对象

    public const int BRIREREL_PRO_Upgrade = 0xD0; //内部升级

    public const int BRIREREL_PRO_REBORN_STATUS = 0xE0; //客户端发送复活完成
    public const int BRIREREL_PRO_MODULE_OFFLINE_RATE = 0xE1; //武备掉线概率
    public const int BRIREREL_PRO_BUILDING_HP = 0xE2; //中央码盘HP
    public const int BRIREREL_PRO_ZERO_STRATEGY_SWITCH = 0xE3; //零附加策略模式切换

    public const int BRIREREL_PRO_FORBID_CHASSIS_OUTPUT = 0xE4; //强禁底盘输出

    public const int BRIREREL_PRO_SHOOTER_HEAT_CTRL = 0xE5; //射击热量控制

    public const int BRIREREL_PRO_REPAIR_BUFF = 0xE6; //维修站状态

    public const int BRIREREL_PRO_RECOVERY_BUFF = 0xE7; //回血buff

    public const int BRIREREL_PRO_COOLING_BUFF = 0xE8; //冷却buff

    public const int BRIREREL_PRO_DEFENCE_BUFF = 0xE9; //防御buff

    public const int BRIREREL_PRO_ATTACK_BUFF = 0xEA; //攻击buff

    public const int BRIREREL_PRO_REMAINING_ENERGY = 0xEB; //缓冲能量

    public const int BRIREREL_PRO_SHOOTER_HEAT = 0xEC; //当前枪口热量

    public const int BRIREREL_PRO_SHOOTER_BULLET_SPED = 0xED; //子弹速度

    public const int BRIREREL_PRO_SHOOTER_COOLING_HEAT = 0xEE; //发射机构枪口热量上限

    public const int BRIREREL_PRO_RESTART_CMD = 0xEF; //重启命令

    /// <summary>
    /// 0xA0 is also the value of GAME_STATE.
    /// </summary>
    public const int BRIREREL_PRO_I2C_TEST_HOST = 0xA0; //测试i2c

    /// <summary>
    /// Values 0x01 to 0x08 here repeat those of ARM_CONTROL, HIT_DETECTION and UPLOAD_RCHEARTBEAT.
    /// </summary>
    public const int BRIREREL_PRO_FRIENDLY_HEART = 0x01; //PC版心跳

    public const int BRIREREL_PRO_FRIENDLY_HEALTH = 0x02; //友方机器人血量

    public const int BRIREREL_PRO_FRIENDLY_BULLET = 0x03; //友方子弹数量

    public const int BRIREREL_PRO_FRIENDLY_AIIRCRAFT = 0x04; //空中支援数量

    public const int BRIREREL_PRO_ENEMY_HEALTH = 0x05; //敌方机器人剩余血量

    public const int BRIREREL_PRO_ENEMY_BULLET = 0x06; //敌方补给区补弹数量

    public const int BRIREREL_PRO_FRIENDLY_ID = 0x07; //房间玩家的id

    public const int BRIREREL_PRO_SYSTEM_STATUS = 0x08; //当前比赛的状态

    public const int BRIREREL_PRO_VISION1 = 0xF1; //视觉标志点信息

    public const int BRIREREL_PRO_VISION2 = 0xF2; //视觉标志点信息

    /// <summary>
    /// 0xA1 to 0xA4 and 0xA6 here repeat VOLATAGE and the lift and host speed commands.
    /// </summary>
    public const int BRIREREL_PRO_GAME_INFO = 0xA1; //比赛信息，传输裁判系统数值

    public const int BRIREREL_PRO_CAHSSIS_WIND = 0xA2; //风车状态信息
    public const int BRIREREL_PRO_CHASSIS_BULLETS = 0xA3; //补弹

    public const int BRIREREL_PRO_CHASSIS_HIT = 0xA4; //打击检测
    public const int BRIREREL_PRO_STATICS_GOAL = 0xA6;
    //底盘统计射弹角度

    public const int BRIREREL_PRO_CAP_SERVO_ANGLE_SELECT = 0xAA; //弹舱舵机角度选择

    public const int BRIREREL_PRO_HERO_UP_GRADE = 0x01C1; // 升级武器

    public const int BRIREREL_PRO_KILL_MSG = 0x40C1; //大图武器
    public const int BRIREREL_PRO_KILL_REBORN_MSG = 0x41C1; //大图武器 被击杀计数
    /// <summary>
    /// 0xD0 is also the value of Upgrade, HERO_DB_MSG and HERO_LEVEL_MSG.
    /// </summary>
    public const int BRIREREL_PRO_HP_MSG = 0xD0;
    public const int BRIREREL_PRO_ARMOR_MAX_HP = 0x51C1; //读取装甲板最大血量
    //解析
    public const int BRIREREL_PRO_ATT_MSG = 0x60C1; //大图武器子弹飞行速度参数
    public const int BRIREREL_PRO_HERO_DB_MSG = 0xD0; //大图武器子弹飞行速度参数
    public const int BRIREREL_PRO_HERO_LEVEL_MSG = 0xD0;
    //LIGHTBAR
    public const int BRIREREL_PRO_LIGHTBAR = 0x8A;
    //MIC
    public const int BRIREREL_PRO_MIC_CMD = 0x8D; //MIC
    //moudle
    public const int BRIREREL_PRO_CMD_SHUTDOWN = 0x8F; //关机
    public const int BRIREREL_PRO_CMD_SET_RESULUTION = 0x01E0;
    //逻辑错误息屏
    public const int BRIREREL_CMD_SET_SCREEN_BLANK = 0x01C2; //设置息屏
    public const int BRIREREL_CMD_SET_UI_STATE = 0x01C3; //设置ui状态
    public const int BRIREREL_CMD_REFLASH_UI = 0x01C4; //通知ui刷新
    public const int BRIREREL_CMD_HOST_STATUS = 0x01C5; //重发ui

    //雷达信息
    public const int Brirerel_Cmd_Raderinfo = 0x4AD;
    public const int BRIREREL_CMD_MAPCLICK = 0x08D2; //用于兑弹

    public ushort Raw;

    public byte Cmd_Set
    {
        get { return (byte)(Raw & 0xFF); }
        set { Raw = (ushort)((Raw & 0xFF00) | value); }
    }

    public ushort Cmd_Id
    {
        get { return (ushort)(Raw >> 8); }
        set { Raw = (ushort)((Raw & 0x00FF) | ((value & 0xFF) << 8)); }
    }
}

public enum BRIREREL_FATIGUE_TYPE
{
    HERO_FATIGUE = 4,
    INFANTRY_FATIGUE = 5
}

public enum BRIREREL_ROBOT_TYPE
{
    INFANTRY = 0x00,
    INFANTRY_UNION = 0X01,
    HERO = 0X02,
    ENGINEER = 0x03
}

/// <summary>
/// This is eight ints, 32 bytes, and any change here changes the size of RobotSyncData.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct hp_change_detail_val
{
    public int hp_val_change;
    public int hp_atked_changed;
    public int hp_snd_bullet_heat_change;
    public int hp_sht_spd_change;
    public int hp_lvl_change;
    public int hp_pwr_ofst_heat;
    public int hp_buf;
    public int hp_rfid;
}
