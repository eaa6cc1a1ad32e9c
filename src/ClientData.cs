/*
 * Holds the client's shared game state in one lazily created ClientDataManager, whose public
 * fields other code reads and writes directly. Its private constructor pre-creates robot entries
 * for red IDs 1 to 11 and blue IDs 101 to 111, both team records, two AttackRuneStatus entries and
 * supply slots 1 to 4. It also points rdata at robot 1. GetRobotDataIterator walks the same two ID
 * ranges, red first, then blue. TeamInfoData is a plain per-team record of names, scores, HP
 * totals, warning counts and bullet figures.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ClientDataManager
{
    private static ClientDataManager m_Ins;

    public const string LOGIN_LOCAL_IP = "127.0.0.1";
    public const int LOGIN_PORT = 15862;
    public const int LOGIN_STATUS_NORMAL = 0;
    public const int LOGIN_STATUS_LOGINED = 1;
    public const int LOGIN_STATUS_DISCONNECTED = 2;
    public const int MAXGAMEROUND = 7;

    /// <summary>
    /// Creates the single instance on first read and returns that same object afterwards; nothing
    /// in this class replaces or resets it.
    /// </summary>
    public static ClientDataManager Instance
    {
        get
        {
            if (m_Ins == null)
            {
                m_Ins = new ClientDataManager();
            }

            return m_Ins;
        }
    }

    /// <summary>
    /// Indexed directly by robot ID. Only 1 to 11 and 101 to 111 are filled in the constructor;
    /// every other slot stays null.
    /// </summary>
    public RobotUIData[] robotsData = new RobotUIData[RobotUserID.ROBOT_MAX];

    public int[] Version = { 8, 5, 0, 23 };
    public TeamInfoData[] teamInfos = new TeamInfoData[2];

    public int LoginStatus;
    public int studentLoginStatus;
    public byte ClientIndexID;
    public byte ClientUserID;
    public byte ClientTeamID;
    public RobotUIData rdata; //默认为1号机器人数据

    public int GameProgressStatus;

    public bool isPaused;

    public int PrepareCountDownTime;

    public int GameCountDownTime;

    public float GamePassTime;

    public double GameLeftTime;
    public int ScoreRed;
    public int ScoreBlue;
    public int totalRound;
    public int currentRound;

    public byte WinTeamID;
    public byte GameOverReason;

    public SupplySync[] supplyStatus = new SupplySync[5]; //下标索引为地面物资点，忽略[0]，自定义同步

    public AttackRuneStatus[] attackRuneStatus;

    public SHIELDDATA baseShield = new SHIELDDATA();

    //冷却中断相关
    public SiloDevStatusSyncData siloData = new SiloDevStatusSyncData();
    public int IsRecordVideo;

    public ResultDataInfo ResultInfo = new ResultDataInfo();

    public SundryInfo sundryInfo = new SundryInfo();
    public RuneSync redRune = new RuneSync();
    public RuneSync blueRune = new RuneSync();
    public bool WarningLevel4;
    public bool IsSettingPanelOpening;
    public float MapYawOffset = 0.0f;
    public byte[] winnerArr = new byte[5];
    /// <summary>
    /// Both round arrays have MAXGAMEROUND (7) slots, so a round index must stay within 0 to 6.
    /// </summary>
    public int[] records = new int[MAXGAMEROUND];
    public int[] result_records = new int[MAXGAMEROUND];
    public byte gunType;
    public int result_total_round;
    public long result_game_id;
    public IslandEnergyData islandInfo = new IslandEnergyData();
    public RFIDSync rfidSync;
    public AirplaneStatusNotify redAirplaneStatus = new AirplaneStatusNotify();
    public AirplaneStatusNotify blueAirplaneStatus = new AirplaneStatusNotify();
    public AirportSync redAirport = new AirportSync();
    public AirportSync blueAirport = new AirportSync();
    public int airplaneStatus;
    public int airplaneEnery;
    public int airplaneAttackBullets;
    public int airplaneShootTime;
    public int airplaneFixTime;
    /// <summary>
    /// Fills only the slots listed below; any robotsData or supplyStatus index not set here stays
    /// null.
    /// </summary>
    private ClientDataManager()
    {
        // Every ID fits in a byte.
        for (int i = 1; i < RobotUserID.ROBOT_REDMAX; ++i)
        {
            robotsData[i] = new RobotUIData();
            robotsData[i].robotID = (byte)i;
        }

        // Likewise covers IDs 101 to 111, with ROBOT_BLUEMAX (112) as the exclusive bound, so
        // slots 12 to 100 and 112 to 199 are never filled.
        for (int i = RobotUserID.ROBOT_BLUE1; i < RobotUserID.ROBOT_BLUEMAX; ++i)
        {
            robotsData[i] = new RobotUIData();
            robotsData[i].robotID = (byte)i;
        }

        // rdata refers to the same object as robotsData[1], so a change made through either
        // reference shows in both.
        rdata = robotsData[1];

        // teamInfos has exactly two slots, so a team index here is 0 or 1.
        for (int i = 0; i < 2; ++i)
        {
            teamInfos[i] = new TeamInfoData();
        }

        attackRuneStatus = new AttackRuneStatus[2];
        for (int i = 0; i < 2; ++i)
        {
            attackRuneStatus[i] = new AttackRuneStatus();
        }

        // Index 0 is left null, in line with the field's note that slot 0 is ignored.
        supplyStatus[1] = new SupplySync();
        supplyStatus[2] = new SupplySync();
        supplyStatus[3] = new SupplySync();
        supplyStatus[4] = new SupplySync();
    }

    public bool setGunSight = true;
    public bool setControlType = true;
    public int gamemode = 1; //操作模式设置，0小键盘模式，1常规操作模式，2自由飞行模式
    
    public int current_freq;

    public int tx_connect;

    public int current_speed_rate;

    public int current_country_code;

    public int current_tx_temperature;

    public bool isLogouting;
    public bool oldVideoIsPlaying;
    public float 中心增益点冷却时间;

    /// <summary>
    /// Yields lazily in ID order, red 1 to 11 then blue 101 to 111, and skips null slots. The array
    /// is read as the caller enumerates, not when the method is called, so an entry replaced in
    /// between is what the caller sees.
    /// </summary>
    public IEnumerable<RobotUIData> GetRobotDataIterator()
    {
        for (int i = 1; i < RobotUserID.ROBOT_REDMAX; ++i)
        {
            if (robotsData[i]!=null)
                yield return robotsData[i];
        }
        for (int i = RobotUserID.ROBOT_BLUE1; i < RobotUserID.ROBOT_BLUEMAX; ++i) 
        {
            if (robotsData[i]!=null)
                yield return robotsData[i];
        }
    }

    public bool isRMClient = false;
    public float data1;
    public float data2;
    public float data3;
    public byte mask;
    public Sprite redSchoolIcon;
    public Sprite blueSchoolIcon;
    public int ChassisPower;
    public int ShooterPower;
    public int PanPower;
    public PerformanceSyncInfo[] performance_hero = new PerformanceSyncInfo[4];
    public PerformanceSyncInfo[] performance_infantry = new PerformanceSyncInfo[4];
    
    /// <summary>
    /// Covers C to Z except I, M and P. A, B, I, M and P have no entry, so the indexer throws
    /// KeyNotFoundException for them; use TryGetValue or ContainsKey for unchecked keys.
    /// </summary>
    public static Dictionary<KeyCode, string> Alphabet = new Dictionary<KeyCode, string>()
    {
        {KeyCode.C, "C"},
        {KeyCode.D, "D"},
        {KeyCode.E, "E"},
        {KeyCode.F, "F"},
        {KeyCode.G, "G"},
        {KeyCode.H, "H"},
        {KeyCode.J, "J"},
        {KeyCode.K, "K"},
        {KeyCode.L, "L"},
        {KeyCode.N, "N"},
        {KeyCode.O, "O"},
        {KeyCode.Q, "Q"},
        {KeyCode.R, "R"},
        {KeyCode.S, "S"},
        {KeyCode.T, "T"},
        {KeyCode.U, "U"},
        {KeyCode.V, "V"},
        {KeyCode.W, "W"},
        {KeyCode.X, "X"},
        {KeyCode.Y, "Y"},
        {KeyCode.Z, "Z"},
    };

    internal bool islocal = true;

    public const int SPAN = 5;
    public float lasttime;
    /// <summary>
    /// Starts at 5 like SPAN, but as an instance field it can be changed at run time, while SPAN
    /// cannot.
    /// </summary>
    public float mapclickspan = 5; //5秒
}

/// <summary>
/// Every field starts at its default (0 or null). ClientDataManager creates the two instances but
/// sets none of their fields itself.
/// </summary>
public class TeamInfoData
{
    public int team_id;
    public string team_name;
    public string team_draw;
    public string emblem;
    public string college_name;
    public string college_logo;
    public int score;
    public int totalHP;
    public int totalHurt;
    public int currentHP;
    public int warning1Count;
    public int warning2Count;
    public int warning3Count;
    public int BigBulletAvailableNum;
    public int SmallBulletAvailableNum;
    public int bloodPackNum;
    public int gainPointData;
    public int coinNum;
    public int BigBulletCanBuyNum;
    public int SmallBulletCanBuyNum;
    public int SmallBulletQuotaNum;
    public int BigBulletQuotaNum;
}
