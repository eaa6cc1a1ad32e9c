/*
 * Shows a short rolling list of colored battle messages on a UI panel, fed by server protocol
 * events and by polling robot module state. Start registers handlers on a main-loop Notifier for
 * death, over-limit, warning, progress, show-message, login, center-point and upgrade events, and
 * each handler turns its event into AppendMessage calls. AppendMessage clones a hidden template
 * Text, colors it and keeps at most QueueSize (5) rows, destroying the oldest. While connected and
 * logged in, Update runs the over-limit cooldown timers and, about every 0.1 s, compares armor and
 * shooter module states with local bit flags, posting a recover or offline message on each change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plain data record for CreateMsgInfo: either a stage message with an outlineColor code or, when
/// isRobotMessage is set, a robot death identified by robotid_death.
/// </summary>
public class MessageInfo
{
    public string message;
    public Sprite background;

    public bool isRobotMessage = false;
    public byte robotid_death;
    public byte robotid_killer;
    public bool isServerKill = false;
    public bool isFirstboold = false;
    /// <summary>
    /// Color code read by CreateMsgInfo: 1 red, 2 blue, 3 green; any other value suppresses the
    /// message.
    /// </summary>
    public int outlineColor;
}

public class BattleMessage : MonoBehaviour
{
    /// <summary>
    /// Hidden child used as the prototype for every message row; UIElementInit finds it by name, so
    /// without that child OnEnable throws.
    /// </summary>
    private GameObject TemplateTextBattleMessageItem;
    private static int QueueSize = 5;
    /// <summary>
    /// Rows currently shown, oldest first; strQueue receives the same strings in the same order
    /// from AppendMessage.
    /// </summary>
    private Queue<Text> messageQueue;

    private CanvasGroup mCanvasGroup;

    private Queue<string> strQueue;
    public enum MessageColorType
    {
        Yellow, Red, Blue, Green, White
    }
    public Color colorYellow = new Color(0xff / 255f, 0xee / 255f, 0x45 / 255f, 1f);
    public Color colorRed = new Color(0xff / 255f, 0x45 / 255f, 0x45 / 255f, 1f);
    public Color colorGreen = new Color(0xa8 / 255f, 0xfd / 255f, 0x2d / 255f, 1f);
    public Color colorMid = new Color(1f, 1f, 1f, 1f);
    /// <summary>
    /// Unlike the other colors, blue is partly transparent: alpha 200/255 is about 0.78.
    /// </summary>
    public Color colorBlue = new Color(0x09 / 255f, 0x45 / 255f, 0x76 / 255f, 200f / 255f);

    /// <summary>
    /// Rebuilt in OnEnable from the public color fields, so values set on those fields in the
    /// inspector are the ones used.
    /// </summary>
    private Dictionary<MessageColorType, Color> ColorDict = new Dictionary<MessageColorType, Color>();

    private Notifier notifier;

    private ClientDataManager data;
    private float updateTimeSpan;

    /// <summary>
    /// Module flags are bit masks where a set bit means the module is believed online; GetOffModule
    /// compares them with server state to detect changes.
    /// </summary>
    private byte ShooterModuleFlag;

    /// <summary>
    /// One bit per armor index in robotModule.strike.
    /// </summary>
    private byte ArmorModuleFlag;

    private byte UwbModuleFlag;

    private byte CapModuleFlag;

    private byte PMModuleFlag;

    private byte CameraModuleFlag;

    private byte RFIDModuleFlag;

    private byte LightModuleFlag;

    private float powerTimer, heatTimer, speedTimer; //五秒定时器，防止信息刷屏
    private bool powerFlag, heatFlag, speedFlag; //到五秒才发送消息并重新计时

    private static BattleMessage instance;
    public static BattleMessage Instance
    {
        get
        {
            return instance;
        }
        set
        {
            instance = value;
        }
    }

    private void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        ColorDict = new Dictionary<MessageColorType, Color>(){
            { MessageColorType.Red,colorRed},
            { MessageColorType.Green,colorGreen},
            { MessageColorType.White,colorMid},
            { MessageColorType.Yellow,colorYellow},
            { MessageColorType.Blue,colorBlue},
        };

        UIElementInit();

        ShooterModuleFlag = 7;
        // Bits 0 to 3 set gives 15, marking four armor modules online; ShooterModuleFlag 7
        // likewise sets bits 0, 1 and 2.
        ArmorModuleFlag = (1 << 0x0) | (1 << 0x1) | (1 << 0x2) | (1 << 0x3);
        UwbModuleFlag = 1;
        CapModuleFlag = 1;
        PMModuleFlag = 1;
        CameraModuleFlag = 1;
        RFIDModuleFlag = 1;
        LightModuleFlag = 1;

        // On a second enable the old rows are destroyed before the queues are replaced; on the
        // first enable messageQueue is still null.
        if (messageQueue != null)
        {
            ClearMessage();
        }
        messageQueue = new Queue<Text>(QueueSize);
        strQueue = new Queue<string>(QueueSize);
    }

    void UIElementInit()
    {
        TemplateTextBattleMessageItem = transform.Find("TemplateTextBattleMessageItem").gameObject;
        TemplateTextBattleMessageItem.SetActive(false);

        mCanvasGroup = GetComponent<CanvasGroup>();
        // Forces the panel fully visible each time it is enabled.
        mCanvasGroup.alpha = 1f;
    }

    /// <summary>
    /// Logs the text, then clones the template, colors it and moves it under this panel so the
    /// VerticalLayoutGroup stacks it; the clone is activated because the template itself stays
    /// inactive.
    /// </summary>
    public void AppendMessage(string message, MessageColorType colorType)
    {
        Debuger.Log(DebugLogEnum.GAMESERVICE, new string[] { message });

        // The clone starts under the template's transform; SetParent onto the panel below puts it
        // after the older rows.
        GameObject messageObj = Instantiate(TemplateTextBattleMessageItem, TemplateTextBattleMessageItem.transform);
        Text new_text = messageObj.GetComponent<Text>();
        new_text.text = message;
        new_text.color = ColorDict[colorType];
        new_text.transform.SetParent(transform);
        new_text.gameObject.SetActive(true);

        Outline mOutline = messageObj.GetComponent<Outline>();
        // White rows keep whatever outline the template carries; other colors get an outline in
        // the same hue at alpha 0.15.
        if (!colorType.Equals(MessageColorType.White))
        {
            mOutline.effectColor = new Color(ColorDict[colorType].r, ColorDict[colorType].g, ColorDict[colorType].b, 0.15f);
        }

        //若队列已满，则删除最早的消息并显示最新消息
        if (messageQueue.Count == QueueSize)
        {
            // Both queues drop their oldest entry together, so with QueueSize 5 the sixth message
            // removes the first.
            strQueue.Dequeue();
            Destroy(messageQueue.Dequeue().gameObject);
            //Vertical Layout Group重新计算布局
            GetComponent<VerticalLayoutGroup>().enabled = true;
        }

        messageQueue.Enqueue(new_text);
        strQueue.Enqueue(message);

        //防止Vertical Layout Group异常
        LayoutRebuilder.ForceRebuildLayoutImmediate(GetComponent<RectTransform>());
    }

    /// <summary>
    /// Destroys every shown row and empties messageQueue; Unity removes the objects at the end of
    /// the frame.
    /// </summary>
    void ClearMessage()
    {
        while (messageQueue.Count != 0)
        {
            Destroy(messageQueue.Dequeue().gameObject);
        }
    }

    /// <summary>
    /// Registers handlers on a Notifier bound to ThreadPool.MainLoop; OnDestroy clears the same
    /// notifier.
    /// </summary>
    void Start()
    {
        updateTimeSpan = 0f;
        data = ClientDataManager.Instance;

        notifier = new Notifier(ThreadPool.MainLoop);
        notifier.AddEvent(ProtoDef.WarningAck, OnWarnAck);
        notifier.AddEvent(ProtoDef.OverLimit, OnOverLimit);
        notifier.AddEvent(ProtoDef.RobotDeathNotify, OnRobotDeathNotify);
        notifier.AddEvent(ProtoDef.CurGameProgressAck, OnCurGameProgress);
        notifier.AddEvent(ProtoDef.ShowMessage, OnShowMessage);
        // Event 503 is registered with an explicit Action type because its payload is a
        // UILoginStatusEvent rather than a RecvProtoEvent.
        notifier.AddEvent(503, new System.Action<UILoginStatusEvent>(OnLoginStatus));
        notifier.AddEvent(ProtoDef.S2C_中心增益点_Notify_添加血包, OnAddBloodPack);
        notifier.AddEvent(ProtoDef.S2C_中心增益点_Notify_状态切换, OnCenterPointActivated);
        notifier.AddEvent(ProtoDef.RobotUpgradeNotify, OnRobotUpgradeNotify);
    }

    /// <summary>
    /// Does nothing while the robot connection is down; while logged in it runs the cooldowns every
    /// frame and module polling once updateTimeSpan reaches 0.1 s, and a canceled login clears the
    /// panel.
    /// </summary>
    void Update()
    {
        if (!data.rdata.robotStatus.connState)
        {
            return;
        }

        if (data.LoginStatus == RobotLoginStatus.LOGINED)
        {
            updateTimeSpan += Time.deltaTime;

            processOverLimitTimer();
            if (updateTimeSpan >= 0.1)
            {
                // GetOffModule resets updateTimeSpan, so at 60 fps polling happens roughly every
                // sixth or seventh frame.
                DoUpdate();
            }
        }
        else if (data.LoginStatus == RobotLoginStatus.CANCELED)
        {
            ClearMessage();
        }
    }

    /// <summary>
    /// A timer grows only while its flag is set and reads 0 otherwise; once it passes 5 s the flag
    /// clears, so OnOverLimit may post that kind of warning again. For example, a power warning at
    /// t=0 blocks further power warnings until the first frame after t=5 s.
    /// </summary>
    void processOverLimitTimer()
    {
        powerTimer = powerFlag == true ? powerTimer + Time.deltaTime : 0;
        heatTimer = heatFlag == true ? heatTimer + Time.deltaTime : 0;
        speedTimer = speedFlag == true ? speedTimer + Time.deltaTime : 0;
        if (powerTimer > 5)
        {
            powerTimer = 0;
            powerFlag = false;
        }
        if (heatTimer > 5)
        {
            heatTimer = 0;
            heatFlag = false;
        }
        if (speedTimer > 5)
        {
            speedTimer = 0;
            speedFlag = false;
        }
    }

    private void DoUpdate()
    {
        GetOffModule();
    }

    /// <summary>
    /// Stage messages map outlineColor to a color; robot messages ignore the text and build a red
    /// death line from robotid_death.
    /// </summary>
    private void CreateMsgInfo(MessageInfo info)
    {
        if (!info.isRobotMessage)
        {
            if (info.outlineColor == 1)
            {
                AppendMessage(info.message, MessageColorType.Red);
            }
            else if (info.outlineColor == 2)
            {
                AppendMessage(info.message, MessageColorType.Blue);
            }
            else if (info.outlineColor == 3)
            {
                AppendMessage(info.message, MessageColorType.Green);
            }
            else
            {
                //不显示白色stage信息
                return;
            }
        }
        else
        {
            string deathMsg = GetDeathMessage(info.robotid_death);
            AppendMessage(deathMsg, MessageColorType.Red);
        }
    }

    /// <summary>
    /// Returns TeamRed or TeamBlue by checking the inclusive ROBOT_RED1..ROBOT_RED11 and
    /// ROBOT_BLUE1..ROBOT_BLUE11 id ranges; any other id yields 0.
    /// </summary>
    private int GetTeamID(int robotid)
    {
        int teamID = 0;
        if (robotid >= RobotUserID.ROBOT_RED1 && robotid <= RobotUserID.ROBOT_RED11)
        {
            teamID = TeamIDType.TeamRed;
        }
        else if (robotid >= RobotUserID.ROBOT_BLUE1 && robotid <= RobotUserID.ROBOT_BLUE11)
        {
            teamID = TeamIDType.TeamBlue;
        }

        return teamID;
    }

    /// <summary>
    /// Only a dart launcher removed by SERVER_KILL is announced, and only to clients on that
    /// launcher's own team; other deaths produce no message here.
    /// </summary>
    void OnRobotDeathNotify(RecvProtoEvent ev)
    {
        RobotDeathNotify proto = (RobotDeathNotify)ev.proto;
        if (proto.robotid_death == RobotUserID.ROBOT_REDLAUNCH && proto.deathReason == DeathType.SERVER_KILL && data.ClientTeamID == TeamIDType.TeamRed)
        {
            AppendMessage("飞镖系统因严重违规被罚下", MessageColorType.Red);
        }
        else if (proto.robotid_death == RobotUserID.ROBOT_BLUELAUNCH && proto.deathReason == DeathType.SERVER_KILL && data.ClientTeamID == TeamIDType.TeamBlue)
        {
            AppendMessage("飞镖系统因严重违规被罚下", MessageColorType.Red);
        }
    }

    /// <summary>
    /// Each over-limit kind posts at most one red message per cooldown: the flag set here blocks
    /// repeats until processOverLimitTimer clears it after 5 s. Unknown types post nothing.
    /// </summary>
    private void OnOverLimit(RecvProtoEvent ev)
    {
        OverLimitNotify proto = (OverLimitNotify)ev.proto;
        string msg = "";
        if (proto.type == BattleTypeID.OVER_POWER)
        {//底盘功率
            if (powerFlag == true)
            {
                return;
            }
            powerFlag = true;
            msg = LanguageManager.GetString("Message_PowerOverLimit");
        }
        else if (proto.type == BattleTypeID.OVER_SPEED)
        {//射速
            if (speedFlag == true)
            {
                return;
            }
            speedFlag = true;
            msg = LanguageManager.GetString("Message_ShootSpeedOVerLimit");
        }
        else if (proto.type == BattleTypeID.OVER_HEAT)
        {//热量
            if (heatFlag == true)
            {
                return;
            }
            heatFlag = true;
            msg = LanguageManager.GetString("Message_HeatOverLimit");
        }
        else
        {
            return;
        }
        AppendMessage(msg, MessageColorType.Red);
    }

    /// <summary>
    /// Ignores warnings for other robots; only leftcredit values 4 and 2 produce a message, each
    /// with its own text.
    /// </summary>
    void OnWarnAck(RecvProtoEvent ev)
    {
        WarningNotify proto = (WarningNotify)ev.proto;
        if (data.rdata.robotID != proto.robotID) return;

        string warningMsg = "";
        if (proto.leftcredit == 4)
        {
            warningMsg = LanguageManager.GetString("Message_WarningTip1");
        }
        else if (proto.leftcredit == 2)
        {
            warningMsg = LanguageManager.GetString("Message_WarningTip2");
        }
        else
        {
            return;
        }
        AppendMessage(warningMsg, MessageColorType.Red);
    }

    /// <summary>
    /// Clears the panel on any progress other than the two result phases, so messages stay visible
    /// into the result screen.
    /// </summary>
    void OnCurGameProgress(RecvProtoEvent ev)
    {
        CurrentProgress proto = (CurrentProgress)ev.proto;
        int game_progress = proto.curProgress;
        if (game_progress != (int)CurGameProgress.RESULTDELAY && game_progress != (int)CurGameProgress.RESULTING)
        {
            ClearMessage();
        }
        //比赛开始前弹出二级性能体系窗口
        if (proto.curProgress == (int)CurGameProgress.BEFORESTART && data.gamemode != (int)GameType.UAV)
        {
            // Before the start, outside UAV mode, a tip is shown if either of the first two
            // performance entries, decoded from Base64 as GB2312, still holds the initial-setting
            // marker; the third entry is checked only when the robot has two shooter detectors.
            if (UserIDConvertor.GetGB2312FromBase64(data.rdata.performance.data[0].性能类型) == "初始设置" ||
            UserIDConvertor.GetGB2312FromBase64(data.rdata.performance.data[1].性能类型) == "初始设置")
            {
                AppendMessage(LanguageManager.GetString("Message_PerformanceTipWindow"), MessageColorType.Red);
            }
            else if (data.rdata.robotModule.shooterDetectNum == 2 && UserIDConvertor.GetGB2312FromBase64(data.rdata.performance.data[2].性能类型) == "初始设置")
            {
                AppendMessage(LanguageManager.GetString("Message_PerformanceTipWindow"), MessageColorType.Red);
            }
        }
    }

    void OnShowMessage(RecvProtoEvent ev)
    {
        ShowMessage proto = (ShowMessage)ev.proto;
        // msg is decoded as UTF-8 and NUL padding at either end is trimmed before display.
        string message = System.Text.Encoding.UTF8.GetString(proto.msg);
        message = message.Trim('\0');
        // Main-screen messages go to this panel, with color codes 0-4 mapped to yellow, red, blue,
        // green, white and any other code to white; middle-window messages go to MessageCenter,
        // where only codes 2 and 3 differ from the red default.
        if (proto.type == (sbyte)ShowMessageType.MAIN_SCREEN)
        {
            MessageColorType colorType;
            switch (proto.color)
            {
                case 0:
                    colorType = MessageColorType.Yellow;
                    break;
                case 1:
                    colorType = MessageColorType.Red;
                    break;
                case 2:
                    colorType = MessageColorType.Blue;
                    break;
                case 3:
                    colorType = MessageColorType.Green;
                    break;
                case 4:
                    colorType = MessageColorType.White;
                    break;
                default:
                    colorType = MessageColorType.White;
                    break;
            }

            AppendMessage(message, colorType);
        }
        else if (proto.type == (sbyte)ShowMessageType.MIDDLE_WINDOW)
        {
            switch (proto.color)
            {
                case 1:
                    MessageCenter.ShowMiddleRed(message);
                    break;
                case 2:
                    MessageCenter.ShowMiddleBlue(message);
                    break;
                case 3:
                    MessageCenter.ShowMiddleGreen(message);
                    break;
                default:
                    MessageCenter.ShowMiddleRed(message);
                    break;
            }
        }
    }

    /// <summary>
    /// Any login status change resets the poll timer and clears rows; only the success message
    /// restores the shooter and armor flags to all-online, so offline bits from before do not carry
    /// into the new login.
    /// </summary>
    void OnLoginStatus(UILoginStatusEvent ev)
    {
        updateTimeSpan = 0f;
        ClearMessage();
        if (ev.msg == "登录成功")
        {
            ShooterModuleFlag = 7;
            ArmorModuleFlag = (1 << 0x0) | (1 << 0x1) | (1 << 0x2) | (1 << 0x3);
        }
    }

    private void OnAddBloodPack(RecvProtoEvent ev)
    {
        S2C_中心增益点_Notify_添加血包 priData = (S2C_中心增益点_Notify_添加血包)ev.proto;
        // Adds one to the proto teamid before comparing with ClientTeamID, so teamid 0 matches
        // ClientTeamID 1; any mismatch is reported as the enemy taking the pack.
        if (priData.teamid + 1 == data.ClientTeamID)
        {
            AppendMessage(LanguageManager.GetString("Message_GetBllodPack"), MessageColorType.Green);
        }
        else
        {
            AppendMessage(LanguageManager.GetString("Message_EnemyGetBllodPack"), MessageColorType.Red);
        }
    }

    private void OnCenterPointActivated(RecvProtoEvent ev)
    {
        S2C_中心增益点_Notify_状态切换 priData = (S2C_中心增益点_Notify_状态切换)ev.proto;
        // Only a switch to state 1 is announced; other states are ignored.
        if (priData.state == 1)
        {
            AppendMessage(LanguageManager.GetString("Message_CenterGainPointActive"), MessageColorType.White);
        }
    }

    private void OnRobotUpgradeNotify(RecvProtoEvent ev)
    {
        RobotUpgradeNotify proto = (RobotUpgradeNotify)ev.proto;
        // Only upgrades of this client's own robot are shown, with curLevel filling the localized
        // format.
        if (proto.robotId == data.rdata.robotID)
        {
            AppendMessage(string.Format(LanguageManager.GetString("Message_RobotUpgraded"), proto.curLevel), MessageColorType.Green);
        }
    }

    /// <summary>
    /// Builds the death line from a team word and a robot-kind word; ids outside both team ranges
    /// fall back to red, and types not listed fall back to the standard robot name. robotsData must
    /// have an entry at robotid.
    /// </summary>
    private string GetDeathMessage(int robotid)
    {
        string teamColor = LanguageManager.GetString("Message_Red");
        if (GetTeamID(robotid) == TeamIDType.TeamBlue)
        {
            teamColor = LanguageManager.GetString("Message_Blue");
        }

        //种类
        string robotName = LanguageManager.GetString("Robot_Standard");
        if (data.robotsData[robotid].robotType == RobotType.SAPPER) //工程
        {
            robotName = LanguageManager.GetString("Robot_Engineer");
        }
        else if (data.robotsData[robotid].robotType == RobotType.HERO) //英雄
        {
            robotName = LanguageManager.GetString("Robot_Hero");
        }
        else if (data.robotsData[robotid].robotType == RobotType.GUARD) //哨兵
        {
            robotName = LanguageManager.GetString("Robot_Sentry");
        }
        else if (data.robotsData[robotid].robotType == RobotType.OUTPOST) //前哨
        {
            robotName = LanguageManager.GetString("Robot_Outpost");
        }
        else if (data.robotsData[robotid].robotType == RobotType.BASESTATION) //基地
        {
            robotName = LanguageManager.GetString("Robot_Base");
        }

        return string.Format(LanguageManager.GetString("Message_RobotDeath"), teamColor, robotName);
    }

    /// <summary>
    /// Walks armor slots 0..strikeNum-1, comparing each server flag in strike with the matching bit
    /// of ArmorModuleFlag and posting only on transitions. Example: flag 15 and strike[2] false
    /// clears bit 2, giving 11, and posts offline for 2; a later true sets it back to 15 and posts
    /// recover.
    /// </summary>
    private void GetOffModule()
    {
        // Resetting here restarts the 0.1 s poll interval counted in Update.
        updateTimeSpan = 0f;
        string msg;
        bool result, check;
        for (int pos = 0; pos < data.rdata.robotModule.strikeNum; pos++)
        {
            // check is true when the local bit is clear, meaning the module is locally offline.
            check = ((ArmorModuleFlag & (1 << pos)) == 0);
            result = data.rdata.robotModule.strike[pos];
            if (result & check) //已上线（服务器为1），本地为0
            {
                ArmorModuleFlag |= (byte)(1 << pos);
                msg = string.Format(LanguageManager.GetString("Message_RobotAmorRecover"), pos);
                AppendMessage(msg, MessageColorType.Green);
            }
            else if (!result && !check) //离线（服务器为0），本地为1
            {
                Debuger.Log(DebugLogEnum.GAMESERVICE, new string[] { "模块" + pos + "离线前：" + ArmorModuleFlag });
                // Subtraction clears the bit here because the else-if branch guarantees it is set.
                ArmorModuleFlag = (byte)(ArmorModuleFlag - (1 << pos));
                Debuger.Log(DebugLogEnum.GAMESERVICE, new string[] { "模块" + pos + "离线后：" + ArmorModuleFlag });
                msg = string.Format(LanguageManager.GetString("Message_RobotAmorOffline"), pos);
                AppendMessage(msg, MessageColorType.Red);
            }
        }
        // Heroes report shooterDetect[1] as module 1 on bit 1 and, with two detectors,
        // shooterDetect[0] as module 2 on bit 0; other robots use index 0 as module 1 and index 2
        // as module 2.
        if (data.rdata.robotType == RobotType.HERO) //英雄，有两个射速检测模块
        {
            check = ((ShooterModuleFlag & (1 << 0x1)) == 0);
            result = data.rdata.robotModule.shooterDetect[1];
            ProcessShooterModule(result, check, 1, 1);
            if (data.rdata.robotModule.shooterDetectNum == 2)
            {
                check = ((ShooterModuleFlag & (1 << 0x0)) == 0);
                result = data.rdata.robotModule.shooterDetect[0];
                ProcessShooterModule(result, check, 2, 0);
            }
        }
        else //哨兵和步兵最多只有一个2，工程没有
        {
            if (data.rdata.robotModule.shooterDetectNum >= 1)
            {
                check = ((ShooterModuleFlag & (1 << 0x0)) == 0);
                result = data.rdata.robotModule.shooterDetect[0];
                ProcessShooterModule(result, check, 1, 0);
            }
            if (data.rdata.robotModule.shooterDetectNum == 2)
            {
                check = ((ShooterModuleFlag & (1 << 0x2)) == 0);
                result = data.rdata.robotModule.shooterDetect[2];
                ProcessShooterModule(result, check, 2, 2);
            }
        }
    }

    /// <summary>
    /// pos is the number shown in the message and role the bit index in ShooterModuleFlag; like the
    /// armor loop it posts only when server and local state disagree. Example: flag 7 with role 2
    /// going offline gives 3, and coming back gives 7 again.
    /// </summary>
    void ProcessShooterModule(bool result, bool check, int pos, int role)
    {
        string msg;
        if (result & check) //服务器为1，本地为0
        {
            Debuger.Log(DebugLogEnum.GAMESERVICE, new string[] { "机器人射速模块" + pos + "上线前：" + ShooterModuleFlag });
            ShooterModuleFlag |= (byte)(1 << role);
            Debuger.Log(DebugLogEnum.GAMESERVICE, new string[] { "机器人射速模块" + pos + "上线后：" + ShooterModuleFlag });
            msg = string.Format(LanguageManager.GetString("Message_RobotShooterRecover"), pos);
            AppendMessage(msg, MessageColorType.Green);
        }
        else if (!result && !check) //服务器为0，本地为1
        {
            Debuger.Log(DebugLogEnum.GAMESERVICE, new string[] { "机器人射速模块" + pos + "离线前：" + ShooterModuleFlag });
            ShooterModuleFlag = (byte)(ShooterModuleFlag - (1 << role));
            Debuger.Log(DebugLogEnum.GAMESERVICE, new string[] { "机器人射速模块" + pos + "离线后：" + ShooterModuleFlag });
            msg = string.Format(LanguageManager.GetString("Message_RobotShooterOffline"), pos);
            AppendMessage(msg, MessageColorType.Red);
        }
    }

    /// <summary>
    /// Clears the notifier's handlers so events stop reaching a destroyed component.
    /// </summary>
    private void OnDestroy()
    {
        if (notifier != null)
        {
            notifier.Clear();
        }
    }
}
