using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Created on first read of Instance. m_ins is private and never cleared here, so the same object
/// and its fields last for the whole process.
/// </summary>
public class DataManager
{
    private static DataManager m_ins;
    public string subId;
    public bool bLoginCompleted;
    public const int TOTAL_ROBOT_NUM = 22;
    public const int TOTAL_CLIENT_NUM = 12;
    public bool isMiddleMapShow;

    public static DataManager Instance
    {
        get
        {
            if (m_ins == null)
            {
                m_ins = new DataManager();
            }

            return m_ins;
        }
    }

    public RobotData robotData = new RobotData();
    public bool bMouseLock = true;
    public int currentVolume = 50;
    public int currentBGVolume = 50;
    public int MouseSensitive = 50;
    /// <summary>
    /// One generator is shared by all callers. System.Random instances must not be used from
    /// several threads at once.
    /// </summary>
    public System.Random rd = new System.Random();
}

public class RobotNetTransform
{
}

public class RobotData
{
    #region 机器人自定义数据

    public int robot_id;
    public int robot_type; //机器人类型
    public robot_status_t upRobotData;
    public robot_data_sync downRobotData;
    public int BulletNum;        // 机器人弹量

    #endregion

    /// <summary>
    /// Both sync objects are created here, so they are never null on a new RobotData.
    /// </summary>
    public RobotData()
    {
        upRobotData = new robot_status_t();
        downRobotData = new robot_data_sync();
    }
}

public class RobotUIData
{
    //策训帮助信息
    public byte robotType;
    public byte robotID;
    public byte teamID;

    /// <summary>
    /// 机器人名称
    /// </summary>
    public string robotName;

    /// <summary>
    /// UTF-8
    /// </summary>
    public byte[] RobotNameBytes = new byte[16];


    /// <summary>
    /// 机器人最大血量
    /// </summary>
    public int fixHP;

    /// <summary>
    /// 机器人当前血量
    /// </summary>
    public int curHP;

    public RobotStatus robotStatus = new RobotStatus();

    public RobotModuleStatus robotModule = new RobotModuleStatus();

    /// <summary>
    /// 机器人当前等级
    /// </summary>
    public byte level;

    /// <summary>
    /// 机器人当前经验值
    /// </summary>
    public Single exp;

    /// <summary>
    /// 升级所需总经验
    /// </summary>         
    public float levelUpExp;

    /// <summary>
    /// 击杀提供经验
    /// </summary>
    public float expOffer; /* 击杀提供经验 */

    /// <summary>
    /// 血量百分比变化详情
    /// </summary>
    public hp_change_detail_pct hpChangeDetailPct;

    /// <summary>
    /// 血量RTS变化详情
    /// </summary>
    public hp_change_detail_val RTSHpChangeVal;


    /// <summary>
    /// 击打中累计伤害值
    /// </summary>
    public int byAttackTotal;

    /// <summary>
    /// 击杀者
    /// </summary>
    public byte murderId;


    /// <summary>
    /// 机器人计时器
    /// </summary>
    public float robotTime;

    /// <summary>
    /// There are eight slots, and each element stays null until a BuffItem is assigned.
    /// </summary>
    public BuffItem[] buffSlots = new BuffItem[8];

    /// <summary>
    /// 机器人复活
    /// </summary>
    public int curRebornCD;

    /// <summary>
    /// 总弹量（请检查合法性原log中为char类型）
    /// </summary>
    public int bulletSum;


    /// <summary>
    /// 设置总的弹量
    /// </summary>
    public int golfSum;


    /// <summary>
    /// 剩余弹量
    /// </summary>
    public int hadBullet;


    public int small_shooter1_sum;
    public int small_shooter2_sum;

    public float customData1;
    public float customData2;
    public float customData3;

    public byte mask;

    /// <summary>
    /// 1号枪口射速
    /// </summary>
    public float smallSpeed;
    /// <summary>
    /// 1号枪口额定射速
    /// </summary>
    public float smallFixSpeed;
    /// <summary>
    /// 1号枪口当前热量
    /// </summary>
    public float smallCurHeat;
    /// <summary>
    /// 1号枪口热量上限
    /// </summary>
    public float smallFixHeat;
    /// <summary>
    /// 1号枪口射频
    /// </summary>
    public float smallFrequence;

    /// <summary>
    /// 2号枪口射速
    /// </summary>
    public float smallSpeed2;
    /// <summary>
    /// 2号枪口额定射速
    /// </summary>
    public float smallFixSpeed2;
    /// <summary>
    /// 2号枪口当前热量
    /// </summary>
    public float smallCurHeat2;
    /// <summary>
    /// 2号枪口热量上限
    /// </summary>
    public float smallFixHeat2;
    /// <summary>
    /// 2号枪口射频
    /// </summary>
    public float smallFrequence2;

    /// <summary>
    /// 大枪射速
    /// </summary>
    public float bigSpeed;
    /// <summary>
    /// 大枪额定射速
    /// </summary>
    public float bigFixSpeed;
    /// <summary>
    /// 大枪射频
    /// </summary>
    public float bigFrequence;
    /// <summary>
    /// 大枪当前热量
    /// </summary>
    public float bigCurHeat;
    /// <summary>
    /// 大枪热量上限
    /// </summary>
    public float bigFixHeat;

    /// <summary>
    /// 机器人底盘功率
    /// </summary>
    public float curPower;

    /// <summary>
    /// 机器人额定功率
    /// </summary>
    public float fixPower;

    /// <summary>
    /// 缓冲能量
    /// </summary>
    public float cachePower;

    /// <summary>
    /// 机器人可恢复功率限制
    /// </summary>
    public float fixCachePowerRecoverableThreshold;

    /// <summary>
    /// 机器人不可恢复功率限制
    /// </summary>
    public float fixCachePowerUnrecoverableThreshold;

    /// <summary>
    /// 机器人位置
    /// </summary>
    public UnityEngine.Vector4 position;

    /// <summary>
    /// 死亡倒计时
    /// </summary>
    public float remaindReviveTime;
    /// <summary>
    /// 地方机器人在基地区域（红图），禁用发射闸门。
    /// </summary>
    public bool sigWarningLevel3;

    /// <summary>
    /// 警告信用值
    /// </summary>
    public int warningCredit;

    /// <summary>
    /// 当前性能体系等级
    /// </summary>
    public S2C_性能体系_Notify_数据 performance;
    public int current_performance_point;
    public int hpLevel;
    public int chassisPowerLevel;
    public int shootSpeedLevel;

    /// <summary>
    /// Identity fields (robotType, robotID, teamID, robotName) are kept, as are fixHP, robotModule,
    /// buffSlots and hadBullet. Not every field returns to zero: cachePower restarts at 60 and
    /// warningCredit at 9.
    /// </summary>
    public void ClearData()
    {
        curHP = 0;
        robotTime = 0;
        level = 0;
        exp = 0;
        expOffer = 0;
        customData1 = 0;
        customData2 = 0;
        customData3 = 0;
        smallSpeed = 0;
        smallSpeed2 = 0;
        smallFixSpeed = 0;
        smallFixSpeed2 = 0;
        smallCurHeat = 0;
        smallCurHeat2 = 0;
        smallFixHeat = 0;
        smallFixHeat2 = 0;
        smallFrequence = 0;
        smallFrequence2 = 0;
        bigSpeed = 0;
        bigFixSpeed = 0;
        bigFrequence = 0;
        bigCurHeat = 0;
        bigFixHeat = 0;
        curPower = 0;
        fixPower = 0;
        cachePower = 60;
        remaindReviveTime = 0;
        warningCredit = 9;
        bulletSum = 0;
        golfSum = 0;
        // New objects replace the old ones instead of clearing them. Code still holding the old
        // RobotStatus or hp_change_detail_val keeps seeing its old values.
        RTSHpChangeVal = new hp_change_detail_val();
        robotStatus = new RobotStatus();
    }
}

/// <summary>
/// Each count byte is stored separately from its array. The arrays have fixed lengths (rfid 2,
/// blood 3, shooterDetect 3, strike 16), so a count larger than the length cannot be indexed.
/// </summary>
public class RobotModuleStatus
{
    public bool powerModule;
    public byte rfidNum;
    public bool[] rfid = new bool[2];
    public byte bloodNum;
    public bool[] blood = new bool[3];
    public byte shooterDetectNum;
    public bool[] shooterDetect = new bool[3];
    public byte uwbNum;
    public bool uwb;
    public byte strikeNum;
    public bool[] strike = new bool[16];
    public byte cameraNum;
    public bool camera;
    public byte capNum;
    public bool cap;
    public byte maincontrolNum;
    public bool maincontrol;
    public byte pmNum;
    public bool pm;
}

public class RobotStatus
{
    public Boolean connState;   // 在线/离线
    public bool joinState;
    public bool survivalState;  // 存活/死亡
    public int deathSubState;    // 100:怠惰 200:伤害 300:未知 400:比赛被主裁判关闭 500:某些判罚（非善终）
    public Boolean wifiWeak;    //是否wifi连接质量差
    public Boolean moduleOnline; // 云台连接状态
    public Boolean batteryLow; // 低电量
    public Boolean idConflict;// 队伍/选手ID冲突
}
