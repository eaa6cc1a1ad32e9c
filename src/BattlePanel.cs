/*
 * Drives the in-match HUD for one client. Start fetches the shared ClientDataManager and
 * UIWidgetFactory singletons, builds the widgets once, and then registers one handler per server
 * message. Each handler writes its decoded packet into m_data, or spawns and removes widgets.
 * Update runs every frame: it reads hotkeys, toggles panels through SinglePanel, runs the login
 * heartbeat watchdog and the periodic speed report, and reconciles the tip, kick-off and silo
 * widgets against what the handlers stored. Handlers and Update share state only through m_data
 * and the widget fields, so any widget field a handler destroys may be null afterwards.
 */
using UnityEngine;
using System;

public class BattlePanel : MonoBehaviour
{
    private UIWidgetFactory m_uiFactory;
    private ClientDataManager m_data;
    /// <summary>
    /// Seconds since the last server sync or heartbeat ack while logged in. OnServerSync and
    /// OnClientHeartBeatAck zero it, and Update logs out once it passes 3.
    /// </summary>
    float m_heartTime = 0;
    /// <summary>
    /// Accumulates frame time for the speed report that Update sends every 0.5 seconds while logged
    /// in.
    /// </summary>
    float m_tuchuanTimer = 0;
    /// <summary>
    /// Created in InitListenEvent and bound to ThreadPool.MainLoop. It holds every handler
    /// registration except the robot-death one.
    /// </summary>
    private INotifier notifier;
    private OverHeatMask overHeatMaskWidget;

    /// <summary>
    /// Parent for the always-present HUD widgets, and for the tip, kick-off, status bar, silo, rune
    /// and missile items created later.
    /// </summary>
    public Transform panel_0;
    /// <summary>
    /// Parent for the panels that start hidden and are toggled by hotkeys: help, settings, map,
    /// tab, supply and sundry.
    /// </summary>
    public Transform panel_1;
    public Transform panel_2;

    /// <summary>
    /// Both singletons are fetched before CreateUI and InitListenEvent. The handlers read m_data
    /// and the widget fields, so these must exist before any message can be handled.
    /// </summary>
    private void Start()
    {
        m_data = ClientDataManager.Instance;
        m_uiFactory = UIWidgetFactory.Instance;
        CreateUI();
        InitListenEvent();
    }

    /// <summary>
    /// Maps each protocol id to its handler. All of them go through notifier except
    /// RobotDeathNotify.
    /// </summary>
    private void InitListenEvent()
    {
        notifier = new Notifier(ThreadPool.MainLoop);
        notifier.AddEvent(ProtoDef.ServerBaseSyncAck, OnServerBaseSync);
        notifier.AddEvent(ProtoDef.S2C_性能体系_Notify_数据, OnPerformanceSync);
        notifier.AddEvent(ProtoDef.ServerSyncAck, OnServerSync);
        notifier.AddEvent(ProtoDef.ClientHeartBeatAck, OnClientHeartBeatAck);
        notifier.AddEvent(ProtoDef.CurGameProgressAck, OnCurGameProgress);
        notifier.AddEvent(ProtoDef.FirstSyncAck, OnFirstSync);
        notifier.AddEvent(ProtoDef.AirplaneStatusInfo, OnAirplaneStatusNotify);
        notifier.AddEvent(ProtoDef.IslandEnergyDataSync, OnIslandInfoSync);
        notifier.AddEvent(ProtoDef.ResultDataAck, OnResultDataInfo);
        notifier.AddEvent(ProtoDef.UpdateSupplyDataSync, OnSupplySync);
        notifier.AddEvent(ProtoDef.SiloSyncAck, OnSyncSilo);
        notifier.AddEvent(ProtoDef.ShieldData, OnBaseShieldData);
        notifier.AddEvent(ProtoDef.RobotStatusNotifiy, OnRobotStatusNotify);
        notifier.AddEvent(ProtoDef.TeamNameAndLogoAck, OnTeamInfoAck);
        notifier.AddEvent(ProtoDef.RFIDSync, OnRFIDInvalidTimeSync);
        // Added directly to ThreadPool.MainLoop rather than through notifier, unlike its
        // neighbours.
        ThreadPool.MainLoop.AddEvent(ProtoDef.RobotDeathNotify, OnRobotDeath);
        notifier.AddEvent(ProtoDef.RuneSyncAck, OnAttackRuneSync);
        notifier.AddEvent(ProtoDef.RuneSync, OnRuneSync);
        notifier.AddEvent(ProtoDef.RuneNotify, OnRuneNotify);

        notifier.AddEvent(ProtoDef.RobotResurgenceNotify, OnRobotResurgence);

        notifier.AddEvent(ProtoDef.MapOffsetAck, OnMapAngleOffset);
        notifier.AddEvent(ProtoDef.ClientVersionQuery, OnVersionQuery);
        notifier.AddEvent(ProtoDef.ServerToClient, OnCommunicationByServer);
        notifier.AddEvent(ProtoDef.StudentPCToClient, OnCommunicationByStudentPC);
        notifier.AddEvent(ProtoDef.AirportSync, OnAirportSync);
        notifier.AddEvent(ProtoDef.ElevatorNotify, OnElevatorNotify);
        notifier.AddEvent(ProtoDef.SundryInfoSync, OnSundrySync);
        notifier.AddEvent(ProtoDef.PerformanceSync, OnSyncPerformance);
        notifier.AddEvent(ProtoDef.KickOffRobotNotify, OnKickOffRobotNotify);
        notifier.AddEvent(ProtoDef.ServerVersionAck, OnServerVersion);

        notifier.AddEvent(ProtoDef.SendEventTileZone, OnSendEventTileZone);
        notifier.AddEvent(ProtoDef.HitNotify, OnHitNotify);
        notifier.AddEvent(ProtoDef.S2C_设备上电状态_Notify, OnPowerStatus);

    }


    [HideInInspector]
    public UnityEngine.GameObject modulePanel;

    UnityEngine.GameObject settingPanel;

    bool m_modulePanelActive = false;


    UnityEngine.GameObject gmCodePanel;
    UnityEngine.GameObject mapPanel;
    UnityEngine.GameObject helpItem;
    UnityEngine.GameObject gainPoint;
    UnityEngine.GameObject coinPanel;
    UnityEngine.GameObject sundryItem;

    UnityEngine.GameObject gameStatusPanel;
    UnityEngine.GameObject freezeItem;
    UnityEngine.GameObject validateAnimation;
    UnityEngine.GameObject skillupItem;
    UnityEngine.GameObject supplyItem;
    UnityEngine.GameObject supplyHeroItem;
    UnityEngine.GameObject tabItem;

    private GameObject mapItem;
    UnityEngine.GameObject robotStatusbar;
    UnityEngine.GameObject airplaneStatusbar;
    UnityEngine.GameObject siloItem;
    private GameObject performance_tip;
    private GameObject kickoff_byserver;
    private GameObject kickoff_byjudge;
    private GameObject hp_package;

    /// <summary>
    /// Builds every widget once. The tip, the two kick-off widgets and the hp package on panel_0
    /// start hidden, and every item on panel_1 is deactivated before the first frame. References
    /// are kept only for widgets that are later toggled, destroyed or swapped.
    /// </summary>
    private void CreateUI()
    {
        m_uiFactory.CreateBaseItem(panel_0);
        m_uiFactory.CreateTopWidget(panel_0);
        m_uiFactory.CreateGuardItem(panel_0);

        //中心增益点
        gainPoint = m_uiFactory.CreateGainPointItem(panel_0);
        m_uiFactory.CreateTeammateItem(panel_0);
        m_uiFactory.CreateCrosshairItem(panel_0);
        m_uiFactory.CreateSignallampItem(panel_0);

        m_uiFactory.CreateBattleMessage(panel_0);

        // The ground-robot bar is created here. CreateStatusbar later keeps it, or replaces it
        // with the airplane bar for airplanes.
        robotStatusbar = m_uiFactory.CreateStatusbar(panel_0);

        m_uiFactory.CreateMessageCenter(panel_0);//提示弹窗
        m_uiFactory.CreateMaskManager(panel_0);//蒙版

        helpItem = m_uiFactory.CreateHelpItem(panel_1);
        helpItem.SetActive(false);
        settingPanel = m_uiFactory.CreateSettingPanel(panel_1);
        settingPanel.SetActive(false);
        mapPanel = m_uiFactory.CreateMapPanelv1(panel_1);
        mapPanel.SetActive(false);
        tabItem = m_uiFactory.CreateTabItem(panel_1);

        supplyItem = m_uiFactory.CreateSupplyItem(panel_1);
        supplyItem.SetActive(false);
        supplyHeroItem = m_uiFactory.CreateSupplyHeroItem(panel_1);
        supplyHeroItem.SetActive(false);
        tabItem.SetActive(false);
        sundryItem = m_uiFactory.CreateSundryItem(panel_1);
        sundryItem.SetActive(false);

        //燃爆提示
        performance_tip = m_uiFactory.CreatePerformanceTip(panel_0);
        performance_tip.SetActive(false);

        kickoff_byserver = m_uiFactory.CreateKickOffByServerWidget(panel_0);
        kickoff_byserver.SetActive(false);

        kickoff_byjudge = m_uiFactory.CreateKickOffByJudgeWidget(panel_0);
        kickoff_byjudge.SetActive(false);


        coinPanel = m_uiFactory.CreateCoinItem(panel_0);

        hp_package = m_uiFactory.CreateHPPackage(panel_0);
        // The hp package is hidden through its HpPackage component instead of SetActive, so
        // OnServerVersion may still find it and destroy it.
        hp_package.GetComponent<HpPackage>().Hide();
    }

    /// <summary>
    /// Per-frame loop. Hotkeys come first, then the login-dependent timers, then widget
    /// reconciliation, ending with CheckSiloStatus.
    /// </summary>
    private void Update()
    {
        // mapclickspan grows by frame time and wraps back to 5 once it passes 10000, so it never
        // grows without bound; for example 10000.02 becomes 5.
        m_data.mapclickspan += Time.deltaTime;
        if (m_data.mapclickspan > 10000) m_data.mapclickspan = 5;
        if (Input.GetKeyDown(KeyCode.P))
        {
            SinglePanel.TransEnable(settingPanel);
        }
        // The map panel is closed whenever IsAutoRobot is false, even if it was opened earlier.
        if (!IsAutoRobot() && mapPanel.activeSelf == true)
        {
            SinglePanel.Hide(mapPanel);
        }
        if (Input.GetKeyDown(KeyCode.F12))
        {
            SinglePanel.TransEnable(helpItem);
        }
        if (Input.GetKeyUp(KeyCode.F12))
        {
            SinglePanel.Hide(helpItem);
        }
        // The supply panel opens only for a connected, alive, non-airplane robot outside
        // Individual mode. The hero-only panel below skips the game-mode check.
        if (Input.GetKeyDown(KeyCode.O) && m_data.rdata.robotType != RobotType.AIRPLANE && m_data.rdata.robotStatus.connState == true && m_data.rdata.robotStatus.survivalState == true
            && m_data.gamemode != GameModeType.Individual_MODE)
        {
            SinglePanel.TransEnable(supplyItem);
        }
        if (Input.GetKeyDown(KeyCode.I) && m_data.rdata.robotType == RobotType.HERO && m_data.rdata.robotStatus.connState == true && m_data.rdata.robotStatus.survivalState)
        {
            SinglePanel.TransEnable(supplyHeroItem);
        }
        if (Input.GetKeyDown(KeyCode.Tab))
        {
            SinglePanel.TransEnable(tabItem);
        }
        if (Input.GetKeyUp(KeyCode.Tab))
        {
            SinglePanel.Hide(tabItem);
        }
        if (Input.GetKeyDown(KeyCode.BackQuote))
        {//点击"~"键显示
            SinglePanel.TransEnable(sundryItem);
        }
        if (Input.GetKeyUp(KeyCode.BackQuote))
        {//松开"~"键隐藏
            SinglePanel.Hide(sundryItem);
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SinglePanel.HideCurrent();
        }
        if (Input.GetKeyDown(KeyCode.M))
        {
            // The map opens only for robot ids 5 or 105, and only when logged in with IsAutoRobot
            // true, which matches the forced close above.
            if (m_data.rdata.robotID == 5 || m_data.rdata.robotID == 105)
            {
                if (m_data.LoginStatus == ClientDataManager.LOGIN_STATUS_LOGINED && IsAutoRobot())
                {
                    SinglePanel.TransEnable(mapPanel);
                }
            }
        }

        // Copies the map panel's visibility into DataManager every frame.
        if (mapPanel.activeSelf == true)
        {
            DataManager.Instance.isMiddleMapShow = true;
        }
        else
        {
            DataManager.Instance.isMiddleMapShow = false;
        }


        // Heartbeat watchdog. The counter grows while logged in and is zeroed by OnServerSync and
        // OnClientHeartBeatAck. If more than 3 seconds pass without either, the client logs out
        // and every robot record is cleared.
        if (m_data.LoginStatus == ClientDataManager.LOGIN_STATUS_LOGINED)
        {
            m_heartTime += Time.deltaTime;
            if (m_heartTime > 3)
            {
                m_heartTime = 0;
                Debuger.Log(DebugLogEnum.GAMESERVICE, "客户端登录心跳包");
                UILoginManager.Instance.Logout();
                ClearAllData();
            }
        }

        if(m_data.LoginStatus == ClientDataManager.LOGIN_STATUS_LOGINED)
        {
            m_tuchuanTimer += Time.deltaTime;
            // Subtracting 0.5 instead of zeroing keeps the overshoot: at 0.53 a report is sent and
            // 0.03 carries into the next period. At most one report is sent per frame.
            if(m_tuchuanTimer >= 0.5f)
            {
                m_tuchuanTimer -= 0.5f;
                // The report carries this client's robot id plus the transmitter temperature,
                // frequency, connection flag and speed rate held in m_data, serialized with
                // StructToBytes.
                vtm_speed_sync data = new vtm_speed_sync();
                data.clientid = m_data.rdata.robotID;
                data.current_tx_temperature = m_data.current_tx_temperature;
                data.current_freq = m_data.current_freq;
                data.tx_connect = m_data.tx_connect; 
                data.current_speed_rate = m_data.current_speed_rate;
                UINetManager.Instance.SendProto(ProtoDef.TuchuanSpeed, ProtoManager.StructToBytes(data));
            }
        }


        // Holding Right Control and pressing L switches between a locked, hidden cursor and a
        // free, visible one. Any other lock mode is left unchanged.
        if (Input.GetKeyDown(KeyCode.L) && Input.GetKey(KeyCode.RightControl))
        {
            if (Cursor.lockState == CursorLockMode.None)
            {
                Cursor.lockState = CursorLockMode.Locked;
                Cursor.visible = false;
            }
            else if (Cursor.lockState == CursorLockMode.Locked)
            {
                Cursor.lockState = CursorLockMode.None;
                Cursor.visible = true;
            }
        }
        // Only a logged-in hero can switch gunType: key 1 selects 0 and key 2 selects 1.
        if (m_data.LoginStatus == ClientDataManager.LOGIN_STATUS_LOGINED && m_data.rdata.robotType == RobotType.HERO)
        {
            if (Input.GetKeyDown(KeyCode.Alpha1))
            {
                m_data.gunType = 0;
            }

            if (Input.GetKeyDown(KeyCode.Alpha2))
            {
                m_data.gunType = 1;
            }
        }
        // The tip is forced off unless logged in, progress is neither 5 nor 6, the robot is
        // connected and gamemode is 1. Only then is CheckPerformanceSet evaluated.
        if (m_data.LoginStatus != ClientDataManager.LOGIN_STATUS_LOGINED || m_data.GameProgressStatus == GameProgressType.BATTLE || m_data.GameProgressStatus == GameProgressType.BATTLE_VALIDATE|| !m_data.rdata.robotStatus.connState || m_data.gamemode!=1)
        {
            if (performance_tip.activeSelf == true)
            {
                performance_tip.SetActive(false);
            }
        }
        else if (!CheckPerformanceSet())
        {
            // Reached only when every gate above passes. The tip then stays up for as long as a
            // required performance slot is still unset.
            if (performance_tip.activeSelf == false)
            {
                performance_tip.SetActive(true);
            }
        }
        else
        {
            if (performance_tip.activeSelf == true)
            {
                performance_tip.SetActive(false);
            }
        }

        // Kick-off widgets close only after the robot is connected again and the widget's
        // PanelLastTime allows it, so a disconnected client keeps the notice.
        if(m_data.rdata.robotStatus.connState == true)
        {
            if(kickoff_byserver.activeSelf == true && kickoff_byserver.GetComponent<PanelLastTime>().CanbeDestroy() == true)
            {
                kickoff_byserver.SetActive(false);
            }
            if (kickoff_byjudge.activeSelf == true && kickoff_byjudge.GetComponent<PanelLastTime>().CanbeDestroy() == true)
            {
                kickoff_byjudge.SetActive(false);
            }
        }
        CheckSiloStatus();
    }

    /// <summary>
    /// Reads slot 0 of this client's performance data, decodes it from Base64 to GB2312 text, and
    /// compares it with the localized Message_performance_5 string. Returns false when no
    /// performance data has arrived.
    /// </summary>
    public bool IsAutoRobot()
    {
        if (m_data.rdata.performance.data == null)
        {
            return false;
        }
        if (UserIDConvertor.GetGB2312FromBase64(m_data.rdata.performance.data[0].性能类型) == LanguageManager.GetString("Message_performance_5"))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Applies to airplanes in BATTLE only; other robot types leave siloItem untouched. During the
    /// first 15 seconds of pass time any silo item is destroyed. From 15 seconds on, one is created
    /// if absent, logged in, silo data has arrived, and this team's entry has been opened fewer
    /// than 2 times and can open.
    /// </summary>
    void CheckSiloStatus()
    {
        if (m_data.rdata.robotType == RobotType.AIRPLANE && m_data.GameProgressStatus == GameProgressType.BATTLE && m_data.GamePassTime < 15.0f)
        {
            if (siloItem != null)
            {
                UnityEngine.Object.Destroy(siloItem);
                siloItem = null;
                return;
            }

        }
        else if (m_data.rdata.robotType == RobotType.AIRPLANE && m_data.GameProgressStatus == GameProgressType.BATTLE && m_data.GamePassTime >= 15.0f && m_data.LoginStatus == ClientDataManager.LOGIN_STATUS_LOGINED && m_data.siloData.silotDevStatus != null
        && m_data.siloData.silotDevStatus[m_data.ClientTeamID - 1].opened_time_count < 2
        && m_data.siloData.silotDevStatus[m_data.ClientTeamID - 1].is_can_open == true && siloItem == null)
        {
            // The condition above indexes silotDevStatus by ClientTeamID - 1, so team id 1 reads
            // entry 0. SetAsFirstSibling makes the item the first child of panel_0, so it draws
            // behind its siblings.
            siloItem = m_uiFactory.CreateSiloItem(panel_0);
            siloItem.transform.SetAsFirstSibling();
        }

    }

    /// <summary>
    /// Returns false while no performance data has arrived or any required slot still reads
    /// "初始设置". Slots 0 and 1 are always required.
    /// Slot 2 is required only when shooterDetectNum is 2, and data must then hold at least three
    /// entries.
    /// </summary>
    public bool CheckPerformanceSet()
    {
        if (m_data.rdata.performance.data == null)
        {
            return false;
        }
        //解码base64模式
        if (
            (UserIDConvertor.GetGB2312FromBase64(m_data.rdata.performance.data[0].性能类型) == "初始设置") ||
            (UserIDConvertor.GetGB2312FromBase64(m_data.rdata.performance.data[1].性能类型) == "初始设置"))
        {
            return false;
        }
        // data[2] is read only when shooterDetectNum is 2, because && skips the right side
        // otherwise.
        if ((m_data.rdata.robotModule.shooterDetectNum == 2) && (UserIDConvertor.GetGB2312FromBase64(m_data.rdata.performance.data[2].性能类型) == "初始设置"))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Aligns the progress-dependent widgets with GameProgressStatus, which must already be stored;
    /// OnCurGameProgress and OnFirstSync call it right after storing it.
    /// </summary>
    void UpdateGameSatus()
    {
        // Any freeze item is destroyed on every call and rebuilt only in FREEZE, so repeated
        // FREEZE updates leave a single item. lasttime is zeroed on entering FREEZE or BATTLE.
        if (freezeItem != null)
        {
            UnityEngine.Object.Destroy(freezeItem);
        }
        if (m_data.GameProgressStatus == GameProgressType.FREEZE)
        {
            m_data.lasttime = 0f;
            freezeItem = m_uiFactory.CreateFreezeItem(panel_0);
        }
        if (m_data.GameProgressStatus == GameProgressType.BATTLE)
        {
            m_data.lasttime = 0f;
        }

        // The pre-game item exists only in PREPARE or SELFCHECK. It is created once and destroyed
        // on leaving those states.
        if (m_data.GameProgressStatus == GameProgressType.PREPARE || m_data.GameProgressStatus == GameProgressType.SELFCHECK)
        {
            if (gameStatusPanel == null)
            {
                gameStatusPanel = m_uiFactory.CreateGamePreItem(panel_0);
            }
        }
        else
        {
            if (gameStatusPanel != null)
            {
                UnityEngine.Object.Destroy(gameStatusPanel);
                gameStatusPanel = null;
            }
        }

        // The result animation from OnResultDataInfo is removed as soon as progress moves to any
        // of these five states.
        if (m_data.GameProgressStatus == GameProgressType.FREE || m_data.GameProgressStatus == GameProgressType.FREEZE || m_data.GameProgressStatus == GameProgressType.BATTLE
            || m_data.GameProgressStatus == GameProgressType.PREPARE || m_data.GameProgressStatus == GameProgressType.SELFCHECK)
        {
            if (validateAnimation != null)
            {
                UnityEngine.Object.Destroy(validateAnimation);
                validateAnimation = null;
            }
        }
    }

    /// <summary>
    /// 清除所有机器人通用数据
    /// </summary>
    private void ClearAllData()
    {
        // Called by the heartbeat watchdog after logout. Asks every robot record returned by the
        // iterator to clear itself.
        foreach (var robotData in m_data.GetRobotDataIterator())
        {
            robotData.ClearData();
        }
    }

    /// <summary>
    /// Rejects ids outside 1 to ROBOT_MAX - 1 and empty slots before copying, because the id
    /// indexes robotsData directly. An exception during the copy is logged with the id and the
    /// remaining fields are skipped, so a partial update can remain.
    /// </summary>
    private void OnRobotStatusNotify(RecvProtoEvent ev)
    {
        RobotStatusNotify rsn = (RobotStatusNotify)ev.proto;
        if (rsn.robotUserId == 0)
        {
            return;
        }

        if (rsn.robotUserId >= RobotUserID.ROBOT_MAX || rsn.robotUserId < 1)
        {
            return;
        }

        if (m_data.robotsData[rsn.robotUserId] == null)
        {
            return;
        }

        //连接状态

        try
        {
            m_data.robotsData[rsn.robotUserId].robotStatus.connState = rsn.connState;
            //参与状态
            m_data.robotsData[rsn.robotUserId].robotStatus.joinState = rsn.joinState;
            //存活状态
            m_data.robotsData[rsn.robotUserId].robotStatus.survivalState = rsn.survivalState;
            m_data.robotsData[rsn.robotUserId].robotStatus.deathSubState = rsn.deathSubState;
            //模块连接状态
            m_data.robotsData[rsn.robotUserId].robotStatus.moduleOnline = rsn.moduleOnline;
            //低电量
            m_data.robotsData[rsn.robotUserId].robotStatus.batteryLow = rsn.batteryLow;
            //wifi信号弱
            m_data.robotsData[rsn.robotUserId].robotStatus.wifiWeak = rsn.wifiWeak;
            //英雄ID冲突
            m_data.robotsData[rsn.robotUserId].robotStatus.idConflict = rsn.idConflict;
        }
        catch (Exception)
        {
            Debuger.LogError(DebugLogEnum.GAMESERVICE, "啥问题呢 机器人id{0}", rsn.robotUserId);
            return;
        }

    }

    private void OnServerSync(RecvProtoEvent ev)
    {
        ServerSync ss2 = ev.proto as ServerSync;

        // Zeroing the counter here means regular server syncs alone keep the client logged in.
        m_heartTime = 0;
        m_data.GamePassTime = ss2.passTime;
        // In BATTLE the left time drives the game countdown, rounded up: 12.3 seconds shows 13.
        // Otherwise it drives the prepare countdown, and GameLeftTime is pinned to 7 * 60 = 420.
        if (m_data.GameProgressStatus == GameProgressType.BATTLE)
        {
            m_data.GameCountDownTime = (int)Math.Ceiling(ss2.leftTime);
            m_data.GameLeftTime = ss2.leftTime;
        }
        else
        {
            m_data.PrepareCountDownTime = (int)Math.Ceiling(ss2.leftTime);
            m_data.GameLeftTime = 7 * 60;
        }

        // Each robot record is addressed by robot id, while the packet row comes from
        // GetRobotIndexByID. UpdateRobotSyncData takes both.
        foreach (var robotUI in ClientDataManager.Instance.GetRobotDataIterator())
        {
            int index = UserIDConvertor.GetRobotIndexByID(robotUI.robotID);
            UpdateRobotSyncData(robotUI.robotID, index, ss2);
        }

        m_data.中心增益点冷却时间 = ss2.中心增益点冷却时间;
        // teaminfo row 0 feeds teamInfos[0] and row 1 feeds teamInfos[1]. HP, blood pack, gain
        // point and coin values are cast to int.
        m_data.teamInfos[0].totalHurt = ss2.teaminfo[0].TotalHurt;
        m_data.teamInfos[1].totalHurt = ss2.teaminfo[1].TotalHurt;
        m_data.teamInfos[0].totalHP = (int)ss2.teaminfo[0].CurrentHP;
        m_data.teamInfos[1].totalHP = (int)ss2.teaminfo[1].CurrentHP;
        m_data.teamInfos[0].BigBulletAvailableNum = ss2.teaminfo[0].BigBulletAvailableNum;
        m_data.teamInfos[0].SmallBulletAvailableNum = ss2.teaminfo[0].SmallBulletAvailableNum;
        m_data.teamInfos[1].BigBulletAvailableNum = ss2.teaminfo[1].BigBulletAvailableNum;
        m_data.teamInfos[1].SmallBulletAvailableNum = ss2.teaminfo[1].SmallBulletAvailableNum;

        m_data.teamInfos[0].bloodPackNum = (int)ss2.teaminfo[0].血包数量;
        m_data.teamInfos[0].gainPointData = (int)ss2.teaminfo[0].中心增益点能量;
        m_data.teamInfos[0].coinNum = (int)ss2.teaminfo[0].金币数量;
        m_data.teamInfos[0].SmallBulletCanBuyNum = ss2.teaminfo[0].SmallBulletCanBuyNum;
        m_data.teamInfos[0].BigBulletCanBuyNum = ss2.teaminfo[0].BigBulletCanBuyNum;
        m_data.teamInfos[0].SmallBulletQuotaNum = ss2.teaminfo[0].SmallBulletQuotaNum;
        m_data.teamInfos[0].BigBulletQuotaNum = ss2.teaminfo[0].BigBulletQuotaNum;

        m_data.teamInfos[1].bloodPackNum = (int)ss2.teaminfo[1].血包数量;
        m_data.teamInfos[1].gainPointData = (int)ss2.teaminfo[1].中心增益点能量;
        m_data.teamInfos[1].coinNum = (int)ss2.teaminfo[1].金币数量;
        m_data.teamInfos[1].SmallBulletCanBuyNum = ss2.teaminfo[1].SmallBulletCanBuyNum;
        m_data.teamInfos[1].BigBulletCanBuyNum = ss2.teaminfo[1].BigBulletCanBuyNum;
        m_data.teamInfos[1].SmallBulletQuotaNum = ss2.teaminfo[1].SmallBulletQuotaNum;
        m_data.teamInfos[1].BigBulletQuotaNum = ss2.teaminfo[1].BigBulletQuotaNum;
    }

    /// <summary>
    /// Only resets the watchdog counter; the payload is not read.
    /// </summary>
    private void OnClientHeartBeatAck(RecvProtoEvent obj)
    {
        m_heartTime = 0;
    }

    /// <summary>
    /// robotIndex selects the record in robotsData, and OnServerSync passes the robot id for it;
    /// syncIndex selects the packet row. The rfid, blood, shooterDetect and strike arrays are
    /// filled element by element, so they must already hold at least 2, 3, 3 and 10 slots.
    /// </summary>
    private void UpdateRobotSyncData(int robotIndex, int syncIndex, ServerSync syncpack)
    {
        m_data.robotsData[robotIndex].curHP = syncpack.robotsSyncData[syncIndex].curhp;
        m_data.robotsData[robotIndex].position.x = syncpack.robotsSyncData[syncIndex].x;
        m_data.robotsData[robotIndex].position.y = syncpack.robotsSyncData[syncIndex].y;
        m_data.robotsData[robotIndex].position.z = syncpack.robotsSyncData[syncIndex].z;
        // compass is stored in the w component, next to the x, y, z position.
        m_data.robotsData[robotIndex].position.w = syncpack.robotsSyncData[syncIndex].compass;

        m_data.robotsData[robotIndex].robotModule.powerModule = syncpack.robotsSyncData[syncIndex].power;


        m_data.robotsData[robotIndex].robotModule.rfidNum = syncpack.robotsSyncData[syncIndex].rfidNum;
        m_data.robotsData[robotIndex].robotModule.rfid[0] = syncpack.robotsSyncData[syncIndex].rfid0;
        m_data.robotsData[robotIndex].robotModule.rfid[1] = syncpack.robotsSyncData[syncIndex].rfid1;

        m_data.robotsData[robotIndex].robotModule.bloodNum = syncpack.robotsSyncData[syncIndex].bloodNum;
        m_data.robotsData[robotIndex].robotModule.blood[0] = syncpack.robotsSyncData[syncIndex].blood0;
        m_data.robotsData[robotIndex].robotModule.blood[1] = syncpack.robotsSyncData[syncIndex].blood1;
        m_data.robotsData[robotIndex].robotModule.blood[2] = syncpack.robotsSyncData[syncIndex].blood2;

        m_data.robotsData[robotIndex].robotModule.shooterDetectNum = syncpack.robotsSyncData[syncIndex].shooterDetectNum;
        m_data.robotsData[robotIndex].robotModule.shooterDetect[0] = syncpack.robotsSyncData[syncIndex].shooterDetect0;
        m_data.robotsData[robotIndex].robotModule.shooterDetect[1] = syncpack.robotsSyncData[syncIndex].shooterDetect1;
        m_data.robotsData[robotIndex].robotModule.shooterDetect[2] = syncpack.robotsSyncData[syncIndex].shooterDetect2;

        m_data.robotsData[robotIndex].robotModule.uwbNum = syncpack.robotsSyncData[syncIndex].uwbNum;
        m_data.robotsData[robotIndex].robotModule.uwb = syncpack.robotsSyncData[syncIndex].uwb;
        // The packet's power value is stored twice: in powerModule above and in pm here.
        m_data.robotsData[robotIndex].robotModule.pm = syncpack.robotsSyncData[syncIndex].power;
        m_data.robotsData[robotIndex].robotModule.strikeNum = syncpack.robotsSyncData[syncIndex].strikeNum;
        m_data.robotsData[robotIndex].robotModule.strike[0] = syncpack.robotsSyncData[syncIndex].strike0;
        m_data.robotsData[robotIndex].robotModule.strike[1] = syncpack.robotsSyncData[syncIndex].strike1;
        m_data.robotsData[robotIndex].robotModule.strike[2] = syncpack.robotsSyncData[syncIndex].strike2;
        m_data.robotsData[robotIndex].robotModule.strike[3] = syncpack.robotsSyncData[syncIndex].strike3;
        m_data.robotsData[robotIndex].robotModule.strike[4] = syncpack.robotsSyncData[syncIndex].strike4;
        m_data.robotsData[robotIndex].robotModule.strike[5] = syncpack.robotsSyncData[syncIndex].strike5;
        m_data.robotsData[robotIndex].robotModule.strike[6] = syncpack.robotsSyncData[syncIndex].strike6;
        m_data.robotsData[robotIndex].robotModule.strike[7] = syncpack.robotsSyncData[syncIndex].strike7;
        m_data.robotsData[robotIndex].robotModule.strike[8] = syncpack.robotsSyncData[syncIndex].strike8;
        m_data.robotsData[robotIndex].robotModule.strike[9] = syncpack.robotsSyncData[syncIndex].strike9;

        m_data.robotsData[robotIndex].robotModule.cameraNum = syncpack.robotsSyncData[syncIndex].cameraNum;
        m_data.robotsData[robotIndex].robotModule.camera = syncpack.robotsSyncData[syncIndex].camera;
        m_data.robotsData[robotIndex].robotModule.capNum = syncpack.robotsSyncData[syncIndex].capNum;
        m_data.robotsData[robotIndex].robotModule.cap = syncpack.robotsSyncData[syncIndex].cap;

        m_data.robotsData[robotIndex].smallSpeed = syncpack.robotsSyncData[syncIndex].curSmallSpeed1;
        m_data.robotsData[robotIndex].smallCurHeat = syncpack.robotsSyncData[syncIndex].curSmallHeatEnergy1;
        m_data.robotsData[robotIndex].bigSpeed = syncpack.robotsSyncData[syncIndex].curBigSpeed;
        m_data.robotsData[robotIndex].bigCurHeat = syncpack.robotsSyncData[syncIndex].curBigHeatEnergy;

        m_data.robotsData[robotIndex].smallFrequence = syncpack.robotsSyncData[syncIndex].curSmallFreq1;
        m_data.robotsData[robotIndex].bigFrequence = syncpack.robotsSyncData[syncIndex].curBigFreq;

        m_data.robotsData[robotIndex].smallSpeed2 = syncpack.robotsSyncData[syncIndex].curSmallSpeed2;
        m_data.robotsData[robotIndex].smallCurHeat2 = syncpack.robotsSyncData[syncIndex].curSmallHeatEnergy2;
        m_data.robotsData[robotIndex].smallFrequence2 = syncpack.robotsSyncData[syncIndex].curSmallFreq2;

        m_data.robotsData[robotIndex].curPower = syncpack.robotsSyncData[syncIndex].curPower;
        m_data.robotsData[robotIndex].cachePower = syncpack.robotsSyncData[syncIndex].cachePower;
        m_data.robotsData[robotIndex].customData1 = syncpack.robotsSyncData[syncIndex].coustomData1;
        m_data.robotsData[robotIndex].customData2 = syncpack.robotsSyncData[syncIndex].coustomData2;
        m_data.robotsData[robotIndex].customData3 = syncpack.robotsSyncData[syncIndex].coustomData3;
        m_data.robotsData[robotIndex].mask = syncpack.robotsSyncData[syncIndex].mask;

        m_data.robotsData[robotIndex].exp = syncpack.robotsSyncData[syncIndex].curExp;
        m_data.robotsData[robotIndex].RTSHpChangeVal = syncpack.robotsSyncData[syncIndex].rtsDmgData;
        m_data.robotsData[robotIndex].byAttackTotal = syncpack.robotsSyncData[syncIndex].byAttackTotal;
        m_data.robotsData[robotIndex].murderId = syncpack.robotsSyncData[syncIndex].murderId;
        m_data.robotsData[robotIndex].buffSlots = syncpack.robotsSyncData[syncIndex].buffSlot.buffArray;
        m_data.robotsData[robotIndex].warningCredit = syncpack.robotsSyncData[syncIndex].warningCredit;

        // Small and big shot counts land in bulletSum and golfSum respectively.
        m_data.robotsData[robotIndex].bulletSum = syncpack.robotsSyncData[syncIndex].smallBulletsShootCnt;
        m_data.robotsData[robotIndex].golfSum = syncpack.robotsSyncData[syncIndex].bigBulletsShootCnt;
        m_data.robotsData[robotIndex].hadBullet = syncpack.robotsSyncData[syncIndex].hadBullet;

        m_data.robotsData[robotIndex].small_shooter1_sum = syncpack.robotsSyncData[syncIndex].smallShootNum1;
        m_data.robotsData[robotIndex].small_shooter2_sum = syncpack.robotsSyncData[syncIndex].smallShootNum2;

        m_data.robotsData[robotIndex].remaindReviveTime = syncpack.robotsSyncData[syncIndex].remaindReviveTime;

        m_data.robotsData[robotIndex].current_performance_point = syncpack.robotsSyncData[syncIndex].current_performance_point;
        m_data.robotsData[robotIndex].hpLevel = syncpack.robotsSyncData[syncIndex].hpLevel;
        m_data.robotsData[robotIndex].chassisPowerLevel = syncpack.robotsSyncData[syncIndex].chassisPowerLevel;
        m_data.robotsData[robotIndex].shootSpeedLevel = syncpack.robotsSyncData[syncIndex].shootSpeedLevel;
    }

    /// <summary>
    /// For each robot, copies the type, fixed limits, level and reborn data from the packet row
    /// given by GetRobotIndexByID. It then calls CreateStatusbar, since the robot type decides
    /// which bar is shown.
    /// </summary>
    private void OnServerBaseSync(RecvProtoEvent ev)
    {
        ServerBaseSync ss = ev.proto as ServerBaseSync;

        foreach (var robotUI in ClientDataManager.Instance.GetRobotDataIterator())
        {
            int index = UserIDConvertor.GetRobotIndexByID(robotUI.robotID);
            robotUI.robotType = ss.robotsBaseSyncData[index].type;
            ///通用数据
            robotUI.fixHP = ss.robotsBaseSyncData[index].fixHp;
            robotUI.smallFixHeat = ss.robotsBaseSyncData[index].fixSmallHeatEnergy;
            robotUI.smallFixHeat2 = ss.robotsBaseSyncData[index].fixSmallHeatEnergy2;
            robotUI.bigFixHeat = ss.robotsBaseSyncData[index].fixBigHeatEnergy;
            robotUI.smallFixSpeed = ss.robotsBaseSyncData[index].fixSmallSpeed;
            robotUI.smallFixSpeed2 = ss.robotsBaseSyncData[index].fixSmallSpeed2;
            robotUI.bigFixSpeed = ss.robotsBaseSyncData[index].fixBigSpeed;
            robotUI.fixPower = ss.robotsBaseSyncData[index].fixPower;
            robotUI.fixCachePowerRecoverableThreshold = ss.robotsBaseSyncData[index].fixPowerBufferRecoverable;
            robotUI.fixCachePowerUnrecoverableThreshold = ss.robotsBaseSyncData[index].fixPowerBufferUnrecoverable;

            robotUI.level = ss.robotsBaseSyncData[index].level;
            robotUI.levelUpExp = ss.robotsBaseSyncData[index].fixExpUpgradeNeed;
            robotUI.curRebornCD = ss.robotsBaseSyncData[index].curRebornCD;
            robotUI.expOffer = ss.robotsBaseSyncData[index].expOffer;

        }
        CreateStatusbar();
    }
    /// <summary>
    /// GetRobotIDbyClientID maps the packet's client id to a robotsData index; 0 means no match and
    /// the packet is dropped. The whole packet becomes that robot's performance, which IsAutoRobot
    /// and CheckPerformanceSet read.
    /// </summary>
    private void OnPerformanceSync(RecvProtoEvent ev)
    {
       
        S2C_性能体系_Notify_数据 Performance_Notify = (S2C_性能体系_Notify_数据)ev.proto;
        int robotIndex = UserIDConvertor.GetRobotIDbyClientID(Performance_Notify.clientid);
        if(robotIndex == 0)
        {
            return;
        }
        m_data.robotsData[robotIndex].performance = Performance_Notify;

    }

    /// <summary>
    /// On BATTLE_VALIDATE the open single panel is closed. Progress is stored before
    /// CreateStatusbar and UpdateGameSatus run, because both read it.
    /// </summary>
    private void OnCurGameProgress(RecvProtoEvent ev)
    {

        CurrentProgress cp = ev.proto as CurrentProgress;
        if (cp.curProgress == GameProgressType.BATTLE_VALIDATE)
        {
            SinglePanel.HideCurrent();
        }
        m_data.isPaused = cp.isPaused;

        m_data.GameProgressStatus = cp.curProgress;
        CreateStatusbar();
        UpdateGameSatus();
    }
    /// <summary>
    /// Applies the initial snapshot: pause flag, progress and map yaw offset. Each robot's status
    /// is copied from the packet row at its GetRobotIndexByID index, and then the status bar and
    /// progress widgets are rebuilt as in OnCurGameProgress.
    /// </summary>
    private void OnFirstSync(RecvProtoEvent ev)
    {
        FirstSync fs = ev.proto as FirstSync;

        m_data.isPaused = fs.battleFirstData.isPaused;
        m_data.GameProgressStatus = fs.battleFirstData.progress;



        foreach (var robotUI in ClientDataManager.Instance.GetRobotDataIterator())
        {
            int index = UserIDConvertor.GetRobotIndexByID(robotUI.robotID);
            RobotStatus ss = m_data.robotsData[robotUI.robotID].robotStatus;
            ss.connState = fs.robotstatus[index].connState;
            //参与状态
            ss.joinState = fs.robotstatus[index].joinState;
            //存活状态
            ss.survivalState = fs.robotstatus[index].survivalState;
            ss.deathSubState = fs.robotstatus[index].deathSubState;
            //模块连接状态
            ss.moduleOnline = fs.robotstatus[index].moduleOnline;
            //低电量
            ss.batteryLow = fs.robotstatus[index].batteryLow;
            //wifi信号弱
            ss.wifiWeak = fs.robotstatus[index].wifiWeak;
            //英雄ID冲突
            ss.idConflict = fs.robotstatus[index].idConflict;
        }

        m_data.MapYawOffset = fs.courtYawOffset;

        CreateStatusbar();
        UpdateGameSatus();
    }

    /// <summary>
    /// Copies 7 match records and both teams' names, texts and scores. Strings are decoded as
    /// UTF-8. team_name has every NUL removed and college_name only trailing NULs, while the other
    /// text fields keep any padding.
    /// </summary>
    private void OnTeamInfoAck(RecvProtoEvent ev)
    {
        TeamNameAndLogos teamInfo = (TeamNameAndLogos)ev.proto;
        m_data.totalRound = teamInfo.totalRound;
        m_data.currentRound = teamInfo.currentRound;
        for (int i = 0; i < 7; i++)
        {
            m_data.records[i] = teamInfo.records[i];
        }

        for (int i = 0; i < 2; i++)
        {
            m_data.teamInfos[i].team_id = teamInfo.teamsInfo[i].team_id;
            m_data.teamInfos[i].team_name = System.Text.Encoding.UTF8.GetString(teamInfo.teamsInfo[i].team_name);
            m_data.teamInfos[i].team_name = m_data.teamInfos[i].team_name.Replace("\0", "");
            m_data.teamInfos[i].team_draw = System.Text.Encoding.UTF8.GetString(teamInfo.teamsInfo[i].team_draw);
            m_data.teamInfos[i].emblem = System.Text.Encoding.UTF8.GetString(teamInfo.teamsInfo[i].emblem);
            m_data.teamInfos[i].college_name = System.Text.Encoding.UTF8.GetString(teamInfo.teamsInfo[i].college_name);
            m_data.teamInfos[i].college_name = m_data.teamInfos[i].college_name.TrimEnd('\0');
            m_data.teamInfos[i].college_logo = System.Text.Encoding.UTF8.GetString(teamInfo.teamsInfo[i].college_logo);
            m_data.teamInfos[i].score = teamInfo.teamsInfo[i].score;
        }
        // Team entry 0 sets ScoreRed and entry 1 sets ScoreBlue.
        m_data.ScoreRed = m_data.teamInfos[0].score;
        m_data.ScoreBlue = m_data.teamInfos[1].score;
    }

    /// <summary>
    /// Outside Individual mode, keeps one status bar that matches the robot type and destroys the
    /// other. Returning early in Individual mode means bars removed by OnServerVersion are not
    /// rebuilt. New bars become the first child of panel_0.
    /// </summary>
    void CreateStatusbar()
    {
        if (m_data.gamemode == GameModeType.Individual_MODE)
        {
            return;
        }
        if (m_data.rdata.robotType == RobotType.AIRPLANE)
        {
            if (robotStatusbar != null)
            {
                UnityEngine.Object.Destroy(robotStatusbar);
                robotStatusbar = null;
            }
            if (airplaneStatusbar == null)
            {
                airplaneStatusbar = m_uiFactory.CreateAirplaneStatusbar(panel_0);
                airplaneStatusbar.transform.SetAsFirstSibling();
            }
        }
        else
        {
            if (airplaneStatusbar != null)
            {
                UnityEngine.Object.Destroy(airplaneStatusbar);
                airplaneStatusbar = null;
            }
            if (robotStatusbar == null)
            {
                robotStatusbar = m_uiFactory.CreateStatusbar(panel_0);
                robotStatusbar.transform.SetAsFirstSibling();
            }
        }
    }

    /// <summary>
    /// Stores the packet as the red or blue airplane status by robot id; other ids are ignored.
    /// </summary>
    void OnAirplaneStatusNotify(RecvProtoEvent ev)
    {
        AirplaneStatusNotify asn = ev.proto as AirplaneStatusNotify;
        if (asn.robotid == RobotUserID.ROBOT_REDAIRPLANE)
        {
            m_data.redAirplaneStatus = asn;
        }
        if (asn.robotid == RobotUserID.ROBOT_BLUEAIRPLANE)
        {
            m_data.blueAirplaneStatus = asn;
        }
    }

    private void OnIslandInfoSync(RecvProtoEvent ev)
    {
        m_data.islandInfo = (IslandEnergyData)ev.proto;
    }

    /// <summary>
    /// Stores the result, then creates one result animation if none exists; UpdateGameSatus
    /// destroys it later.
    /// </summary>
    private void OnResultDataInfo(RecvProtoEvent ev)
    {
        ResultDataInfo rdata = ev.proto as ResultDataInfo;
        m_data.ResultInfo = rdata;
        m_data.GameOverReason = rdata.gameOverReasonID;
        m_data.WinTeamID = rdata.winner;
        m_data.result_total_round = rdata.total_round;
        m_data.result_game_id = rdata.GameID;
        if (validateAnimation == null)
        {
            // The choice uses the client's own team. A non-tie shows the win animation for the
            // client's red or blue team. A tie shows the termination animation when GameOverReason
            // is 8 and the draw animation otherwise.
            if (m_data.ClientTeamID == TeamIDType.TeamRed && m_data.WinTeamID != GameWinType.Tie)
            {
                validateAnimation = m_uiFactory.CreateValidateAnimationRedWin();
            }
            else if (m_data.ClientTeamID == TeamIDType.TeamBlue && m_data.WinTeamID != GameWinType.Tie)
            {
                validateAnimation = m_uiFactory.CreateValidateAnimationBlueWin();
            }
            else if (m_data.WinTeamID == GameWinType.Tie)
            {
                if (m_data.GameOverReason == 8)
                {
                    validateAnimation = m_uiFactory.CreateValidateAnimationTermination();
                }
                else
                {
                    validateAnimation = m_uiFactory.CreateValidateAnimationDraw();
                }
            }
        }
    }

    private void OnOverLimit(RecvProtoEvent ev)
    {
        OverLimitNotify notify = ev.proto as OverLimitNotify;
        if (m_data.rdata.curHP < 0) return;
        switch (notify.type)
        {
            case 6:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Copies only the status of the two attack rune entries.
    /// </summary>
    private void OnAttackRuneSync(RecvProtoEvent ev)
    {
        AttackRuneStatusSyncData sync = ev.proto as AttackRuneStatusSyncData;
        for (int i = 0; i < 2; i++)
        {
            m_data.attackRuneStatus[i].status = sync.attackRuneStatus[i].status;
        }

    }

    /// <summary>
    /// Stores the packet as the red rune for ENV_MAINBUFF1 and the blue rune for ENV_MAINBUFF2.
    /// </summary>
    private void OnRuneSync(RecvProtoEvent ev)
    {
        RuneSync sync = ev.proto as RuneSync;
        if (sync.runeId == UserID.ENV_MAINBUFF1)
        {
            m_data.redRune = sync;
        }
        if (sync.runeId == UserID.ENV_MAINBUFF2)
        {
            m_data.blueRune = sync;
        }
    }

    /// <summary>
    /// myTeam gets the enemy marker when the rune belongs to the other side: ENV_MAINBUFF2 for a
    /// red client, ENV_MAINBUFF1 for a blue one. States 4, 5 and 6 use the small-rune messages, and
    /// states 1, 2 and 3 the advanced ones.
    /// </summary>
    private void OnRuneNotify(RecvProtoEvent ev)
    {
        RuneNotify notify = ev.proto as RuneNotify;
        string myTeam = string.Empty;
        if (m_data.ClientTeamID == TeamIDType.TeamRed && notify.runeId == UserID.ENV_MAINBUFF2)
            myTeam = "敌方";
        if (m_data.ClientTeamID == TeamIDType.TeamBlue && notify.runeId == UserID.ENV_MAINBUFF1)
            myTeam = "敌方";
        // An available rune is announced only to its own side; enemy runes return early.
        if (notify.state == 4)
        {
            if (myTeam == "敌方") return;
            MessageCenter.ShowGreenPop(LanguageManager.GetString("Rune_SmallRuneAvailable"));
        }
        if (notify.state == 5)
        {
            if (myTeam == "敌方")
            {
                MessageCenter.ShowRedPop(LanguageManager.GetString("Rune_EnemySmallRuneAttempt"));
            }
            else
            {
                MessageCenter.ShowGreenPop(LanguageManager.GetString("Message_SmallEnergyActivating"));
            }
        }
        // An activated rune creates a rune item on panel_0 for either side, passing runeId minus
        // 21. It then shows a red pop for the enemy or a green one for the client's own side.
        if (notify.state == 6)
        {
            RuneItem runeItem = m_uiFactory.CreateBigRuneItem(panel_0).GetComponent<RuneItem>();
            runeItem.SetSmallRune(notify.runeId - 21);
            if (myTeam == "敌方")
            {
                MessageCenter.ShowRedPop(LanguageManager.GetString("Rune_EnemySmallRuneActivated"));
            }
            else
            {
                MessageCenter.ShowGreenPop(LanguageManager.GetString("Rune_SmallRuneActivated"));
            }
        }
        if (notify.state == 1)
        {
            if (myTeam == "敌方") return;
            MessageCenter.ShowGreenPop(LanguageManager.GetString("Rune_AdvancedRuneAvailable"));
        }
        if (notify.state == 2)
        {
            if (myTeam == "敌方")
            {
                MessageCenter.ShowRedPop(LanguageManager.GetString("Rune_EnemyAdvancedRuneAttempt"));
            }
            else
            {
                MessageCenter.ShowGreenPop(LanguageManager.GetString("Message_BigEnergyActivating"));
            }
        }
        if (notify.state == 3)
        {
            RuneItem runeItem = m_uiFactory.CreateBigRuneItem(panel_0).GetComponent<RuneItem>();
            runeItem.SetBigRune(notify.runeId - 21);
            if (myTeam == "敌方")
            {
                MessageCenter.ShowRedPop(LanguageManager.GetString("Rune_EnemyAdvancedRuneActivated"));
            }
            else
            {
                MessageCenter.ShowGreenPop(LanguageManager.GetString("Rune_AdvancedRuneActivated"));
            }
        }
    }

    /// <summary>
    /// Only missile hits are shown. A base or outpost target creates a missile tip carrying the
    /// team from GetTeamID; any other target creates nothing.
    /// </summary>
    private void OnHitNotify(RecvProtoEvent ev)
    {
        HitNotify notify = ev.proto as HitNotify;
        if (notify.onHitType != HitType.HIT_MISSILE)
            return;
        if (notify.robotId == RobotUserID.ROBOT_REDBASE || notify.robotId == RobotUserID.ROBOT_BLUEBASE)
            m_uiFactory.CreateMissleTipItem(panel_0).GetComponent<MissileItem>().SetDartHitBase(GetTeamID(notify.robotId));
        if (notify.robotId == RobotUserID.ROBOT_REDOUTPOST || notify.robotId == RobotUserID.ROBOT_BLUEOUTPOST)
            m_uiFactory.CreateMissleTipItem(panel_0).GetComponent<MissileItem>().SetDartHitOutpost(GetTeamID(notify.robotId));
    }

    /// <summary>
    /// Ignores packets meant for other clients, then stores the three power flags.
    /// </summary>
    private void OnPowerStatus(RecvProtoEvent ev)
    {
        S2C_设备上电状态_Notify sync = (S2C_设备上电状态_Notify)ev.proto;
        if (sync.clientid != m_data.rdata.robotID)
            return;
        m_data.ChassisPower = sync.底盘通电状态;
        m_data.ShooterPower = sync.发射机构通电状态;
        m_data.PanPower = sync.云台通电状态;
    }

    /// <summary>
    /// Maps ROBOT_RED1 to ROBOT_RED11 to red and ROBOT_BLUE1 to ROBOT_BLUE11 to blue, bounds
    /// inclusive. Any other id gives 0.
    /// </summary>
    private int GetTeamID(int robotid)
    {
        if (robotid >= RobotUserID.ROBOT_RED1 && robotid <= RobotUserID.ROBOT_RED11)
            return TeamIDType.TeamRed;
        if (robotid >= RobotUserID.ROBOT_BLUE1 && robotid <= RobotUserID.ROBOT_BLUE11)
            return TeamIDType.TeamBlue;
        return 0;
    }

    /// <summary>
    /// Replaces the yaw offset that OnFirstSync set.
    /// </summary>
    void OnMapAngleOffset(RecvProtoEvent ev)
    {
        MapAngleOffset maping = (MapAngleOffset)ev.proto;
        m_data.MapYawOffset = maping.yawOffset;
    }

    /// <summary>
    /// Answers a version query by sending m_data.Version under ClientVersionAck.
    /// </summary>
    private void OnVersionQuery(RecvProtoEvent ev)
    {
        ClientVersion reply = new ClientVersion();
        reply.version =  m_data.Version;

        byte[] b = ProtoManager.StructToBytes(reply);
        UINetManager.Instance.SendProto(ProtoDef.ClientVersionAck, b);
    }

    private void OnSundrySync(RecvProtoEvent ev)
    {
        m_data.sundryInfo = ev.proto as SundryInfo;
    }

    /// <summary>
    /// Stores the hero and infantry performance tables, separate from the per-robot performance set
    /// by OnPerformanceSync.
    /// </summary>
    private void OnSyncPerformance(RecvProtoEvent ev)
    {
        PerformanceSync sync= (PerformanceSync)ev.proto;
        m_data.performance_hero = sync.hero;
        m_data.performance_infantry = sync.infantry;


    }
    /// <summary>
    /// Reason 1 always shows the server kick-off widget. Any other reason shows the judge widget
    /// only outside BATTLE. Update hides both after reconnection.
    /// </summary>
    private void OnKickOffRobotNotify(RecvProtoEvent ev)
    {
        KickOffRobotNotify notify = (KickOffRobotNotify)ev.proto;
        if (notify.reason==1)
        {
            if(kickoff_byserver.activeSelf == false)
            {
                kickoff_byserver.SetActive(true);
            }
        }
        else if(m_data.GameProgressStatus != GameProgressType.BATTLE)
        {
            if (kickoff_byjudge.activeSelf == false)
            {
                kickoff_byjudge.SetActive(true);
            }
        }
    }

    private void OnServerVersion(RecvProtoEvent ev)
    {
        ServerVersion notify= (ServerVersion)ev.proto;
        // Decodes the server version as UTF-8 and trims NULs from both ends.
        string temp = System.Text.Encoding.UTF8.GetString(notify.version).Trim('\0');
        // A version containing 1v1 switches to Individual mode and destroys the coin panel, gain
        // point and hp package; for airplanes both status bars are destroyed too. Other versions
        // change nothing, and this handler never switches the mode back.
        if(temp.Contains("1v1")==true)
        {
            m_data.gamemode = GameModeType.Individual_MODE;
            if (coinPanel != null)
            {
                UnityEngine.Object.Destroy(coinPanel);
                coinPanel = null;
            }
            if (gainPoint != null)
            {
                UnityEngine.Object.Destroy(gainPoint);
                gainPoint = null;
            }
            if (hp_package != null)
            {
                UnityEngine.Object.Destroy(hp_package);
                hp_package = null;
            }
            if (m_data.rdata.robotType == RobotType.AIRPLANE)
            {
                if (airplaneStatusbar != null)
                {
                    UnityEngine.Object.Destroy(airplaneStatusbar);
                    airplaneStatusbar = null;
                }
                if (robotStatusbar != null)
                {
                    UnityEngine.Object.Destroy(robotStatusbar);
                    robotStatusbar = null;
                }
            }

        }
    }

    /// <summary>
    /// isLocalData is a byte flag; only the value 1 sets islocal.
    /// </summary>
    private void OnSendEventTileZone(RecvProtoEvent ev)
    {
        EventTitleAndZoneNotify notify = ev.proto as EventTitleAndZoneNotify;
        m_data.islocal = notify.isLocalData == 1; //char类型数据，1表示本地，0则false
    }

    /// <summary>
    /// Decodes the Communication header from the packet bytes. For receiver type 3 the whole packet
    /// is re-encoded with Encoder_A5 and posted to the StudentPC loop.
    /// </summary>
    private void OnCommunicationByServer(RecvProtoEvent recv)
    {
        CommunicationByteData protoData = recv.proto as CommunicationByteData;
        Communication t = (Communication)ProtoManager.BytesToStruct(protoData.data, 0, typeof(Communication));
        if (CommunicationUtility.GetReceiverType(t.receiverid) == 3)//有人说 这里是一个bug 改为写数字 日后有人说这样不行在改为宏比如BUG(CommunicationUtility.GetReceiverType(t.receiverid))
        {
            SendStudentPcProtoEvent ne = new SendStudentPcProtoEvent(CommunicationCompiler.Encoder_A5(recv.proto));
            ThreadPool.StudentPCLoop.PostEvent(ne);
        }
        CommunicationUtility.GetReceiverType(t.receiverid);
    }

    /// <summary>
    /// Forwards a student PC message to the server under ClientToServer. senderid is replaced with
    /// this client's translated id and the struct is written back over the start of the data array,
    /// so the forwarded bytes carry the new sender.
    /// </summary>
    private void OnCommunicationByStudentPC(RecvProtoEvent ev)
    {
        CommunicationByteData protoData = ev.proto as CommunicationByteData;
        Communication t = (Communication)ProtoManager.BytesToStruct(protoData.data, 0, typeof(Communication));
        t.senderid = (ushort)CommunicationUtility.TransfromCommunicationID(m_data.ClientUserID);
        byte[] ret = ProtoManager.StructToBytes(t);
        Array.Copy(ret, 0, protoData.data, 0, ret.Length);
        // A Student receiver whose translated id equals ClientUserID is not forwarded. Every other
        // message is sent only while logged in.
        if (CommunicationUtility.GetReceiverType(t.receiverid) == (int)CommunicationReceiveType.Student)
        {
            if (m_data.ClientUserID != CommunicationUtility.TransfromCommunicationID(t.receiverid))
            {
                if (m_data.LoginStatus != ClientDataManager.LOGIN_STATUS_LOGINED) return;
                UINetManager.Instance.SendProto(ProtoDef.ClientToServer, ProtoManager.StructToBytes(protoData));
            }
        }
        else
        {
            if (m_data.LoginStatus != ClientDataManager.LOGIN_STATUS_LOGINED) return;
            UINetManager.Instance.SendProto(ProtoDef.ClientToServer, ProtoManager.StructToBytes(protoData));
        }
    }

    private void OnRFIDInvalidTimeSync(RecvProtoEvent ev)
    {
        m_data.rfidSync = (RFIDSync)ev.proto;
    }

    /// <summary>
    /// supplyId indexes supplyStatus directly, and the packet replaces that entry.
    /// </summary>
    private void OnSupplySync(RecvProtoEvent ev)
    {
        SupplySync supplySync = ev.proto as SupplySync;
        m_data.supplyStatus[supplySync.supplyId] = supplySync;
    }

    /// <summary>
    /// Each of three fixed state values shows one message; any other state shows nothing.
    /// </summary>
    private void OnElevatorNotify(RecvProtoEvent ev)
    {
        ElevatorNotify notify = ev.proto as ElevatorNotify;
        if (notify.state == 511U)//只有第三单元格上的机器人有权限触发这个通知
            MessageCenter.Show(LanguageManager.GetString("Message_FullLift"));
        if (notify.state == 186u)
            MessageCenter.Show(LanguageManager.GetString("Message_FirstWaveUp"));
        if (notify.state == 0)
            MessageCenter.Show(LanguageManager.GetString("Message_ElevatorLanding"));
    }

    /// <summary>
    /// The whole packet replaces siloData, which CheckSiloStatus reads every frame.
    /// </summary>
    void OnSyncSilo(RecvProtoEvent ev)
    {
        SiloDevStatusSyncData silo = (SiloDevStatusSyncData)ev.proto;
        m_data.siloData = silo;
    }

    /// <summary>
    /// The whole packet replaces baseShield.
    /// </summary>
    private void OnBaseShieldData(RecvProtoEvent ev)
    {
        m_data.baseShield = (SHIELDDATA)ev.proto;
    }

    /// <summary>
    /// Stores the packet as the red airport for ENV_AIRPORT1 and the blue airport for ENV_AIRPORT2.
    /// </summary>
    private void OnAirportSync(RecvProtoEvent ev)
    {
        AirportSync sync = ev.proto as AirportSync;
        if (sync.envId == UserID.ENV_AIRPORT1)
        {
            m_data.redAirport = sync;
        }
        if (sync.envId == UserID.ENV_AIRPORT2)
        {
            m_data.blueAirport = sync;
        }
    }

    /// <summary>
    /// The client's own robot dying opens the sundry panel unless it is an airplane.
    /// OnRobotResurgence hides it again.
    /// </summary>
    private void OnRobotDeath(RecvProtoEvent ev)
    {
        RobotDeathNotify notify = (RobotDeathNotify)ev.proto;
        if (notify.robotid_death == m_data.rdata.robotID && m_data.rdata.robotType != RobotType.AIRPLANE)
        {
            SinglePanel.Show(sundryItem);
        }
    }

    /// <summary>
    /// Hides the sundry panel when this client's robot revives, whatever its type.
    /// </summary>
    void OnRobotResurgence(RecvProtoEvent ev)
    {
        //隐藏杂项界面
        RobotResurgenceNotify notify = (RobotResurgenceNotify)ev.proto;
        if(notify.robotId == m_data.rdata.robotID)
        {
            SinglePanel.Hide(sundryItem);
        }
    }

}
