/*
 * Gathers numeric ID constants. RobotUserID numbers each team's robots, with each blue ID equal to
 * the matching red ID plus 100. UserID numbers environment devices, clients, server and observer
 * entries, simulators, recorders and broadcast groups in one integer space. Several names are
 * aliases that share a value, so a comparison by value cannot tell them apart. UserDef pairs a
 * user ID with a type byte and an id byte.
 */
using UnityEngine;

/// <summary>
/// Red IDs run from 1 to 11 and blue IDs from 101 to 111; ROBOT0 is 0 and lies outside both ranges.
/// </summary>
public class RobotUserID
{
    public const int ROBOT0 = 0;

    //红方
    public const int ROBOT_RED1 = 1;
    public const int ROBOT_RED2 = 2;
    public const int ROBOT_RED3 = 3;
    public const int ROBOT_RED4 = 4;
    public const int ROBOT_RED5 = 5;
    public const int ROBOT_RED6 = 6;
    public const int ROBOT_RED7 = 7;
    public const int ROBOT_RED8 = 8;
    public const int ROBOT_RED9 = 9;
    public const int ROBOT_RED10 = 10;
    public const int ROBOT_RED11 = 11;
    /// <summary>
    /// Sits one past ROBOT_RED11, so a loop using i &lt; 12 stops after 11.
    /// </summary>
    public const int ROBOT_REDMAX = 12;

    //红方特殊机器人ID
    public const int ROBOT_REDAIRPLANE = 6;  //小飞机机器人ID
    /// <summary>
    /// Each role name here equals a numbered red ID from 6 to 11, so it is an alias for that robot,
    /// not an extra one.
    /// </summary>
    public const int ROBOT_REDGUARD = 7;     //伴随步兵
    public const int ROBOT_REDLAUNCH = 8;    //飞镖发射架
    public const int ROBOT_REDRADAR = 9;     //雷达站
    public const int ROBOT_REDBASE = 10;     //基地
    public const int ROBOT_REDOUTPOST = 11;  //前哨站

    //蓝方
    public const int ROBOT_BLUE1 = 101;
    public const int ROBOT_BLUE2 = 102;
    public const int ROBOT_BLUE3 = 103;
    public const int ROBOT_BLUE4 = 104;
    public const int ROBOT_BLUE5 = 105;
    public const int ROBOT_BLUE6 = 106;
    public const int ROBOT_BLUE7 = 107;
    public const int ROBOT_BLUE8 = 108;
    public const int ROBOT_BLUE9 = 109;
    public const int ROBOT_BLUE10 = 110;
    public const int ROBOT_BLUE11 = 111;
    /// <summary>
    /// Exclusive bound for blue IDs, so loops cover 101 to 111.
    /// </summary>
    public const int ROBOT_BLUEMAX = 112;

    //蓝方特殊机器人ID
    public const int ROBOT_BLUEAIRPLANE = 106;  //小飞机机器人ID
    /// <summary>
    /// Blue role IDs are the red ones plus 100, for example ROBOT_REDGUARD 7 and ROBOT_BLUEGUARD
    /// 107.
    /// </summary>
    public const int ROBOT_BLUEGUARD = 107;     //伴随步兵
    public const int ROBOT_BLUELAUNCH = 108;    //飞镖发射架
    public const int ROBOT_BLUERADAR = 109;     //雷达站
    public const int ROBOT_BLUEBASE = 110;      //基地
    public const int ROBOT_BLUEOUTPOST = 111;   //前哨站
    

    /// <summary>
    /// Sizes arrays indexed straight by robot ID, so it must stay above 111, the highest blue ID.
    /// It has the same value as UserID.RMAR_ALL, so the two cannot be told apart by value.
    /// </summary>
    public const int ROBOT_MAX = 200;
}

/// <summary>
/// Ranges by value: 20 to 39 environment entries, 40 to 59 clients, 60 to 76 the ServerUI,
/// challenge, OB, server and MC entries, 81 to 92 ground lights, 101 to 122 simulator indices, 131
/// to 147 recording and screen clients, and 190 to 200 groups.
/// </summary>
public class UserID
{
    public const int ENV_NONE = 20;
    public const int ENV_ISLAND = 21;
    public const int ENV_MAINBUFF1 = 22;
    public const int ENV_MAINBUFF2 = 23;
    public const int ENV_AIRPORT1 = 24;
    public const int ENV_AIRPORT2 = 25;
    /// <summary>
    /// ENV_NULL1 and ENV_NULL2 share 26 and 27 with ENV_REDLIFT1 and ENV_REDLIFT2, so a value of 26
    /// or 27 matches both names.
    /// </summary>
    public const int ENV_NULL1 = 26;
    public const int ENV_NULL2 = 27;
    public const int ENV_FIREPOINT1 = 28;
    public const int ENV_FIREPOINT2 = 29;

    public const int ENV_REDLIFT1 = 26;
    public const int ENV_REDLIFT2 = 27;
    public const int ENV_BLUELIFT1 = 30;
    public const int ENV_BLUELIFT2 = 31;

    public const int ENV_SUPPLY_RED1 = 32;
    public const int ENV_SUPPLY_RED2 = 33;
    public const int ENV_SUPPLY_BLUE1 = 34;
    public const int ENV_SUPPLY_BLUE2 = 35;

    public const int ENV_REDFLYCAT = 36;
    public const int ENV_BLUEFLYCAT = 37;

    /// <summary>
    /// Value 38 has no name. ENV_END (39) closes the environment range just before CLIENT0 (40).
    /// </summary>
    public const int ENV_END = 39;

    public const int CLIENT0 = 40;

    public const int CLIENT1 = 41;
    public const int CLIENT2 = 42;
    public const int CLIENT3 = 43;
    public const int CLIENT4 = 44;
    public const int CLIENT5 = 45;
    public const int CLIENT6 = 46;
    public const int CLIENT7 = 47;
    public const int CLIENT8 = 48;
    public const int CLIENT9 = 49;
    public const int CLIENT10 = 50;
    public const int CLIENT11 = 51;
    public const int CLIENT12 = 52;
    public const int CLIENT13 = 53;
    public const int CLIENT14 = 54;
    public const int CLIENT15 = 55;
    public const int CLIENT16 = 56;
    public const int CLIENT17 = 57;
    public const int CLIENT18 = 58;
    public const int CLIENT19 = 59;

    /// <summary>
    /// Red player clients are aliases of CLIENT1 to CLIENT6 (41 to 46).
    /// </summary>
    public const int CLIENT_RED1 = 41;
    public const int CLIENT_RED2 = 42;
    public const int CLIENT_RED3 = 43;
    public const int CLIENT_RED4 = 44;
    public const int CLIENT_RED5 = 45;
    public const int CLIENT_RED6 = 46;

    /// <summary>
    /// Blue player clients are aliases of CLIENT11 to CLIENT16 (51 to 56), which leaves 47 to 50
    /// and 57 to 59 with no team name.
    /// </summary>
    public const int CLIENT_BLUE1 = 51;
    public const int CLIENT_BLUE2 = 52;
    public const int CLIENT_BLUE3 = 53;
    public const int CLIENT_BLUE4 = 54;
    public const int CLIENT_BLUE5 = 55;
    public const int CLIENT_BLUE6 = 56;

    /// <summary>
    /// Client indices are numbered apart from user IDs: red runs from 1 to 8 and blue from 11 to
    /// 18, so blue index n equals red index n plus 10.
    /// </summary>
    public const int CLIENT_INDEX_RED1 = 1;
    public const int CLIENT_INDEX_RED2 = 2;
    public const int CLIENT_INDEX_RED3 = 3;
    public const int CLIENT_INDEX_RED4 = 4;
    public const int CLIENT_INDEX_RED5 = 5;
    public const int CLIENT_INDEX_RED6 = 6;
    public const int CLIENT_INDEX_RED7 = 7;
    public const int CLIENT_INDEX_RED8 = 8;

    public const int CLIENT_INDEX_BLUE1 = 11;
    public const int CLIENT_INDEX_BLUE2 = 12;
    public const int CLIENT_INDEX_BLUE3 = 13;
    public const int CLIENT_INDEX_BLUE4 = 14;
    public const int CLIENT_INDEX_BLUE5 = 15;
    public const int CLIENT_INDEX_BLUE6 = 16;
    public const int CLIENT_INDEX_BLUE7 = 17;
    public const int CLIENT_INDEX_BLUE8 = 18;

    public const int ServerUI = 60;
    public const int ChallengeClient_Red = 61;
    public const int ChallengeClient_Blue = 62;
    public const int OB0 = 63;
    public const int OB1 = 64;
    public const int OB2 = 65;
    public const int ServerLog = 66;
    public const int ServerMap = 67;
    public const int ServerMap2 = 68;

    public const int MC1 = 71;
    public const int MC2 = 72;
    public const int MC3 = 73;
    public const int MC4 = 74;
    public const int MC5 = 75;
    public const int MC6 = 76;

    /// <summary>
    /// The constants after this one use values from 81 up to 200, so they lie outside any range
    /// bounded by MAX_USER_ID.
    /// </summary>
    public const int MAX_USER_ID = 80;

    //战局系统，环境灯管理分配
    public const int ENV_GROUNDLIGHTNONE = 81;
    public const int ENV_GROUNDLIGHT_RED_BRIDGE = 82;
    public const int ENV_GROUNDLIGHT_RED_GUANKOU = 83;
    public const int ENV_GROUNDLIGHT_RED_WASTEDLAND = 84;
    public const int ENV_GROUNDLIGHT_BLUE_BRIDGE = 85;
    public const int ENV_GROUNDLIGHT_BLUE_GUANKOU = 86;
    public const int ENV_GROUNDLIGHT_BLUE_WASTEDLAND = 87;
    public const int ENV_GROUNDLIGHTRECOVER1 = 88;
    public const int ENV_GROUNDLIGHTRECOVER2 = 89;
    public const int ENV_GROUNDLIGHTREBASE1 = 90;
    public const int ENV_GROUNDLIGHTREBASE2 = 91;
    public const int ENV_GROUNDLIGHTMAX = 92;

    //半实物仿真
    public const int SIMULATOR_INDEX_RED1 = 101;
    public const int SIMULATOR_INDEX_RED2 = 102;
    public const int SIMULATOR_INDEX_RED3 = 103;
    public const int SIMULATOR_INDEX_RED4 = 104;
    public const int SIMULATOR_INDEX_RED5 = 105;
    public const int SIMULATOR_INDEX_RED6 = 106;
    public const int SIMULATOR_INDEX_RED7 = 107;
    public const int SIMULATOR_INDEX_RED8 = 108;
    public const int SIMULATOR_INDEX_RED9 = 109;
    public const int SIMULATOR_INDEX_RED10 = 110;

    /// <summary>
    /// Blue simulator n equals red simulator n plus 10. Simulator indices 101 to 120 overlap blue
    /// robot IDs 101 to 111 by value, so a bare number does not say which kind it is.
    /// </summary>
    public const int SIMULATOR_INDEX_BLUE1 = 111;
    public const int SIMULATOR_INDEX_BLUE2 = 112;
    public const int SIMULATOR_INDEX_BLUE3 = 113;
    public const int SIMULATOR_INDEX_BLUE4 = 114;
    public const int SIMULATOR_INDEX_BLUE5 = 115;
    public const int SIMULATOR_INDEX_BLUE6 = 116;
    public const int SIMULATOR_INDEX_BLUE7 = 117;
    public const int SIMULATOR_INDEX_BLUE8 = 118;
    public const int SIMULATOR_INDEX_BLUE9 = 119;
    public const int SIMULATOR_INDEX_BLUE10 = 120;
    /// <summary>
    /// OTHER_ALL (121) and ALL (122) follow directly after the last blue simulator index.
    /// </summary>
    public const int SIMULATOR_INDEX_OTHER_ALL = 121;
    public const int SIMULATOR_INDEX_ALL = 122;


    public const int VIDEO_RECORD_CLIENT1 = 131;
    public const int VIDEO_RECORD_CLIENT2 = 132;
    public const int VIDEO_RECORD_CLIENT3 = 133;
    public const int VIDEO_RECORD_CLIENT4 = 134;
    public const int VIDEO_RECORD_CLIENT5 = 135;

    public const int AR_BLOOD_CLIENT1 = 140;
    public const int AR_BLOOD_CLIENT2 = 141;
    public const int AR_BLOOD_CLIENT3 = 142;

    public const int SITELIGHT_CLIENT = 143;

    public const int VIDEOJUDGE_CLIENT = 144;

    public const int RedSupplyScreen = 145;
    public const int BlueSupplyScreen = 146;
    
    public const int ScreenVideo = 147;

    /// <summary>
    /// From 190 upward each value names a group rather than a single user; RMAR_ALL (200) is the
    /// highest value defined here.
    /// </summary>
    public const int GROUPID = 190;
    public const int ROBOTS_ALL = 191;
    public const int ROBOTS_RED_ALL = 192;
    public const int ROBOTS_BLUE_ALL = 193;
    public const int ENVS_ALL = 194;
    public const int CLIENTS_ALL = 195;
    public const int PLAYER_CLIENTS_ALL = 196;
    public const int PLAYER_CLIENTS_RED_ALL = 197;
    public const int PLAYER_CLIENTS_BLUE_ALL = 198;
    public const int SERVERUI_ALL = 199;
    public const int RMAR_ALL = 200;
}

/// <summary>
/// Holds a user ID together with a type byte and an id byte. The constructor assigns each argument
/// unchanged, and nothing checks that the three agree.
/// </summary>
public class UserDef
{
    public int userid;
    public byte type;
    public byte id;

    public UserDef(int _userid, byte _type, byte _id)
    {
        userid = _userid;
        type = _type;
        id = _id;
    }
}
