/*
 * Holds the string keys passed to LanguageManager.GetString, one constant per translatable text,
 * grouped by panel or message kind. Each value must match a key in the JSON language pack exactly,
 * because the dictionary compares ordinally and case-sensitively. A missing key makes GetString
 * log a warning and return the key itself. When a PictureLanguage component holds a key, the
 * translated text is used as a sprite name. TranslateTextAttribute is an empty marker attribute
 * declared beside the class.
 */
using System;
/// <summary>
/// Constants are read through the type name, as LanguageTextKey.Robot_Hero, with no object needed.
/// As consts, their values are copied into each compiled caller, so a change reaches callers in
/// another assembly only after those callers rebuild.
/// </summary>
public class LanguageTextKey
{
    //static 
    private static LanguageTextKey m_instance;

    //Message
    public const string Robot_Standard = "Robot_Standard";//Message_0001
    /// <summary>
    /// Each value below is compared letter for letter with the pack's keys. Changing a value
    /// without changing the pack makes GetString log a warning and show the raw key on screen. The
    /// Message_ numbers in the notes are not part of any value.
    /// </summary>
    public const string Robot_Hero = "Robot_Hero";//Message_0002
    public const string Robot_Engineer = "Robot_Engineer";//Message_0003
    public const string Robot_Aerial = "Robot_Aerial";//Message_0004
    public const string Robot_Sentry = "Robot_Sentry";//Message_0005
    public const string Robot_Dart = "Robot_Dart";//飞镖Message_0006
    public const string Robot_Gate = "Robot_Gate";//闸门  message_0007
    public const string Robot_Radar = "Robot_Radar";//雷达
    public const string Robot_Outpost = "Robot_Outpost";//前哨站  MESSAGE_0008
    public const string Robot_Base = "Robot_Base";//基地
    public const string Robot_Supplier = "Robot_Supplier";//补给MESSAGE_0009
    /// <summary>
    /// Device_ keys follow the same rule. The pack has one entry per key, not per group, so a new
    /// constant here needs its own JSON entry, or the key itself is displayed.
    /// </summary>
    public const string Device_ResourceIsland = "Device_ResourceIsland";//资源岛
    public const string Device_ElevatedGround = "Device_ElevatedGround";//高地
    public const string Device_GainZone = "Device_GainZone";//增益区域
    /// <summary>
    /// All Module_ keys except Module_Cap below have values identical to their names.
    /// </summary>
    public const string Module_Armor = "Module_Armor";//装甲模块MESSAGE_0010
    public const string Module_SpeedMon = "Module_SpeedMon";//速度模块
    public const string Module_LightInd = "Module_LightInd";//光灯模块
    public const string Module_RFID = "Module_RFID";//RFID模块
    public const string Module_UWB = "Module_UWB";//UWB定位模块
    public const string Module_VTM = "Module_VTM";//图传模块
    public const string Module_WIFI = "Module_WIFI";//WiFi模块
    public const string Module_BigMuzzle = "Module_BigMuzzle";//大枪口
    public const string Module_SmallMuzzle = "Module_SmallMuzzle";//小枪口
    /// <summary>
    /// The value ends in upper-case CAP while the name ends in Cap. Because lookup is
    /// case-sensitive, the pack must hold Module_CAP, and an entry spelled Module_Cap would not be
    /// found.
    /// </summary>
    public const string Module_Cap = "Module_CAP";//底盘超级电容MESSAGE_0020
    public const string Module_PM = "Module_PM";//电源管理模块
    /// <summary>
    /// Matched exactly as spelled, Message_Offine. Message_Offine2 further down is a separate key
    /// with its own entry.
    /// </summary>
    public const string Message_Offine = "Message_Offine";//{Country} 机器人{Index} :【离线】，其他机器人【离线】时，自动结算
    public const string Message_Red = "Message_Red";//红
    public const string Message_Blue = "Message_Blue";//蓝MESSAGE_0030
    public const string Message_RoboticArm = "Message_RoboticArm";//机械臂
    public const string Message_CustomizedProgram = "Message_CustomizedProgram";//自定义程序
    /// <summary>
    /// The note shows {Type} and %d markers, so the pack text for this key is a template. GetString
    /// returns it unfilled, and any substitution happens after the lookup.
    /// </summary>
    public const string Message_Performance = "Message_Performance";//{Type}等级%d机器人血量上限、射速上限
    public const string Message_MaximumHP = "Message_MaximumHP";//【血量上限】：
    public const string Message_Chassis = "Message_Chassis";//【底盘功率上限】
    public const string Message_MaximumLaunchingSpeed = "Message_MaximumLaunchingSpeed";//【射速上限】
    public const string Message_TechnicalTimeout = "Message_TechnicalTimeout";//{Country}前三分钟发育超时
    /// <summary>
    /// Here the value differs from the name: it holds a hyphen, Message_Three-MinuteSetup, which an
    /// identifier cannot. The constant can be renamed freely, but the string must keep matching the
    /// pack.
    /// </summary>
    public const string Message_ThreeMinuteSetup = "Message_Three-MinuteSetup";//{Country}未在前3分钟部署
    /// <summary>
    /// The round number comes from the %d in the stored text, not from the key, so one key serves
    /// every round.
    /// </summary>
    public const string Message_Round = "Message_Round";//第%d回合开始！
    public const string Message_Initializing = "Message_Initializing";//UI及设备已完成初始化！{Country}战队本局比赛战术信息为：{Info}
    /// <summary>
    /// The note gives only a message number, so this key's text exists only in the pack.
    /// </summary>
    public const string Message_Invincible = "Message_Invincible";//MESSAGE_0040
    public const string Message_Type = "Message_Type";//模式%d：{State}
    /// <summary>
    /// Each side has its own key and its own pack entry, rather than one key with a side marker.
    /// </summary>
    public const string Message_RedNumber = "Message_RedNumber";//红方%d【目标机器人】进攻，蓝方选手应立即开启无敌！
    public const string Message_BlueNumber = "Message_BlueNumber";//蓝方%d【目标机器人】进攻，红方选手应立即开启无敌！
    public const string Message_None = "Message_None";//无目标
    public const string Message_SpeedofLaunch = "Message_SpeedofLaunch";//发射速度不为0且第三枪口未击打任何装甲板时，常规枪口射速 > 发射速度  × 4 Hz
    public const string Message_ProjectileQuantity = "Message_ProjectileQuantity";//性能系统判断：1min内16mm总弹量超过80发
    public const string Message_OverHeat = "Message_OverHeat";//性能系统判断：1min内17mm总热量超过400
    public const string Message_EnableShooterby = "Message_EnableShooterby";//在使用英雄机器人第二枪口前，必须将前哨站扣血至无防御状态
    /// <summary>
    /// Message_AttackBuff further down carries a note with the same text. The two are distinct
    /// keys, and each is looked up on its own.
    /// </summary>
    public const string Message_Atk = "Message_Atk";//【ATK%d增益】+%d%攻击力加成MESSAGE_0050
    public const string Message_OVPWR = "Message_OVPWR";//三级预警反馈：OVPWR
    public const string Message_OVHT = "Message_OVHT";//三级预警反馈：OVHT
    public const string Message_OVSP = "Message_OVSP";//三级预警反馈：OVSP
    public const string Message_Warning = "Message_Warning";//MESSAGE_0054
    public const string Message_Eject = "Message_Eject";//{Country}机器人成功弹出20kg弹丸，中间弹仓占用
    public const string Message_Collide = "Message_Collide";//红方【RFID1模块】发生碰撞后，同一局的另一台【RFID模块】已发生碰撞且碰撞时未离开大资源岛
    public const string Message_Offine2 = "Message_Offine2";//{Country}【环形大资源岛】离线期间，经过【巡高台】的机器人血量加倍；
    public const string Message_Eject2 = "Message_Eject2";//{Country}机器人成功弹出10kg弹丸，前哨站或前哨站弹仓占用
    public const string Message_Defeat = "Message_Defeat";//{Country}发生10s掉血超过1000，该机器人回红气，并对对方{Country}机器人执行50%%血量惩罚
    public const string Message_TotalDamage = "Message_TotalDamage";//{Country}累计10s装甲伤害超过2500，该机器人回红气  
    /// <summary>
    /// These are three outcome keys that resolve independently, so a missing draw entry shows
    /// Message_Draw while the win texts still translate.
    /// </summary>
    public const string Message_RedWin = "Message_RedWin";//红方胜利
    public const string Message_BlueWin = "Message_BlueWin";//蓝方胜利
    public const string Message_Draw = "Message_Draw";//平局
    public const string Message_BaseDeath = "Message_BaseDeath";//己方基地死亡
    public const string Message_RobotAllDeath = "Message_RobotAllDeath";//己方机器人全部死亡
    public const string Message_TimeDeterminationBaseHP = "Message_TimeDeterminationBaseHP";//时间到，根据基地血量判定胜负
    public const string Message_ManualDetermination = "Message_ManualDetermination";//手动确认胜负，一旦确定不可修改
    public const string Message_TimeDeterminationALLATKHP = "Message_TimeDeterminationALLATKHP";//时间到，根据全场攻方剩余总血量判定胜负
    public const string Message_TimeDeterminationOutpostHP = "Message_TimeDeterminationOutpostHP";//前哨站时间到，根据己方剩余血量判定前哨站胜负
    public const string Message_TimeDeterminationSentryHP = "Message_TimeDeterminationSentryHP";//哨兵工程时间到，根据剩余血量判定胜负
    public const string Message_BaseOffineLong = "Message_BaseOffineLong";//基地全程离线超15s，直接判负
    public const string Message_TimeDeterminationALLRemainingHP = "Message_TimeDeterminationALLRemainingHP";//时间到，根据全场防方剩余总血量判定胜负
    public const string Message_Smash = "Message_Smash";//摔倒！
    public const string Message_Reviving = "Message_Reviving";//己方机器人正在回防
    public const string Message_Ejection = "Message_Ejection";//弹出补给站50弹丸！
    public const string Message_GraveBreach = "Message_GraveBreach";//己方机器人已被击破！
    /// <summary>
    /// Lv1 to Lv4 form one series with the level in the name. The later Message_WarningLV1 to LV5
    /// keys are a different series with their own entries.
    /// </summary>
    public const string Message_Lv1Warning = "Message_Lv1Warning";//一级预警：己方%d超功率！
    public const string Message_Lv2Warning = "Message_Lv2Warning";//二级预警：己方%d超功率！
    public const string Message_Lv3Warning = "Message_Lv3Warning";//三级预警：己方%d超功率！即将进入冻结！
    public const string Message_Lv4Warning = "Message_Lv4Warning";//四级预警：已进入冻结！
    /// <summary>
    /// Three DeductRobotHP keys exist: this one and the 50Pa and 5Pa variants below. Each suffix
    /// names a separate pack entry.
    /// </summary>
    public const string Message_DeductRobotHP = "Message_DeductRobotHP";//被击打的对象为宝箱且被击打功率大于5Pa且【高台2过渡台阶】已被激活，您的机器人将扣除本体血量
    public const string Message_BaseBeAttack = "Message_BaseBeAttack";//基地正受到攻击
    public const string Message_RefereeOffine = "Message_RefereeOffine";//裁判系统首次离线，请注意
    public const string Message_IslandBuffBeginsCooling = "Message_IslandBuffBeginsCooling";//机器人从“增益区域”撤回资源岛，【资源岛增益】开始冷却
    public const string Message_IslandBuffStopsCooling = "Message_IslandBuffStopsCooling";//机器人已返回资源岛，资源岛增益充能停止冷却
    public const string Message_IslandBuffOccupied = "Message_IslandBuffOccupied";//资源岛已处于激活状态，无法再次激活
    public const string Message_EnemyGetIslandBuff = "Message_EnemyGetIslandBuff";//敌方获得资源岛增益！
    public const string Message_GetIslandBuff = "Message_GetIslandBuff";//我方获得资源岛增益！
    public const string Message_ArmorDamaged = "Message_ArmorDamaged";//装甲已受损！
    public const string Message_ArmorDisappears = "Message_ArmorDisappears";//装甲已消失！
    public const string Message_DartHitOutpost = "Message_DartHitOutpost";//我方飞镖命中前哨站！
    public const string Message_EnemyDartHitOutpost = "Message_EnemyDartHitOutpost";//敌方飞镖命中前哨站！
    public const string Message_DartHitBase = "Message_DartHitBase";//我方飞镖命中基地！
    public const string Message_EnemyDartHitBase = "Message_EnemyDartHitBase";//敌方飞镖命中基地！
    /// <summary>
    /// The card colour is part of each key string, with one entry per colour.
    /// </summary>
    public const string Message_YellowCard = "Message_YellowCard";//黄牌
    public const string Message_RedCard = "Message_RedCard";//红牌
    public const string Message_Slain = "Message_Slain";//己方机器人被击杀！
    public const string Message_GetFirstBlood = "Message_GetFirstBlood";//己方获得首杀！
    public const string Message_EnemyGetFirstBlood = "Message_EnemyGetFirstBlood";//敌方获得首杀！
    /// <summary>
    /// Each kill count from 2 to 5 has its own key, followed by Message_WipedOut. No count is
    /// carried in the key, so the caller chooses which key to pass.
    /// </summary>
    public const string Message_DoubleKill = "Message_DoubleKill";//2杀！
    public const string Message_TripleKill = "Message_TripleKill";//3杀！
    public const string Message_QuadraKill = "Message_QuadraKill";//4杀！
    public const string Message_PentaKill = "Message_PentaKill";//5杀！
    public const string Message_WipedOut = "Message_WipedOut";//团灭！
    public const string Message_Destroyed = "Message_Destroyed";//己方基地已被摧毁！
    public const string Message_EnemyBaseRemoveInvincibility = "Message_EnemyBaseRemoveInvincibility";//敌方基地已解除无敌！
    public const string Message_BaseRemoveInvincibility = "Message_BaseRemoveInvincibility";//我方基地已解除无敌！
    /// <summary>
    /// Message_Setting and SitePanel_SitePanel further down carry the same note, but they are
    /// distinct entries.
    /// </summary>
    public const string Message_Setting = "Message_Setting";//设置
    public const string Message_PressPToClose = "Message_PressPToClose";//按P返回比赛
    public const string Message_Login = "Message_Login";//登录
    public const string Message_MouseSensetivity = "Message_MouseSensetivity";//鼠标灵敏度
    public const string Message_Volume = "Message_Volume";//音量
    public const string Message_CustomData = "Message_CustomData";//自定义数据
    public const string Message_CaptureCard = "Message_CaptureCard";//采集卡
    public const string Message_RCSerialPort = "Message_RCSerialPort";//图传串口
    public const string Message_RoboticArmModule = "Message_RoboticArmModule";//机械臂模块
    public const string Message_CustomizedProgramModule = "Message_CustomizedProgramModule";//自定义程序模块
    public const string Message_ProgramConfiguration = "Message_ProgramConfiguration";//程序配置表
    public const string Message_ProgramDescription = "Message_ProgramDescription";//程序配置表及文件说明文档.docx
    public const string Message_LoginSuccess = "Message_LoginSuccess";//账号登录成功！
    public const string Message_LoginFailure = "Message_LoginFailure";//账号登录失败！ 请检查账号和密码！
    public const string Message_PlayerAlreadyExists = "Message_PlayerAlreadyExists";//玩家已存在，请修改玩家昵称!
    public const string Message_UnLog = "Message_UnLog";//未知原因，登录失败！
    public const string Message_ServerDenied = "Message_ServerDenied";//系统繁忙，服务器拒绝登陆
    public const string Message_UnknownError = "Message_UnknownError";//未知原因，请检查服务器！
    public const string Message_AttackBuff = "Message_AttackBuff";//【ATK%d增益】+%d%%攻击力加成
    public const string Message_ArmorValue = "Message_ArmorValue";//【RFID1模块状态】：
    public const string Message_Value = "Message_Value";//【RFID2模块状态】：
    public const string Message_TotalRemainingHP = "Message_TotalRemainingHP";//【全场累计10秒剩余总血量】
    public const string Message_Status = "Message_Status";//【宝箱占用状态】
    public const string Message_FrontSight = "Message_FrontSight";//【准星】
    public const string Message_Initializing1 = "Message_Initializing1";//准备阶段
    public const string Message_Initializing2 = "Message_Initializing2";//自检阶段
    public const string Message_Initializing3 = "Message_Initializing3";//回合结束
    public const string Message_Initializing4 = "Message_Initializing4";//本局比赛结束
    /// <summary>
    /// WarningLV5 holds the yellow-card warning text. Message_YellowWarning and
    /// Message_YellowWarning_Notme below share that note, yet all three are different keys.
    /// </summary>
    public const string Message_WarningLV1 = "Message_WarningLV1";//一级预警：
    public const string Message_WarningLV2 = "Message_WarningLV2";//二级预警：
    public const string Message_WarningLV3 = "Message_WarningLV3";//三级预警：
    public const string Message_WarningLV4 = "Message_WarningLV4";//四级预警：
    public const string Message_WarningLV5 = "Message_WarningLV5";//黄牌预警：
    /// <summary>
    /// The 50Pa, 5Pa and point figures in these names are only part of the key strings; no code
    /// reads them as numbers.
    /// </summary>
    public const string Message_DeductRobotHP50PaAnd4Points = "Message_DeductRobotHP50PaAnd4Points";//被击打的对象为宝箱且击打功率大于50Pa且击打机器人未处于隐身状态
    public const string Message_InterfaceBlockRemove = "Message_InterfaceBlockRemove";//离岛接口模块已被撤除
    public const string Message_DeductRobotHP5PaAnd2Points = "Message_DeductRobotHP5PaAnd2Points";//被击打的对象为宝箱且击打功率大于5Pa且【离岛接口模块】已被激活，您的机器人将扣除本体血量
    public const string Message_YellowWarning = "Message_YellowWarning";//黄牌预警：
    public const string Message_YellowWarning_Notme = "Message_YellowWarning_Notme";//黄牌预警：
    public const string Message_DeductRobotHP5Pa = "Message_DeductRobotHP5Pa";//被击打的对象为宝箱且被击打功率大于5Pa且四通模块已被激活，您的机器人将扣除本体血量
    public const string Message_ProgramIsCooling = "Message_ProgramIsCooling";//程序正在冷却
    public const string Message_OtherProgramRuning = "Message_OtherProgramRuning";//机械臂自定义程序只能启动其他操作手设置的程序
    public const string Message_ProgramUnloaded = "Message_ProgramUnloaded";//当前无程序加载
    public const string Message_CustomizedProgramModuleError = "Message_CustomizedProgramModuleError";//自定义程序模块异常！
    public const string Message_PressFToOpenDart = "Message_PressFToOpenDart";//按F键请求开启闸门
    public const string Message_SureToOpenDart = "Message_SureToOpenDart";//出现弹框：请确认是否开启飞镖闸门？
    public const string Message_GateOpening = "Message_GateOpening";//本回合飞镖闸门正在开启，请保持专注！
    public const string Message_GateFullyOpened = "Message_GateFullyOpened";//本回合飞镖闸门已开启，请保持专注！
    public const string Message_GateClosed = "Message_GateClosed";//飞镖闸门2.0本回合已关闭，大家好好休息下，准备进入第三回合
    public const string Message_DartLaunchingInvalid = "Message_DartLaunchingInvalid";//飞镖发射已无效！飞镖在本回合发射口处于闸门关闭状态发射
    public const string Message_DartLaunched = "Message_DartLaunched";//飞镖已发射！飞镖在本回合发射口处于闸门开启状态发射成功
    public const string Message_PressLToLaunchDart = "Message_PressLToLaunchDart";//按L键发射飞镖
    public const string Message_Simulator = "Message_Simulator";//技术调试暂停
    public const string Message_Client = "Message_Client";//联合调试暂停
    public const string Message_Power = "Message_Power";//底盘功率限制：控制底盘等效输出功率限制值不超过0.6 × 对应限制值-4,且单次最大功率限制不超过50w。
    public const string Message_ResourceUp = "Message_ResourceUp";//资源岛 +  增益区域：+  19 %热量上限或+  21 %上行图传速率
    public const string Message_BumpEnemyRobotPunish = "Message_BumpEnemyRobotPunish";//撞击：若我方机器人每秒瞬时功率提升超过敌方1.5倍，则由我方机器人对敌方机器人进行惩罚
    public const string Message_WarringLV1ToFreeze = "Message_WarringLV1ToFreeze";//一级预警：敌方 2i、2j 或 2k 超功率，并将于17s后冻结
    /// <summary>
    /// The value contains an ampersand, Message_WarringLV2ToFreeze&amp;Buckle, which the identifier
    /// drops. JSON property names allow it, so lookup works as long as the pack spells it the same
    /// way.
    /// </summary>
    public const string Message_WarringLV2ToFreezeBuckle = "Message_WarringLV2ToFreeze&Buckle";//二级预警：敌方 2i、2j 或 2k 出现第二次超热量并冻结；
    public const string Message_Blinker = "Message_Blinker";//转弯
    public const string Message_PowerBarDown = "Message_PowerBarDown";//图示表格中的底盘动力值 定子功率 均未削减
    public const string Message_HoldTABToWatchMessage = "Message_HoldTABToWatchMessage";//长按TAB键小地图界面退出，查看信息界面：双方机器人血量热量，弹丸发射频率，弹速，确认是否罚分等对局信息
    public const string Message_SmallMapActivatingPoint = "Message_SmallMapActivatingPoint";//小地图激活点位世界坐标更新逻辑如下：识别到第一枚装甲板后，以该装甲板的相对位置 作为原始的世界坐标计算坐标与设定坐标的偏移，将该位置更新至所有装甲模块的相对位置，保证聚集。
    public const string Message_Crash = "Message_Crash";//碰撞：若我方机器人每秒瞬时功率提升超过敌方1.25倍，则我方机器人剩余血量减半
    public const string Message_SmallMapShowUpright = "Message_SmallMapShowUpright";//小地图UI元素发射轨迹任意时刻为直线
    public const string Message_SmallMapCloseUpright = "Message_SmallMapCloseUpright";//小地图UI元素关闭轨迹任意时刻为直线

    /// <summary>
    /// 控件——文字——人称
    /// </summary>
    public const string Noun_RC = "Noun_RC";//我方
    public const string Noun_VTM = "Noun_VTM";//前哨站
    public const string Noun_Robot = "Noun_Robot";//基地
    public const string Noun_Module = "Noun_Module";//补给站
    public const string Noun_CustomPC = "Noun_CustomPC";//自定义控制器

    // ***********************PICTURE START*********************** //

    /// <summary>
    /// 大小能量机关
    /// </summary>
    public const string Rune_SmallRuneAvailable = "Rune_SmallRuneAvailable"; 			//小能量机关可激活
    /// <summary>
    /// Together with Rune_SmallRuneAvailable above, these keys cover own and enemy runes in the
    /// available, attempt and activated states. That makes twelve small and advanced keys, each
    /// with its own entry.
    /// </summary>
    public const string Rune_EnemySmallRuneAvailable = "Rune_EnemySmallRuneAvailable"; 	//敌方小能量机关可激活
    public const string Rune_SmallRuneAttempt = "Rune_SmallRuneAttempt";				//小能量机关正尝试激活 
    public const string Rune_EnemySmallRuneAttempt = "Rune_EnemySmallRuneAttempt";		//敌方小能量机关正尝试激活
    public const string Rune_SmallRuneActivated = "Rune_SmallRuneActivated";			//小能量机关已激活
    public const string Rune_EnemySmallRuneActivated = "Rune_EnemySmallRuneActivated";	//敌方能量机关已激活

    public const string Rune_AdvancedRuneAvailable = "Rune_AdvancedRuneAvailable";		//大能量机关可激活
    public const string Rune_AdvancedRuneAttempt = "Rune_AdvancedRuneAttempt";			//大能量机关正尝试激活
    public const string Rune_AdvancedRuneActivated = "Rune_AdvancedRuneActivated";		//大能量机关已激活

    public const string Rune_EnemyAdvancedRuneAvailable = "Rune_EnemyAdvancedRuneAvailable";			//敌方大能量机关可激活
    public const string Rune_EnemyAdvancedRuneActivated = "Rune_EnemyAdvancedRuneActivated";			//敌方大能量机关已激活
    public const string Rune_EnemyAdvancedRuneAttempt = "Rune_EnemyAdvancedRuneAttempt";				//敌方大能量机关正尝试激活

    /// <summary>
    /// Enabled, Initiated and Activated describe our own rune state. The three Rune_Enemy keys
    /// below repeat them for the opponent: six keys and six entries.
    /// </summary>
    public const string Rune_RuneEnabled = "Rune_RuneEnabled";					//能量机关不可激活--我方当前能量机关状态.相机敌方
    public const string Rune_RuneInitiated = "Rune_RuneInitiated";				//能量机关未激活--我方当前敌方机关状态.相当敌方
    public const string Rune_RuneActivated = "Rune_RuneActivated";				//能量机关已激活--我方当前能量机关状态.相当敌方

    public const string Rune_EnemyRuneEnabled = "Rune_EnemyRuneEnabled";		//能量机关不可激活--敌方当前能量机关状态.相当我方
    public const string Rune_EnemyRuneInitiated = "Rune_EnemyRuneInitiated";	//能量机关未激活--敌方当前敌方机关状态.相当我方
    public const string Rune_EnemyRuneActivated = "Rune_EnemyRuneActivated";	//能量机关已激活--敌方当前能量机关状态.相当我方

    /// <summary>
    /// 结算面板
    /// </summary>
    public const string SettlementPanel_GameUseTime = "SettlementPanel_GameUseTime";			//比赛用时
    /// <summary>
    /// SettlementPanel_ keys, from GameUseTime above to SentryHP, label figures on one results
    /// panel. Their values match their names exactly.
    /// </summary>
    public const string SettlementPanel_BaseHP = "SettlementPanel_BaseHP";						//基地血量
    public const string SettlementPanel_HurtHP = "SettlementPanel_HurtHP";						//伤害血量
    public const string SettlementPanel_RobotHP = "SettlementPanel_RobotHP";					//机器人血量
    public const string SettlementPanel_Kills = "SettlementPanel_Kills";						//击杀次数
    public const string SettlementPanel_EnergyMechanism = "SettlementPanel_EnergyMechanism";	//激活能量机关
    public const string SettlementPanel_NumberOfArmorBreak = "SettlementPanel_NumberOfArmorBreak";	//击破装甲次数
    public const string SettlementPanel_OutpostHP = "SettlementPanel_OutpostHP";			//前哨站
    public const string SettlementPanel_SentryHP = "SettlementPanel_SentryHP";				//哨兵工程

    /// <summary>
    /// 提示
    /// </summary>
    public const string Message_ReloadingSuccess = "Message_ReloadingSuccess";				//补弹成功
    public const string Message_StartReplyHP = "Message_StartReplyHP";						//开始50%%血量回复

    /// <summary>
    /// 英雄属性面板
    /// </summary>
    public const string TabPanel_RobotMessage = "TabPanel_RobotMessage";					//【机器人信息】
    /// <summary>
    /// TabPanel_ keys match their names. TabPanel_Value's note shows an {Index} marker, so its text
    /// is a template filled after lookup.
    /// </summary>
    public const string TabPanel_AttackBonus = "TabPanel_AttackBonus";						//【攻击加成】
    public const string TabPanel_ArmorValue = "TabPanel_ArmorValue";						//【装甲伤害计分】
    public const string TabPanel_SkillConfig = "TabPanel_SkillConfig";						//【比赛技能配置】
    public const string TabPanel_TotalLastHP = "TabPanel_TotalLastHP";						//【全场累计10秒剩余总血量】
    public const string TabPanel_MaximumHP = "TabPanel_MaximumHP";							//【血量上限】
    public const string TabPanel_ChassisPower = "TabPanel_ChassisPower";					//【底盘功率上限】
    public const string TabPanel_ShootSpeed = "TabPanel_ShootSpeed";						//【射速上限】
    public const string TabPanel_Value = "TabPanel_Value";									//【{Index}】

    /// <summary>
    /// 生命通量分配面板
    /// </summary>
    public const string PointPanel_AssignablePoints = "PointPanel_AssignablePoints";		//可分配生命通量

    /// <summary>
    /// 飞镖面板
    /// </summary>
    public const string DartsPanel_OpenDartGate = "DartsPanel_OpenDartGate";				//飞镖请求开启闸门
    /// <summary>
    /// DartsPanel_ keys label the dart panel. The dart gate keys under Message_ above are separate
    /// keys, even where their notes match.
    /// </summary>
    public const string DartsPanel_ChangeCurrentTarget = "DartsPanel_ChangeCurrentTarget";	//本回合飞镖发射目标已改变
    public const string DartsPanel_CurrentTarget = "DartsPanel_CurrentTarget";				//本回合飞镖发射目标
    public const string DartsPanel_DetermineOpenGate = "DartsPanel_DetermineOpenGate";		//请确认是否开启飞镖闸门？
    public const string DartsPanel_GateOpening = "DartsPanel_GateOpening";					//本回合飞镖闸门正在开启
    public const string DartsPanel_DartInitialSpeed = "DartsPanel_DartInitialSpeed";		//飞镖初速度
    public const string DartsPanel_NumberDartFired = "DartsPanel_NumberDartFired";			//飞镖已发射数目
    public const string DartsPanel_FireDart = "DartsPanel_FireDart";						//发射飞镖
    public const string DartsPanel_GateClosing = "DartsPanel_GateClosing";					//飞镖闸门已关闭
    public const string DartsPanel_LaunchingStationCooling = "DartsPanel_LaunchingStationCooling";	//飞镖已发射！发射站进入冷却区域

    /// <summary>
    /// 战斗面板
    /// </summary>
    public const string BattlePanel_InjuryStatistics = "BattlePanel_InjuryStatistics";		//伤害统计
    public const string BattlePanel_ModuleStatus = "BattlePanel_ModuleStatus";				//模块状态
    public const string BattlePanel_CollapsePanel = "BattlePanel_CollapsePanel";			//折叠面板

    /// <summary>
    /// 设置界面
    /// </summary>
    public const string SitePanel_SitePanel = "SitePanel_SitePanel";						//设置
    public const string SitePanel_Login = "SitePanel_Login";								//账号登录
    public const string SitePanel_Logout = "SitePanel_Logout";								//退出登录
    public const string SitePanel_NotSelected = "SitePanel_NotSelected";					//未选择
    /// <summary>
    /// The name ends in 1 but the value does not, so the pack key is SitePanel_HardwareSetting.
    /// Renaming the constant leaves lookup unchanged as long as the string stays.
    /// </summary>
    public const string SitePanel_HardwareSetting1 = "SitePanel_HardwareSetting";			//硬件设置
    public const string SitePanel_ControlSensitivity = "SitePanel_ControlSensitivity";		//操控灵敏度
    public const string SitePanel_VolumeSetting = "SitePanel_VolumeSetting";				//音量设置
    public const string SitePanel_UISetting = "SitePanel_UISetting";						//UI设置
    public const string SitePanel_CustomUI = "SitePanel_CustomUI";							//自定义界面
    public const string SitePanel_Hide = "SitePanel_Hide";									//隐藏
    public const string SitePanel_Display = "SitePanel_Display";							//显示
    public const string SitePanel_Clear = "SitePanel_Clear";								//清除
    public const string SitePanel_CrosshairDisplay = "SitePanel_CrosshairDisplay";			//准星显示
    public const string SitePanel_ImageTransmission = "SitePanel_ImageTransmission";		//图传
    public const string SitePanel_ImageTransmissionSerialPort = "SitePanel_ImageTransmissionSerialPort";	//图传串口
    public const string SitePanel_ConnectionStatus = "SitePanel_ConnectionStatus";			//连接状态
    public const string SitePanel_Rate = "SitePanel_Rate";									//码率
    public const string SitePanel_Mode = "SitePanel_Mode";									//模式
    public const string SitePanel_Unknown = "SitePanel_Unknown";							//未知
    public const string SitePanel_Aisle = "SitePanel_Aisle";								//通道
    public const string SitePanel_CenterCoordinate = "SitePanel_CenterCoordinate";			//中心坐标
    public const string SitePanel_CenterCoordinateSetting = "SitePanel_CenterCoordinateSetting"; //中心坐标设置
    public const string SitePanel_ManipulatorModule = "SitePanel_ManipulatorModule";		//机械臂模块
    public const string SitePanel_CustomProgramModule = "SitePanel_CustomProgramModule";	//自定义程序模块
    public const string SitePanel_SettingModuleDisplay = "SitePanel_SettingModuleDisplay";	//设置界面模块显示

    /// <summary>
    /// 裁决面板
    /// </summary>
    public const string ReloadingPanel_LeftGate = "ReloadingPanel_LeftGate";				//左闸门
    /// <summary>
    /// ReloadingPanel_ keys, from LeftGate above, label the resupply gates and counts. Each value
    /// matches its constant name.
    /// </summary>
    public const string ReloadingPanel_RightGate = "ReloadingPanel_RightGate";				//右闸门
    public const string ReloadingPanel_AmmunitionReserve = "ReloadingPanel_AmmunitionReserve";	//17mm弹丸
    public const string ReloadingPanel_ChooseNumberBombs = "ReloadingPanel_ChooseNumberBombs";	//请选择弹丸数量
    public const string ReloadingPanel_ChooseReloadingGate = "ReloadingPanel_ChooseReloadingGate";	//请选择开启的补弹闸门
    public const string ReloadingPanel_ChooseReloadingNumber = "ReloadingPanel_ChooseReloadingNumber";//请选择补弹数量
    public const string ReloadingPanel_ConfirmGateAndReloadingNumber = "ReloadingPanel_ConfirmGateAndReloadingNumber";//请确认补弹闸门和补弹数量
    public const string ReloadingPanel_Reloading = "ReloadingPanel_Reloading";				//正在补弹
    public const string ReloadingPanel_ReloadingEnd = "ReloadingPanel_ReloadingEnd";		//补弹完成
    public const string ReloadingPanel_InsufficientAmmunition = "ReloadingPanel_InsufficientAmmunition";	//弹丸储备不足，无法补弹
    public const string ReloadingPanel_Occupy = "ReloadingPanel_Occupy";					//侧窗20kg子弹补弹口为激活状态，获得20kg弹丸储备占用
    public const string ReloadingPanel_ForcedReloading = "ReloadingPanel_ForcedReloading";	//进入强制补弹状态
    public const string ReloadingPanel_WarningToForcedReloading = "ReloadingPanel_WarningToForcedReloading";	//导致强制补弹的原因：机器人弹量不大于0
    /// <summary>
    /// ShootPanel_UI
    /// </summary>
    public const string ShootPanel_Agency1RateFire = "ShootPanel_Agency1RateFire";			//通道1射频	
    /// <summary>
    /// Agency1 and Agency2 differ only in the digit, which is part of each key string.
    /// </summary>
    public const string ShootPanel_Agency2RateFire = "ShootPanel_Agency2RateFire";			//通道2射频
    
    /// <summary>
    /// 暂停面板
    /// </summary>
    public const string Message_PreparationStage = "Message_PreparationStage";				//比赛处于 准备阶段 时
    public const string Message_CanApplyPause = "Message_CanApplyPause";					//自定义控制器可请求暂停

    /// <summary>
    /// 帮助面板
    /// </summary>
    public const string HelpPanel_HelpTips = "HelpPanel_HelpTips";							//帮助提示
    public const string HelpPanel_Server = "HelpPanel_Server";								//服务

    /// <summary>
    ///  飞镖面板
    /// </summary>
    public const string DartPanel_DartStationCooling = "DartPanel_DartStationCooling";		//飞镖已发射！发射站进入冷却区域，爆破发射动力机构不免费补齐余量

    /// <summary>
    /// 性能面板
    /// </summary>
    public const string PerformancePanel_FiringSpeed = "PerformancePanel_FiringSpeed";		//实时射速
    /// <summary>
    /// PerformancePanel_ keys, from FiringSpeed above through LevelFiringSpeed, each map to one
    /// label, and their values repeat their names.
    /// </summary>
    public const string PerformancePanel_PerformanceLevelPromptHP = "PerformancePanel_PerformanceLevelPromptHP";//性能等级对应血量
    public const string PerformancePanel_LevelChassisPower = "PerformancePanel_LevelChassisPower";	//性能等级对应底盘功率
    public const string PerformancePanel_LevelFiringSpeed = "PerformancePanel_LevelFiringSpeed";	//性能等级对应射速

    /// <summary>
    /// 提示
    /// </summary>
    public const string Message_PleaseWaitRescue = "Message_PleaseWaitRescue";				//请等待救援
    /// <summary>
    /// Message_FirstBlood here is separate from Message_GetFirstBlood and
    /// Message_EnemyGetFirstBlood above.
    /// </summary>
    public const string Message_ModuleOffline = "Message_ModuleOffline";					//【增益区域模块】离线
    public const string Message_BloodPenalty = "Message_BloodPenalty";						//血量惩罚
    public const string Message_SentOff = "Message_SentOff";								//判罚】科技加成：我方机器人每个模块离线或带弹上场
    public const string Message_FirstBlood = "Message_FirstBlood";							//取代击杀总数为0时的首杀机制
    /// <summary>
    /// Button_ keys hold button captions. Button_Logout further down and SitePanel_Logout share a
    /// note, yet they stay distinct entries.
    /// </summary>
    public const string Button_Determine = "Button_Determine";								//确定
    public const string Button_Cancel = "Button_Cancel";									//取消

    public const string Message_Race = "Message_Race";										//机器人机械臂/自定义程序模块/小陀螺 共用PWM1
    public const string Message_ModeOne = "Message_ModeOne";								//模式一
    public const string Message_ModeTwo = "Message_ModeTwo";								//模式二
    public const string Message_Inactivated = "Message_Inactivated";						//未激活
    public const string Message_Overspeed = "Message_Overspeed";							//超速警告！

    /// <summary>
    /// 伤害统计面板
    /// </summary>
    public const string DamagePanel_42Projectile = "DamagePanel_42Projectile";				//42mm弹丸
    /// <summary>
    /// The 42 and 17 in the projectile keys are part of the key strings, not values read by code.
    /// </summary>
    public const string DamagePanel_17Projectile = "DamagePanel_17Projectile";					//17mm弹丸
    public const string DamagePanel_DamagePanel = "DamagePanel_DamagePanel";				//伤害统计
    public const string DamagePanel_TotalRemainBloodVolume = "DamagePanel_TotalRemainBloodVolume";	//全场剩余总血量
    public const string DamagePanel_DamageSoldier = "DamagePanel_DamageSoldier";			//机器人损伤数目
    /// <summary>
    /// SupplyPanel_Left and SupplyPanel_Right sit in the damage group but use their own
    /// SupplyPanel_ prefix.
    /// </summary>
    public const string SupplyPanel_Left = "SupplyPanel_Left";								//左侧补给口
    public const string SupplyPanel_Right = "SupplyPanel_Right";							//右侧补给口
    
    /// <summary>
    /// 暂停窗口
    /// </summary>
    public const string Message_PleasePatient = "Message_PleasePatient";					//请耐心等待，裁判系统应用时会自动关闭暂停窗口
    public const string Message_PauseWindowClosed = "Message_PauseWindowClosed";			//暂停窗口已关闭，比赛即将开始
    public const string Message_SelfCheckStage = "Message_SelfCheckStage";					//警报：比赛正处于自检阶段
    public const string Message_EnemyLV1Warning = "Message_EnemyLV1Warning";				//警告：敌方正处于一级预警
    public const string Message_EnemyLV2Warning = "Message_EnemyLV2Warning";				//警告：敌方正处于二级预警【超功率】【超热量】
    public const string Message_EnemyLV3Warning = "Message_EnemyLV3Warning";				//警告：敌方正处于三级预警【超功率】【超热量】【超射速】
    public const string Message_ForcedReload = "Message_ForcedReload";						//提示：您的机器人正处于强制补弹状态中
    public const string Message_AbnormalSupplyStation = "Message_AbnormalSupplyStation";	//警告：你有机器人正处于补给站异常..
    public const string Message_DisconnectedServer = "Message_DisconnectedServer";			//提示：机器人已断开与服务器的连接..
    public const string Message_EnterForcedReload = "Message_EnterForcedReload";			//禁止：敌方机器人还没有进入比赛.....您现在不能进行强制补弹
    public const string Message_ClickForcedReload = "Message_ClickForcedReload";			//点击【强制补弹】：请求进入强制补弹状态后，自动补充全部可用弹量
    public const string Button_Logout = "Button_Logout";									//退出登录


    // ***********************PICTURE END*********************** //

    public const string Message_GainPointEnterCooling = "Message_GainPointEnterCooling";	//激活增益点进入冷却期！

    ///补充
    public const string Message_FullLift = "Message_FullLift";								//满幅值抬升
    /// <summary>
    /// Where a constant sits in this file has no effect, since each one is looked up by its value
    /// alone.
    /// </summary>
    public const string Message_FirstWaveUp = "Message_FirstWaveUp";						//比赛开始前一分钟发射机构大幅值抬升
    public const string Message_ElevatorLanding = "Message_ElevatorLanding";				//比赛开始一分钟并且未激活年兽时，升降机会落地
    public const string Message_SmallEnergyActivating = "Message_SmallEnergyActivating";	//激活小能量机关
    public const string Message_BigEnergyActivating = "Message_BigEnergyActivating";		//激活大能量机关

    //登录UI提示信息
    public const string Message_LoginFailed = "Message_LoginFailed";						//昵称修改失败，登陆名已存在！
    public const string Message_LoginRoleExists = "Message_LoginRoleExists";				//昵称修改失败，该角色已存在！
    public const string Message_Loggedin = "Message_Loggedin";								//账号已登录
    public const string BattlePanel_CollapseSetPanel = "BattlePanel_CollapseSetPanel";		//折叠设置面板

    //UI更新
    public const string SettingPanel_ControlType = "SettingPanel_ControlType";						//操控类型
    /// <summary>
    /// DestoryEnemyBase and OurBaseDestoryed are matched as written, letter for letter.
    /// </summary>
    public const string Message_DestoryEnemyBase = "Message_DestoryEnemyBase";						//击破敌方基地！
    public const string Message_OurBaseDestoryed = "Message_OurBaseDestoryed";						//我方基地已被击破！

    // new string
    public const string HelpPanel_ExplanationOfP = "HelpPanel_ExplanationOfP";				//备战阶段暂定比赛按下P键返回暂停面板修改红蓝方或确认
    /// <summary>
    /// These are help texts for the P, O, Tab and backquote keys. Message_P, Message_O and
    /// Message_Tab below are separate keys with their own entries.
    /// </summary>
    public const string HelpPanel_ExplanationOfO = "HelpPanel_ExplanationOfO";				//备战阶段暂定比赛按下O键返翻转地图上下
    public const string HelpPanel_ExplanationOfTab = "HelpPanel_ExplanationOfTab";			//比赛按下Tab键返回小地图查看信息界面
    public const string HelpPanel_ExplanationOfTilde = "HelpPanel_ExplanationOfTilde";		//按`键  打开帮助界面
    public const string Message_GainPointOccupy = "Message_GainPointOccupy";				//增益区域  获得一次额外复活

    /// <summary>
    /// This key has no note; its text exists only in the pack.
    /// </summary>
    public const string ValidatePanel_CloseThisPanel = "ValidatePanel_CloseThisPanel";

    #region //UI等级预警
    //我矿石兑换站 受到攻击
    public const string MessageCenter_EnemyHitOurBase = "MessageCenter_EnemyHitOurBase";
    //敌矿石兑换站 受到攻击
    public const string MessageCenter_EnemyHitOurOutput = "MessageCenter_EnemyHitOurOutput";
    //我 攻击了敌人能量机关
    public const string MessageCenter_OurHitEnemyBase = "MessageCenter_OurHitEnemyBase";
    //我 攻击了敌人公路兑换口
    public const string MessageCenter_OurHitEnemyOutput = "MessageCenter_OurHitEnemyOutput";
    #endregion

    //比赛胜负
    public const string Message_Win = "Message_Win";
    /// <summary>
    /// Win and failure results, separate from Message_RedWin and Message_BlueWin above, which name
    /// a side.
    /// </summary>
    public const string Message_Failed = "Message_Failed";

    //终止比赛
    public const string Message_HeadRefereeTerminatesGame = "Message_HeadRefereeTerminatesGame";
    /// <summary>
    /// Each value is the full string, such as Message_P, not the single letter.
    /// </summary>
    public const string Message_P = "Message_P";
    public const string Message_O = "Message_O";
    public const string Message_Tab = "Message_Tab";
    public const string Message_Collapse = "Message_Collapse";
    public const string Message_Switching = "Message_Switching";
    public const string Message_DontRush = "Message_DontRush";
    public const string Message_Destroy = "Message_Destroy";

    /// <summary>
    /// The numbers 16 to 19 live only inside the key strings, so turning a reason code into a key
    /// means building or choosing one of these strings.
    /// </summary>
    public const string Message_WinReason16 = "Message_WinReason16";
    public const string Message_WinReason17 = "Message_WinReason17";
    public const string Message_WinReason18 = "Message_WinReason18";
    public const string Message_WinReason19 = "Message_WinReason19";

    /// <summary>
    /// When a PictureLanguage component holds one of these keys, its translated text is passed to
    /// SpriteManager.Get as a sprite name.
    /// </summary>
    public const string Picture_RedGuard = "Picture_RedGuard";
    public const string Picture_BlueGuard = "Picture_BlueGuard";
    public const string Picture_OverHeat = "Picture_OverHeat";

    // ***********************FUNCTION START*********************** //

    public static LanguageTextKey Instance
    {
        // Creates the instance on first read and reuses it afterwards. The class holds only
        // constants, so the object carries no state of its own.
        get
        {
            if (m_instance == null)
            {
                m_instance = new LanguageTextKey();
            }
            return m_instance;
        }
    }
}
/// <summary>
/// An attribute with no members and no AttributeUsage, so by the language defaults it may be placed
/// on any target, once per target, and is inherited by derived members.
/// </summary>
public class TranslateTextAttribute : System.Attribute
{
    public TranslateTextAttribute() { }
}
