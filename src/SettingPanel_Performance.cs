/*
 * Shows and changes a robot's performance types through three Unity dropdowns: the chassis, the
 * first shooter and the second shooter. Start binds ClientDataManager and hooks each dropdown's
 * change event to a handler that encodes the chosen type as Base64 and sends a set request. It
 * also registers a Notifier for sync, ack, login and game-progress messages, and these call
 * SetPerformance to rebuild the dropdowns from m_data.rdata.performance.data. Update polls login
 * status, robot type and robot connection every frame to grey or re-enable the controls.
 * Server-driven refreshes use SetValueWithoutNotify, so they do not fire the handlers and send a
 * request back.
 */
using Talrazo;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 
/// 这里设置的是性能体系。
/// 
/// </summary>
public class SettingPanel_Performance : MonoBehaviour
{
    // 收包
    private INotifier notifier;
    // 需要使用的数据

    private ClientDataManager m_data;
    /// <summary>
    /// Holds the state Update last applied, true for white and enabled, false for grey and
    /// disabled. Each transition's colour and interactable changes therefore run once, not every
    /// frame.
    /// </summary>
    private bool m_active;

    public Dropdown Chassis;
    public Dropdown Shoot1;
    public Dropdown Shoot2;

    public Text ChassisText;
    public Text Shoot1Text;
    public Text Shoot2Text;

    /// <summary>
    /// Assigned in Start. The code that reads these runs from Update, the handlers, or OnEnable and
    /// SetPerformance, which return early until Start has set m_data.
    /// </summary>
    private Color gray;
    private Color white;

    /// <summary>
    /// Last robotStatus.connState seen by Update, kept so a change of connection state can be
    /// detected.
    /// </summary>
    private bool isrobotlogin;

    private bool hasstarted = false;

    /// <summary>
    /// m_data must be assigned before InitDropDown and SetPerformance run, because both return at
    /// once while it is null.
    /// </summary>
    private void Start()
    {
        hasstarted = true;

        /// 初始化绑定数据
        m_data = ClientDataManager.Instance;
        // Starting at true means that, if the client is not logged in, the first Update greys and
        // disables every control.
        m_active = true;

        /// 初始化颜色设置
        gray = new Color(88.0f/255.0f, 88.0f/255.0f, 88.0f/255.0f);
        white = new Color(1, 1, 1);

        /// 初始化事件
        Chassis.onValueChanged.AddListener(OnChangeChassis);
        Shoot1.onValueChanged.AddListener(OnChangeShoot1);
        Shoot2.onValueChanged.AddListener(OnChangeShoot2);

        // Starting at false means the first frame that sees connState true rebuilds the dropdowns
        // through SetPerformance.
        isrobotlogin = false;

        /// 初始化收包的Notifier
        notifier = new Notifier(ThreadPool.MainLoop);

        // All three change handlers send under the C2S 设置底盘类型 id, and the server's reply arrives
        // here.
        notifier.AddEvent(ProtoDef.S2C_性能体系_Ack_设置底盘类型, OnSyncPerformance2021Ack);
        notifier.AddEvent(ProtoDef.S2C_性能体系_Notify_数据, OnPerformanceSync);
        notifier.AddEvent(ProtoDef.LoginClientAck, OnLoginResult);
        notifier.AddEvent(ProtoDef.CurGameProgressAck, OnCurGameProgress);

        /// 初始化底盘设置菜单
        InitDropDown();
        // Runs after InitDropDown, so when logged in its option lists replace the ones
        // InitDropDown just built.
        SetPerformance();

    }

    /// <summary>
    /// Unity calls OnEnable before Start on the first activation, while m_data is still null, so
    /// the guard leaves the first build to Start. Later re-enables rebuild from the current data.
    /// </summary>
    private void OnEnable()
    {
        if (m_data == null)
        {
            return;
        }
        InitDropDown();
        SetPerformance();
    }

    /// <summary>
    /// The progress is written to m_data.GameProgressStatus first, because SetPerformance reads it
    /// to choose between the locked BATTLE view and the editable view. The dropdowns are rebuilt on
    /// either branch.
    /// </summary>
    void OnCurGameProgress(RecvProtoEvent ev)
    {
        CurrentProgress cp = (CurrentProgress)ev.proto;
        m_data.GameProgressStatus = cp.curProgress;
        if (cp.curProgress == GameProgressType.BATTLE)
        {
            SetPerformance();
        }
        // 每回合刷新内容
        else
        {
            SetPerformance();
        }
        
    }

    /// <summary>
    /// Only logs and reads the reply. The panel reacts to login changes through Update polling
    /// m_data.LoginStatus.
    /// </summary>
    void OnLoginResult(RecvProtoEvent ev)
    {
        Debuger.Log(DebugLogEnum.GAMESERVICE,"收到登录回包");
        ClientLoginAck cla = (ClientLoginAck)ev.proto;
        int result = cla.result;
    }

    /// <summary>
    /// Initialize the dropdown menu
    /// </summary>
    void InitDropDown()
    {
        if (m_data == null)
        {
            return;
        }
        if (m_data.rdata.robotType == RobotType.HERO)
        {
            /// 先清除当前选项
            Chassis.ClearOptions();

            /// 重新添加选项
            Chassis.AddOptions(new List<Dropdown.OptionData>
            {
                new Dropdown.OptionData(LanguageManager.GetString("Message_performance_1")),
                new Dropdown.OptionData(LanguageManager.GetString("Message_performance_3")),
                new Dropdown.OptionData(LanguageManager.GetString("Message_performance_4"))
            });
        }
        else
        {
            /// 先清除当前选项
            Chassis.ClearOptions();

            /// 重新添加选项
            Chassis.AddOptions(new List<Dropdown.OptionData>
            {
                new Dropdown.OptionData(LanguageManager.GetString("Message_performance_1")),
                new Dropdown.OptionData(LanguageManager.GetString("Message_performance_3")),
                new Dropdown.OptionData(LanguageManager.GetString("Message_performance_4")),
                new Dropdown.OptionData(LanguageManager.GetString("Message_performance_6")),
                new Dropdown.OptionData(LanguageManager.GetString("Message_performance_5"))
            });
        }
    }

    /// <summary>
    /// Decodes data[0] (chassis), data[1] (shooter 1) and data[2] (shooter 2) with
    /// GetGB2312FromBase64 and compares each against fixed type names. It returns without change
    /// when m_data is null or the client is not logged in. Otherwise it takes one of three paths:
    /// the locked BATTLE view, the single-entry Individual_MODE view, or full editable lists with
    /// the matching index selected.
    /// </summary>
    void SetPerformance()
    {
        if(m_data == null)
        {
            return;
        }

        if(m_data.LoginStatus != ClientDataManager.LOGIN_STATUS_LOGINED)
        {
            return;
        }

        Debuger.Log(DebugLogEnum.GAMESERVICE,"设置性能等级");

        // During BATTLE the current choice cannot be changed. A recognised type becomes a single
        // locked entry, which is index 0.
        if(m_data.GameProgressStatus == GameProgressType.BATTLE)
        {
            Debuger.Log(DebugLogEnum.GAMESERVICE, "正在比赛中，需要锁定数据不让设置");
            /// 使用底盘的性能数据
            if(UserIDConvertor.GetGB2312FromBase64(m_data.rdata.performance.data[0].性能类型) == "初始设置")
            {
                // Only the "初始设置" type stays editable during BATTLE. A decoded string that matches
                // no branch leaves the chassis dropdown with whatever options and value it already
                // had.
                EnableDropDownChassis(Chassis);
                Chassis.SetValueWithoutNotify(0);
            }
            else if(UserIDConvertor.GetGB2312FromBase64(m_data.rdata.performance.data[0].性能类型) == "血量优先")
            {
                // For example, a decoded "血量优先" replaces the options with the one localised
                // Message_performance_3 label, which is white but not interactable, and value 0
                // selects that label.
                LockDropDownChassis(Chassis, LanguageManager.GetString("Message_performance_3"));
                Chassis.SetValueWithoutNotify(0);
            }
            else if (UserIDConvertor.GetGB2312FromBase64(m_data.rdata.performance.data[0].性能类型) == "功率优先")
            {
                LockDropDownChassis(Chassis, LanguageManager.GetString("Message_performance_4"));
                Chassis.SetValueWithoutNotify(0);
            }
            else if (UserIDConvertor.GetGB2312FromBase64(m_data.rdata.performance.data[0].性能类型) == "平衡底盘")
            {
                LockDropDownChassis(Chassis, LanguageManager.GetString("Message_performance_6"));
                Chassis.SetValueWithoutNotify(0);
            }
            else if (UserIDConvertor.GetGB2312FromBase64(m_data.rdata.performance.data[0].性能类型) == "自动底盘")
            {
                LockDropDownChassis(Chassis, LanguageManager.GetString("Message_performance_5"));
                Chassis.SetValueWithoutNotify(0);
            }

            /// 使用发射机构1性能数据
            if (UserIDConvertor.GetGB2312FromBase64(m_data.rdata.performance.data[1].性能类型) == "初始设置")
            {
                // Shooter 1 follows the same rule as the chassis: "初始设置" gets the full editable
                // list, each other recognised type a single locked entry, and an unknown string
                // leaves the dropdown untouched.
                EnableDropDownShoot(Shoot1);
                Shoot1.SetValueWithoutNotify(0);
            }
            else if (UserIDConvertor.GetGB2312FromBase64(m_data.rdata.performance.data[1].性能类型) == "爆发优先")
            {
                LockDropDownShoot(Shoot1, LanguageManager.GetString("Message_performance_7"));
                Shoot1.SetValueWithoutNotify(0);
            }
            else if (UserIDConvertor.GetGB2312FromBase64(m_data.rdata.performance.data[1].性能类型) == "弹速优先")
            {
                LockDropDownShoot(Shoot1, LanguageManager.GetString("Message_performance_8"));
                Shoot1.SetValueWithoutNotify(0);
            }
            else if (UserIDConvertor.GetGB2312FromBase64(m_data.rdata.performance.data[1].性能类型) == "冷却优先")
            {
                LockDropDownShoot(Shoot1, LanguageManager.GetString("Message_performance_9"));
                Shoot1.SetValueWithoutNotify(0);
            }
            else if (UserIDConvertor.GetGB2312FromBase64(m_data.rdata.performance.data[1].性能类型) == "自动模式")
            {
                LockDropDownShoot(Shoot1, LanguageManager.GetString("Message_performance_10"));
                Shoot1.SetValueWithoutNotify(0);
            }

            /// 使用发射机构2性能数据
            if (m_data.rdata.robotModule.shooterDetectNum == 2)
            {
                // data[2] is read only when two shooters are detected. Otherwise Shoot2 gets the
                // disabled placeholder and data[2] is not indexed.
                if (UserIDConvertor.GetGB2312FromBase64(m_data.rdata.performance.data[2].性能类型) == "初始设置")
                {
                    EnableDropDownShoot(Shoot2);
                    Shoot2.SetValueWithoutNotify(0);
                }
                else if (UserIDConvertor.GetGB2312FromBase64(m_data.rdata.performance.data[2].性能类型) == "爆发优先")
                {
                    LockDropDownShoot(Shoot2, LanguageManager.GetString("Message_performance_7"));
                    Shoot2.SetValueWithoutNotify(0);
                }
                else if (UserIDConvertor.GetGB2312FromBase64(m_data.rdata.performance.data[2].性能类型) == "弹速优先")
                {
                    LockDropDownShoot(Shoot2, LanguageManager.GetString("Message_performance_8"));
                    Shoot2.SetValueWithoutNotify(0);
                }
                else if (UserIDConvertor.GetGB2312FromBase64(m_data.rdata.performance.data[2].性能类型) == "冷却优先")
                {
                    LockDropDownShoot(Shoot2, LanguageManager.GetString("Message_performance_9"));
                    Shoot2.SetValueWithoutNotify(0);
                }
                else if (UserIDConvertor.GetGB2312FromBase64(m_data.rdata.performance.data[2].性能类型) == "自动模式")
                {
                    LockDropDownShoot(Shoot2, LanguageManager.GetString("Message_performance_10"));
                    Shoot2.SetValueWithoutNotify(0);
                }
            }
            else
            {
                DisableDropDown(Shoot2);
            }

            // In Individual_MODE this greys and disables all three dropdowns after the branches
            // above, even one left editable because its type is "初始设置".
            if (m_data.gamemode == GameModeType.Individual_MODE)
            {
                Chassis.captionText.color = gray;
                Chassis.interactable = false;
                Shoot1.captionText.color = gray;
                Shoot1.interactable = false;
                Shoot2.captionText.color = gray;
                Shoot2.interactable = false;
            }
        }
        else
        {
            if (m_data.gamemode == GameModeType.Individual_MODE)
            {
                // In 1v1 mode outside a match, each dropdown shows only the decoded server
                // string, unlocalised. The block below then greys all three.
                string chassisType = UserIDConvertor.GetGB2312FromBase64(m_data.rdata.performance.data[0].性能类型);
                Chassis.ClearOptions();
                Chassis.AddOptions(new List<Dropdown.OptionData>
                {
                    new Dropdown.OptionData(chassisType)
                });

                string shoot1Type = UserIDConvertor.GetGB2312FromBase64(m_data.rdata.performance.data[1].性能类型);
                Shoot1.ClearOptions();
                Shoot1.AddOptions(new List<Dropdown.OptionData>
                {
                    new Dropdown.OptionData(shoot1Type)
                });

                // With fewer than two shooters, Shoot2 is not rebuilt on this path and keeps its
                // previous options until the block below greys it.
                if (m_data.rdata.robotModule.shooterDetectNum == 2)
                {
                    string shoot2Type = UserIDConvertor.GetGB2312FromBase64(m_data.rdata.performance.data[2].性能类型);
                    Shoot2.ClearOptions();
                    Shoot2.AddOptions(new List<Dropdown.OptionData>
                    {
                        new Dropdown.OptionData(shoot2Type)
                    });
                }
            }
            else
            {
                // 使用底盘的性能数据
                if (UserIDConvertor.GetGB2312FromBase64(m_data.rdata.performance.data[0].性能类型) == "初始设置")
                {
                    // Outside BATTLE the selected index follows the type: "初始设置" 0, "血量优先" 1,
                    // "功率优先" 2, "平衡底盘" 3, "自动底盘" 4. These match OnChangeChassis's switch, so
                    // picking option n sends back the same string. An unrecognised chassis string
                    // matches no branch and changes nothing.
                    EnableDropDownChassis(Chassis);
                    Chassis.SetValueWithoutNotify(0);
                }
                else if (UserIDConvertor.GetGB2312FromBase64(m_data.rdata.performance.data[0].性能类型) == "血量优先")
                {
                    EnableDropDownChassis(Chassis);
                    // For example, a decoded "血量优先" rebuilds the editable list and selects index
                    // 1. If the user then reselects index 1, OnChangeChassis sends "血量优先" again.
                    Chassis.SetValueWithoutNotify(1);
                }
                else if (UserIDConvertor.GetGB2312FromBase64(m_data.rdata.performance.data[0].性能类型) == "功率优先")
                {
                    EnableDropDownChassis(Chassis);
                    Chassis.SetValueWithoutNotify(2);
                }
                else if (UserIDConvertor.GetGB2312FromBase64(m_data.rdata.performance.data[0].性能类型) == "平衡底盘")
                {
                    EnableDropDownChassis(Chassis);
                    Chassis.SetValueWithoutNotify(3);
                }
                else if (UserIDConvertor.GetGB2312FromBase64(m_data.rdata.performance.data[0].性能类型) == "自动底盘")
                {
                    EnableDropDownChassis(Chassis);
                    Chassis.SetValueWithoutNotify(4);
                }

                // 使用发射机构1性能数据
                if (UserIDConvertor.GetGB2312FromBase64(m_data.rdata.performance.data[1].性能类型) == "初始设置")
                {
                    EnableDropDownShoot(Shoot1);
                    Shoot1.SetValueWithoutNotify(0);
                }
                else if (UserIDConvertor.GetGB2312FromBase64(m_data.rdata.performance.data[1].性能类型) == "爆发优先")
                {
                    EnableDropDownShoot(Shoot1);
                    Shoot1.SetValueWithoutNotify(1);
                }
                else if (UserIDConvertor.GetGB2312FromBase64(m_data.rdata.performance.data[1].性能类型) == "弹速优先")
                {
                    EnableDropDownShoot(Shoot1);
                    Shoot1.SetValueWithoutNotify(2);
                }
                else if (UserIDConvertor.GetGB2312FromBase64(m_data.rdata.performance.data[1].性能类型) == "冷却优先")
                {
                    EnableDropDownShoot(Shoot1);
                    Shoot1.SetValueWithoutNotify(3);
                }
                else if (UserIDConvertor.GetGB2312FromBase64(m_data.rdata.performance.data[1].性能类型) == "自动模式")
                {
                    EnableDropDownShoot(Shoot1);
                    Shoot1.SetValueWithoutNotify(4);
                }
                else
                {
                    // Unlike the chassis chain, an unrecognised shooter string falls back to the
                    // editable list with index 0 selected.
                    EnableDropDownShoot(Shoot1);
                    Shoot1.SetValueWithoutNotify(0);
                }

                // 使用发射机构2性能数据
                if (m_data.rdata.robotModule.shooterDetectNum == 2)
                {
                    if (UserIDConvertor.GetGB2312FromBase64(m_data.rdata.performance.data[2].性能类型) == "初始设置")
                    {
                        EnableDropDownShoot(Shoot2);
                        Shoot2.SetValueWithoutNotify(0);
                    }
                    else if (UserIDConvertor.GetGB2312FromBase64(m_data.rdata.performance.data[2].性能类型) == "爆发优先")
                    {
                        EnableDropDownShoot(Shoot2);
                        Shoot2.SetValueWithoutNotify(1);
                    }
                    else if (UserIDConvertor.GetGB2312FromBase64(m_data.rdata.performance.data[2].性能类型) == "弹速优先")
                    {
                        EnableDropDownShoot(Shoot2);
                        Shoot2.SetValueWithoutNotify(2);
                    }
                    else if (UserIDConvertor.GetGB2312FromBase64(m_data.rdata.performance.data[2].性能类型) == "冷却优先")
                    {
                        EnableDropDownShoot(Shoot2);
                        Shoot2.SetValueWithoutNotify(3);
                    }
                    else if (UserIDConvertor.GetGB2312FromBase64(m_data.rdata.performance.data[2].性能类型) == "自动模式")
                    {
                        EnableDropDownShoot(Shoot2);
                        Shoot2.SetValueWithoutNotify(4);
                    }
                    else
                    {
                        EnableDropDownShoot(Shoot2);
                        Shoot2.SetValueWithoutNotify(0);
                    }
                }
                else
                {
                    DisableDropDown(Shoot2);
                }
            }

            // 处于设置模式的情况
            if (m_data.gamemode == GameModeType.Individual_MODE)
            {
                // Repeats the Individual_MODE greying for the non-BATTLE path, covering both the
                // single-entry view and any dropdown left untouched.
                Chassis.captionText.color = gray;
                Chassis.interactable = false;
                Shoot1.captionText.color = gray;
                Shoot1.interactable = false;
                Shoot2.captionText.color = gray;
                Shoot2.interactable = false;
            }
        }
    }

    /// <summary>
    /// Only INFANTRY and HERO robots send a request; other types just log. Index 0 sends "未设置",
    /// indices 1 to 4 send the type names, and any other index keeps the "初始设置" default. The target
    /// is "42mm" for HERO and "17mm" otherwise, and 是否设置副武器 = 0 marks the first shooter.
    /// </summary>
    private void OnChangeShoot1(int arg0)
    {

        if (m_data.rdata.robotType != RobotType.INFANTRY && m_data.rdata.robotType != RobotType.HERO)
        {
            Debuger.LogFormat(DebugLogEnum.GAMESERVICE,"该机器人类型无法设置枪口 机器人类型{0}",m_data.rdata.robotType);
            return;
        }
        var s = "初始设置";
        switch (arg0)
        {
            case 0:
                s = "未设置";
                Debuger.Log(DebugLogEnum.GAMESERVICE,"[发射机构1设置]  初始设置");
                break;
            case 1:
                s = "爆发优先";
                Debuger.Log(DebugLogEnum.GAMESERVICE,"[发射机构1设置]  爆发优先");
                break;
            case 2:
                s = "弹速优先";
                Debuger.Log(DebugLogEnum.GAMESERVICE,"[发射机构1设置]  弹速优先");
                break;
            case 3:
                s = "冷却优先";
                Debuger.Log(DebugLogEnum.GAMESERVICE,"[发射机构1设置]  冷却优先");
                break;
            case 4:
                s = "自动模式";
                Debuger.Log(DebugLogEnum.GAMESERVICE,"[发射机构1设置]  自动步兵");
                break;
        }
        C2S_性能体系_Req_设置性能类型 req = new C2S_性能体系_Req_设置性能类型();
        req.clientid = m_data.ClientUserID;
        req.性能类型 = UserIDConvertor.GetBase64FromStr(s);

        if(m_data.rdata.robotType == RobotType.HERO)
        {
            req.目标类型 = UserIDConvertor.GetBase64FromStr("42mm");
        }
        else
        {
            req.目标类型 = UserIDConvertor.GetBase64FromStr("17mm");
        }
        req.是否设置副武器 = 0;
        // The struct is serialised with ProtoManager.StructToBytes and sent under the same message
        // id the chassis handler uses. The server's reply arrives in OnSyncPerformance2021Ack.
        UINetManager.Instance.SendProto(ProtoDef.C2S_性能体系_Req_设置底盘类型, ProtoManager.StructToBytes(req));
    }

    /// <summary>
    /// Mirrors OnChangeShoot1 with the same index mapping. Here the target is always "17mm",
    /// whatever the robot type, and 是否设置副武器 = 1 marks the request as the second shooter's.
    /// </summary>
    private void OnChangeShoot2(int arg0)
    {
        if (m_data.rdata.robotType != RobotType.INFANTRY && m_data.rdata.robotType != RobotType.HERO)
        {
            Debuger.LogFormat(DebugLogEnum.GAMESERVICE, "该机器人类型无法设置枪口 机器人类型{0}", m_data.rdata.robotType);
            return;
        }

        var s = "初始设置";
        switch (arg0)
        {
            case 0:
                s = "未设置";
                Debuger.Log(DebugLogEnum.GAMESERVICE, "[发射机构2设置]  初始设置");
                break;
            case 1:
                s = "爆发优先";
                Debuger.Log(DebugLogEnum.GAMESERVICE, "[发射机构2设置]  爆发优先");
                break;
            case 2:
                s = "弹速优先";
                Debuger.Log(DebugLogEnum.GAMESERVICE, "[发射机构2设置]  弹速优先");
                break;
            case 3:
                s = "冷却优先";
                Debuger.Log(DebugLogEnum.GAMESERVICE, "[发射机构2设置]  冷却优先");
                break;
            case 4:
                s = "自动模式";
                Debuger.Log(DebugLogEnum.GAMESERVICE, "[发射机构2设置]  自动步兵");
                break;
        }
        C2S_性能体系_Req_设置性能类型 req = new C2S_性能体系_Req_设置性能类型();
        req.clientid = m_data.ClientUserID;
        req.目标类型 = UserIDConvertor.GetBase64FromStr("17mm");
        req.性能类型 = UserIDConvertor.GetBase64FromStr(s);
        req.是否设置副武器 = 1;
        UINetManager.Instance.SendProto(ProtoDef.C2S_性能体系_Req_设置底盘类型, ProtoManager.StructToBytes(req));
    }

    /// <summary>
    /// Index 0 sends "初始设置" here, not "未设置" as in the shooter handlers. The target type string is
    /// "英雄" for HERO and "步兵" otherwise. 是否设置副武器 is not assigned in this request.
    /// </summary>
    private void OnChangeChassis(int arg0)
    {
        if (m_data.rdata.robotType != RobotType.INFANTRY && m_data.rdata.robotType != RobotType.HERO)
        {
            Debuger.LogFormat(DebugLogEnum.GAMESERVICE,"该机器人类型无法设置底盘 机器人类型{0}",m_data.rdata.robotType);
            return;
        }

        var s = "初始设置";
        switch (arg0)
        {
            case 0:
                s = "初始设置";
      
                Debuger.Log(DebugLogEnum.GAMESERVICE,"[底盘设置]  初始设置");
                break;
            case 1:
                s = "血量优先";
                Debuger.Log(DebugLogEnum.GAMESERVICE,"[底盘设置]  血量优先");
                break;
            case 2:
                s = "功率优先";
                Debuger.Log(DebugLogEnum.GAMESERVICE,"[底盘设置]  功率优先");
                break;
            case 3:
                s = "平衡底盘";
             
                Debuger.Log(DebugLogEnum.GAMESERVICE,"[底盘设置]  平衡底盘");
                break;
            case 4:
                s = "自动底盘";
                Debuger.Log(DebugLogEnum.GAMESERVICE,"[底盘设置]  自动底盘");
                break;
        }

        C2S_性能体系_Req_设置性能类型 req = new C2S_性能体系_Req_设置性能类型();
        req.clientid = m_data.ClientUserID;
        req.性能类型 = UserIDConvertor.GetBase64FromStr(s);

        if(m_data.rdata.robotType == RobotType.HERO)
        {
            req.目标类型 = UserIDConvertor.GetBase64FromStr("英雄");
        }
        else
        {
            req.目标类型 = UserIDConvertor.GetBase64FromStr("步兵");
        }

        UINetManager.Instance.SendProto(ProtoDef.C2S_性能体系_Req_设置底盘类型, ProtoManager.StructToBytes(req));
    }
    
    /// <summary>
    /// The m_active checks make the grey and white transitions fire once per change. For example, a
    /// HERO that logs out is greyed on the next frame. After login it turns white and interactable,
    /// but each dropdown keeps the single DisableDropDown placeholder until a sync, a progress
    /// message or a connState edge runs SetPerformance.
    /// </summary>
    private void Update()
    {
        // In 1v1 mode this returns before the login and robot-type checks, so SetPerformance
        // alone controls the greying. Changes to connState are not watched then either.
        if (m_data.gamemode == GameModeType.Individual_MODE)
        {
            return;
        }
        if (m_data.rdata.robotType == RobotType.HERO || m_data.rdata.robotType == RobotType.INFANTRY)
        {
            if (m_active && m_data.LoginStatus != ClientDataManager.LOGIN_STATUS_LOGINED)
            {
                m_active = false;
                ChassisText.color = gray;
                Shoot1Text.color = gray;
                Shoot2Text.color = gray;
                DisableDropDown(Chassis);
                DisableDropDown(Shoot1);
                DisableDropDown(Shoot2);
            }

            if (!m_active && m_data.LoginStatus == ClientDataManager.LOGIN_STATUS_LOGINED)
            {
                m_active = true;
                ChassisText.color = white;
                Shoot1Text.color = white;
                Shoot2Text.color = white;
                Chassis.interactable = true;
                Shoot1.interactable = true;
                Shoot2.interactable = true;
            }
        }
        else
        {
            // Robot types other than HERO and INFANTRY are disabled once and stay that way while
            // the type is unchanged.
            if (m_active)
            {
                m_active = false;
                ChassisText.color = gray;
                Shoot1Text.color = gray;
                Shoot2Text.color = gray;
                DisableDropDown(Chassis);
                DisableDropDown(Shoot1);
                DisableDropDown(Shoot2);
            }
        }

        // Only a change of connState counts. A change to true rebuilds the dropdowns, and a change
        // to false only updates the cached value.
        if (isrobotlogin != m_data.rdata.robotStatus.connState)
        {
            isrobotlogin = m_data.rdata.robotStatus.connState;

            if (isrobotlogin)
            {
                SetPerformance();
            }
        }
    }

    /// <summary>
    /// Only logs success. The displayed values change when the server's sync notify reaches
    /// OnPerformanceSync.
    /// </summary>
    private void OnSyncPerformance2021Ack(RecvProtoEvent ev)
    {
        S2C_性能体系_Ack_设置性能类型 sadr = (S2C_性能体系_Ack_设置性能类型)ev.proto;
        Debuger.Log(DebugLogEnum.GAMESERVICE,"性能设置成功");
    }

    /// <summary>
    /// The notify's clientid is converted to a robot id, and an id of 0 is skipped without storing
    /// anything. Otherwise the whole notify replaces robotsData[robotid].performance, and
    /// SetPerformance re-reads m_data.rdata.
    /// </summary>
    private void OnPerformanceSync(RecvProtoEvent ev)
    {
        Debuger.Log(DebugLogEnum.GAMESERVICE,"接收到服务器同步数据");
        S2C_性能体系_Notify_数据 robot = (S2C_性能体系_Notify_数据)ev.proto;
        int robotid = UserIDConvertor.GetRobotIDbyClientID(robot.clientid);

        if (robotid == 0)
        {
            return;
        }
        m_data.robotsData[robotid].performance = robot;

        SetPerformance();
    }

    /// <summary>
    /// Safe to call with null, unlike the Enable and Lock helpers. It leaves a single
    /// Message_performance_12 entry with a grey caption, which sets it apart from the white caption
    /// of a locked dropdown.
    /// </summary>
    public void DisableDropDown(Dropdown dp)
    {
        Debuger.Log(DebugLogEnum.GAMESERVICE,"禁用所有设置");
        if (dp == null)
        {
            return;
        }
        dp.ClearOptions();
        dp.AddOptions(new List<Dropdown.OptionData>
        {
            new Dropdown.OptionData (LanguageManager.GetString("Message_performance_12"))
        });
        dp.captionText.color = gray;
        dp.interactable = false;
    }

    /// <summary>
    /// Rebuilds the full editable chassis list, three entries for HERO and five otherwise, in the
    /// order the SetPerformance indices and OnChangeChassis expect. The caller sets the value
    /// afterwards.
    /// </summary>
    public void EnableDropDownChassis(Dropdown dp)
    {
        Debuger.Log(DebugLogEnum.GAMESERVICE,"启用底盘设置");
        dp.ClearOptions();

        if(m_data.rdata.robotType == RobotType.HERO)
        {
            dp.AddOptions(new List<Dropdown.OptionData>
            {
                new Dropdown.OptionData (LanguageManager.GetString("Message_performance_2")),
                new Dropdown.OptionData (LanguageManager.GetString("Message_performance_3")),
                new Dropdown.OptionData (LanguageManager.GetString("Message_performance_4"))
            });
        }
        else
        {
            dp.AddOptions(new List<Dropdown.OptionData>
            {
                new Dropdown.OptionData (LanguageManager.GetString("Message_performance_2")),
                new Dropdown.OptionData (LanguageManager.GetString("Message_performance_3")),
                new Dropdown.OptionData (LanguageManager.GetString("Message_performance_4")),
                new Dropdown.OptionData (LanguageManager.GetString("Message_performance_6")),
                new Dropdown.OptionData (LanguageManager.GetString("Message_performance_5")),
            });
        }

        

        dp.captionText.color = white;
        dp.interactable = true;
    }

    /// <summary>
    /// Shows only the given status label. The caption stays white so the locked choice remains
    /// readable, while interactable is false.
    /// </summary>
    public void LockDropDownChassis(Dropdown dp,string status)
    {
        Debuger.Log(DebugLogEnum.GAMESERVICE,"锁定底盘设置");
        dp.ClearOptions();
        dp.AddOptions(new List<Dropdown.OptionData>
        {
            new Dropdown.OptionData (status)
        });
        dp.captionText.color = white;
        dp.interactable = false;
    }

    /// <summary>
    /// The first shooter is recognised by its GameObject name "Shoot1Op". A HERO's Shoot1 gets
    /// three entries and any other case gets five. If that object is renamed, a HERO's first
    /// shooter would get the five-entry list.
    /// </summary>
    public void EnableDropDownShoot(Dropdown dp)
    {
        Debuger.Log(DebugLogEnum.GAMESERVICE,"启用枪口设置");
        dp.ClearOptions();
        if(m_data.rdata.robotType == RobotType.HERO && dp.name == "Shoot1Op")
        {
            dp.ClearOptions();
            dp.AddOptions(new List<Dropdown.OptionData>
            {
                new Dropdown.OptionData (LanguageManager.GetString("Message_performance_2")),
                new Dropdown.OptionData (LanguageManager.GetString("Message_performance_7")),
                new Dropdown.OptionData (LanguageManager.GetString("Message_performance_8")),
            });
        }
        else
        {
            dp.ClearOptions();
            dp.AddOptions(new List<Dropdown.OptionData>
            {
                new Dropdown.OptionData (LanguageManager.GetString("Message_performance_2")),
                new Dropdown.OptionData (LanguageManager.GetString("Message_performance_7")),
                new Dropdown.OptionData (LanguageManager.GetString("Message_performance_8")),
                new Dropdown.OptionData (LanguageManager.GetString("Message_performance_9")),
                new Dropdown.OptionData (LanguageManager.GetString("Message_performance_10")),
            });
        }

        dp.captionText.color = white;
        dp.interactable = true;
    }

    /// <summary>
    /// Same as LockDropDownChassis, but for a shooter dropdown: one status entry, white caption,
    /// not interactable.
    /// </summary>
    public void LockDropDownShoot(Dropdown dp,string status)
    {
        Debuger.Log(DebugLogEnum.GAMESERVICE,"锁定枪口设置");
        dp.ClearOptions();
        dp.AddOptions(new List<Dropdown.OptionData>
        {
            new Dropdown.OptionData (status)
        });
        dp.captionText.color = white;
        dp.interactable = false;
    }

    /// <summary>
    /// The null check covers a panel destroyed before Start built the notifier.
    /// </summary>
    private void OnDestroy()
    {
        if (notifier != null)
        {
            notifier.Clear();
        }
    }
}
