/*
 * Plays the match server through a Peer and drives the client's battle panels with Player.Execute
 * commands (key, down, up, click, slide, select, wait). It then checks the scene and the requests
 * the client sends back, which are read from the peer as structs. Tests log in to a seat, call
 * Play to send modes, status, robot type, stage and a sync, and then act. Each ServerSync carries
 * a new marker from the static counter s_mark in its 中心增益点冷却时间 field, so Sync can wait until the
 * client has handled that exact sync. Dispose resets the match state, logs out, clears client-side
 * fields and presses Escape.
 */
using System;
using System.Linq;
using System.Text;
using GameNetStates;
using Talrazo;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The hotkey panels, the settings panel and its performance choice, the purchases and commands and
/// the dart silo, through BattlePanel and the widgets the factory builds, logged in to a match server
/// the test plays.
/// </summary>
[Collection("Client")]
public class PanelTests : IDisposable
{
    private const string Panel1 = "MainCanvas/BattlePanel/panel_1/";
    private const string Setting = Panel1 + "SettingPanel(Clone)/";
    private const string Panel0 = "MainCanvas/BattlePanel/panel_0/";
    private const string Silo = Panel0 + "SiloItem(Clone)";
    private const string Airplane = Panel0 + "AirplaneStatusbar(Clone)/";
    /// <summary>
    /// Shared by all instances and only ever increased, so each new sync's marker differs from
    /// whatever value the client last handled, even across tests.
    /// </summary>
    private static float s_mark;
    private readonly ClientDataManager m_data = ClientDataManager.Instance;
    private readonly Peer m_peer = new Peer();
    /// <summary>
    /// The robot id passed to LogIn. It stays 0 in tests that never log in.
    /// </summary>
    private int m_seat;

    public void Dispose()
    {
        try
        {
            // Reset runs in try, so Escape and releasing the peer happen even if it throws.
            Reset();
        }
        finally
        {
            // Escape closes whatever panel a test left open.
            Do("key Escape");
            m_peer.Dispose();
        }
    }

    private void Reset()
    {
        // Only a logged-in client is reset. Tests that never log in skip all of this.
        if (m_data.LoginStatus == 1)
        {
            // the match as it was: nothing known of the robot, no stage, no sync
            m_peer.Send(ProtoDef.RobotStatusNotifiy, new RobotStatusNotify { robotUserId = m_seat });
            RobotIs(0);
            m_peer.Send(ProtoDef.CurGameProgressAck, new CurrentProgress());
            // The zeroed sync's marker is set back to 0, and Sync waits until the client's value
            // is 0 too.
            ServerSync zero = NewSync(0, 0);
            zero.中心增益点冷却时间 = 0;
            Sync(zero);
            UILoginManager.Instance.Logout();
            ClientFixture.RunUntil(() => m_data.LoginStatus == 0 && !m_data.isLogouting);
            // These client fields are cleared directly, so performance modes, silo, air support
            // and gun choice start from defaults in the next test.
            m_data.rdata.performance = default(S2C_性能体系_Notify_数据);
            m_data.siloData = new SiloDevStatusSyncData();
            m_data.redAirplaneStatus = new AirplaneStatusNotify();
            m_data.gunType = 0;
        }
    }

    #region the server's side
    private void LogIn(int seat)
    {
        m_seat = seat;
        // LogIn takes a zero-based index, so seat 1 is index 0.
        ClientFixture.LogIn(m_peer, seat - 1);
    }

    /// <summary>The performance modes first (the settings panel reads them on each stage), the robot online, its type, the stage, the sync.</summary>
    private void Play(byte type, byte progress, ServerSync sync, params string[] modes)
    {
        Modes(modes);
        // Status and stage are sent without a wait of their own; RobotIs and Sync, which follow,
        // do wait.
        m_peer.Send(ProtoDef.RobotStatusNotifiy, new RobotStatusNotify { robotUserId = m_seat, connState = true, joinState = true, survivalState = true });
        RobotIs(type);
        m_peer.Send(ProtoDef.CurGameProgressAck, new CurrentProgress { curProgress = progress });
        Sync(sync);
    }

    private void Modes(params string[] modes)
    {
        // Always three entries. Modes not given default to "初始设置", so Modes("血量优先") sends "血量优先",
        // "初始设置", "初始设置".
        S2C_性能体系_Notify_数据 notify = new S2C_性能体系_Notify_数据 { clientid = m_data.ClientUserID, data = new 性能体系_数据[3] };
        for (int i = 0; i < 3; i++)
        {
            notify.data[i].性能类型 = UserIDConvertor.GetBase64FromStr(i < modes.Length ? modes[i] : "初始设置");
        }
        // The wait compares only the first entry, so callers should make the first mode differ
        // from the last one sent.
        Send(ProtoDef.S2C_性能体系_Notify_数据, notify, () => m_data.rdata.performance.data != null && m_data.rdata.performance.data[0].性能类型 == notify.data[0].性能类型);
    }

    private void RobotIs(byte type)
    {
        ServerBaseSync bases = new ServerBaseSync { robotsBaseSyncData = new RobotBaseDataSync[22] };
        // Only the own slot is filled; the other 21 robots keep type 0.
        bases.robotsBaseSyncData[UserIDConvertor.GetRobotIndexByID(m_seat)].type = type;
        // Waits on the client's robotType, so a type equal to the current one passes at once.
        Send(ProtoDef.ServerBaseSyncAck, bases, () => m_data.rdata.robotType == type);
    }

    /// <summary>A sync with the team's coins; 中心增益点冷却时间 marks it, so Sync knows when it is handled.</summary>
    private static ServerSync NewSync(float passTime, uint coins)
    {
        // ++s_mark gives each sync a fresh marker. Team entry 0 gets the coins.
        ServerSync sync = new ServerSync { passTime = passTime, 中心增益点冷却时间 = ++s_mark, teaminfo = new TeamInfo[2], robotsSyncData = new RobotSyncData[22] };
        sync.teaminfo[0].金币数量 = coins;
        for (int i = 0; i < sync.robotsSyncData.Length; i++)
        {
            // Every robot gets an 8-slot buff array, so tests can write buffArray[0] without
            // creating one.
            sync.robotsSyncData[i].buffSlot.buffArray = new BuffItem[8];
        }
        return sync;
    }

    private ref RobotSyncData Me(ServerSync sync)
    {
        // The array's elements are used without being created, so they are values. The ref return
        // lets callers such as Me(sync).curhp = 200 change the entry inside the array rather than
        // a copy.
        return ref sync.robotsSyncData[UserIDConvertor.GetRobotIndexByID(m_seat)];
    }

    /// <summary>The same sync again, as the server sends it every moment.</summary>
    private void Resync(ServerSync sync)
    {
        // Without a new marker, the wait in Sync would already be met by the old one and return
        // before the client handled this sync.
        sync.中心增益点冷却时间 = ++s_mark;
        Sync(sync);
    }

    private void Sync(ServerSync sync)
    {
        Send(ProtoDef.ServerSyncAck, sync, () => m_data.中心增益点冷却时间 == sync.中心增益点冷却时间);
    }

    private void Send(int id, object proto, Func<bool> handled)
    {
        m_peer.Send(id, proto);
        ClientFixture.RunUntil(handled);
        // After the data is handled, a further 0.12 s of frames lets the panels that read it
        // refresh before the test checks them.
        Do("wait 0.12");
    }

    private string Command()
    {
        GameMangerCommand cmd = Read<GameMangerCommand>(ProtoDef.GMCommand);
        // Only the first len bytes hold the command, for example "-usehppackage 1" for seat 1.
        return Encoding.UTF8.GetString(cmd.cmd, 0, cmd.len);
    }

    /// <summary>The performance request: mode, target, secondary flag.</summary>
    private string Chosen()
    {
        C2S_性能体系_Req_设置性能类型 req = Read<C2S_性能体系_Req_设置性能类型>(ProtoDef.C2S_性能体系_Req_设置底盘类型);
        // For example "血量优先 步兵 0": the mode, the target it applies to, and 1 only for the
        // secondary launcher.
        return UserIDConvertor.GetGB2312FromBase64(req.性能类型) + " " + UserIDConvertor.GetGB2312FromBase64(req.目标类型) + " " + req.是否设置副武器;
    }

    private T Read<T>(int id)
    {
        // Takes the next bytes the client sent under that protocol id and turns them into the
        // struct from offset 0.
        return (T)ProtoManager.BytesToStruct(m_peer.Read(id), 0, typeof(T));
    }
    #endregion

    #region what the pilot sees and does
    private static string Do(params string[] commands)
    {
        // Joins what each command answers, so a test can check a message such as "option 3 is not
        // interactable".
        return string.Concat(commands.Select(Player.Execute));
    }

    private static string[] OpenPanels()
    {
        // Only direct, active children of panel_1 count, with "(Clone)" stripped, so a held hotkey
        // panel appears as "TabItem".
        return GameObject.Find("MainCanvas/BattlePanel/panel_1").transform.Cast<Transform>()
            .Where(t => t.gameObject.activeSelf).Select(t => t.gameObject.name.Replace("(Clone)", "")).ToArray();
    }

    private static string Text(string path)
    {
        // Throws if nothing is found at PATH, so a missing label fails the test.
        return GameObject.Find(path).GetComponent<Text>().text;
    }

    private static bool Shown(string path)
    {
        return GameObject.Find(path) != null;
    }

    private static bool[] Enabled(string panel, params string[] buttons)
    {
        return buttons.Select(b => GameObject.Find(panel + b).GetComponent<Selectable>().interactable).ToArray();
    }

    private static void AssertDropdown(string dropdown, string caption, bool interactable)
    {
        // Expects the dropdown left at value 0, with the given caption and interactable state as
        // Player.Dump prints them.
        Assert.Contains(dropdown + "  value=0 caption=\"" + caption + "\" interactable=" + interactable.ToString().ToLower(), Player.Dump(Setting + dropdown));
    }

    private static string L(string key)
    {
        return LanguageManager.GetString(key);
    }

    private static void AssertInput(bool read, CursorLockMode cursor)
    {
        Assert.Equal(read, GameManager.Instance.bReadUserInput);
        Assert.Equal(cursor, Cursor.lockState);
        // The cursor should be visible exactly when it is unlocked.
        Assert.Equal(cursor == CursorLockMode.None, Cursor.visible);
    }
    #endregion

    #region 1. hotkeys
    [Fact]
    public void HotkeysShowOnePanelAtATimeAndTheInputPanelsFreeTheCursor()
    {
        LogIn(5);
        Play(RobotType.INFANTRY, 1, NewSync(1, 0), "自动底盘");
        // P opens the settings panel and gives the mouse to the UI: input is not read and the
        // cursor is free.
        Do("key P");
        Assert.Equal(new[] { "SettingPanel" }, OpenPanels());
        AssertInput(false, CursorLockMode.None);
        // Each held key shows its panel only while down, and keeps game input and the locked
        // cursor.
        foreach (string[] held in new[] { new[] { "F12", "HelpItem" }, new[] { "Tab", "TabItem" }, new[] { "BackQuote", "SundryItem" } })
        {
            Do("down " + held[0]);
            Assert.Equal(new[] { held[1] }, OpenPanels());
            AssertInput(true, CursorLockMode.Locked);
            Do("up " + held[0]);
            Assert.Empty(OpenPanels());
        }
        Do("key O");
        Assert.Equal(new[] { "StandSupplyItem2022RMUL" }, OpenPanels());
        // The map needs the auto chassis mode, which Play set through "自动底盘".
        Do("key M");
        Assert.Equal(new[] { "MapPanel" }, OpenPanels());
        AssertInput(false, CursorLockMode.None);
        Do("key Escape");
        Assert.Empty(OpenPanels());
        AssertInput(true, CursorLockMode.Locked);
        // RightControl with L frees the cursor; L again while it is still held locks it.
        Do("down RightControl", "key L");
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Do("key L", "up RightControl");
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
    }

    [Fact]
    public void ReleasingAHoldKeyClosesWhicheverPanelIsOpen()
    {
        // Opens settings with P, then releasing Tab, which was never pressed, still closes it.
        Do("key P", "up Tab");
        Assert.Empty(OpenPanels());
        AssertInput(true, CursorLockMode.Locked);
    }

    [Fact]
    public void TheSupplyKeysServeOnlyLiveGroundRobotsAndTheHerosKeysOnlyTheHero()
    {
        LogIn(1);
        Play(RobotType.INFANTRY, 1, NewSync(1, 0));
        // An infantry gets neither the hero's supply panel (I) nor its gun switch (Alpha2).
        Do("key I", "key Alpha2");
        Assert.Empty(OpenPanels());
        Assert.Equal(0, m_data.gunType);
        RobotIs(RobotType.HERO);
        Do("key I", "key Alpha2");
        Assert.Equal(new[] { "HeroSupplyItem2021" }, OpenPanels());
        Assert.Equal(1, m_data.gunType);
        Do("key Alpha1", "key Escape");
        Assert.Equal(0, m_data.gunType);
        RobotIs(RobotType.AIRPLANE);
        Do("key O");
        Assert.Empty(OpenPanels());
        // connState and joinState without survivalState make the robot dead; the wait is on
        // survival going false.
        Send(ProtoDef.RobotStatusNotifiy, new RobotStatusNotify { robotUserId = 1, connState = true, joinState = true }, () => !m_data.rdata.robotStatus.survivalState);
        RobotIs(RobotType.HERO);
        Do("key O", "key I");
        Assert.Empty(OpenPanels());
    }

    [Fact]
    public void TheMapOpensOnlyOnTheAutoChassisAndClosesWhenItIsGone()
    {
        LogIn(5);
        Play(RobotType.INFANTRY, 1, NewSync(1, 0), "血量优先");
        Do("key M");
        Assert.Empty(OpenPanels());
        // Only the first mode matters here: the map opens on the auto chassis, and switching the
        // chassis back closes it and clears the map flag.
        Modes("自动底盘");
        Do("key M");
        Assert.Equal(new[] { "MapPanel" }, OpenPanels());
        Assert.True(DataManager.Instance.isMiddleMapShow);
        Modes("血量优先");
        Assert.Empty(OpenPanels());
        Assert.False(DataManager.Instance.isMiddleMapShow);
    }
    #endregion

    #region 2. settings
    [Fact]
    public void TheSettingsPanelShowsTheLinkAndAppliesTheChoices()
    {
        AudioSource music = GameObject.Find("AudioPlayer").GetComponent<AudioPlayer>().source;
        float volume = music.volume;
        Do("key P", "wait 0.2");
        // The link line: version, match mode and a speed rate of "0".
        Assert.Equal(new[] { "8.5.0.23", L("Message_Race"), "0" }, new[] { Text(Setting + "version"), Text(Setting + "mode"), Text(Setting + "speedRate") });
        Func<string[]> values = () => new[] { Text(Setting + "BgVolumeValue"), Text(Setting + "volumeValue"), Text(Setting + "sensitiveValue") };
        Assert.Equal(new[] { "50", "50", "50" }, values());
        // Sliders report whole values; 80 sets the music volume to 0.8 and 30 and 70 go to the
        // volume and sensitivity.
        Do("slide " + Setting + "bgvolumeSlider 80", "slide " + Setting + "volumeSlider 30", "slide " + Setting + "sensitiveslider 70");
        Assert.Equal(new[] { "80", "30", "70" }, values());
        Assert.Equal(0.8f, music.volume, 3);
        Assert.Equal(new[] { 30, 70 }, new[] { DataManager.Instance.currentVolume, DataManager.Instance.MouseSensitive });

        Do("click " + Setting + "btn_transCross");
        Assert.True(Shown(Setting + "transCorssObj/showChecked"));
        Do("click " + Setting + "transCorssObj/btn_hideCorss", "wait 0.2");
        Assert.Equal(L("SitePanel_Hide"), Text(Setting + "corssLabel"));
        Assert.False(Shown(Panel0 + "CrosshairItem(Clone)/corss"));
        Do("click " + Setting + "btn_transControlType", "click " + Setting + "transControlTypeObj/btn_hideControl");
        Assert.False(m_data.setControlType);

        GameObject drawn = new GameObject("drawn");
        drawn.transform.SetParent(GameObject.Find("CustomUICanvas").transform, false);
        Do("click " + Setting + "btn_clear", "click " + Setting + "btn_hid");
        Assert.True(drawn == null);
        Assert.False(Shown("CustomUICanvas"));
        Assert.Equal(L("SitePanel_Display"), Text(Setting + "btn_hid/Text"));
        Do("click " + Setting + "btn_hid");
        Assert.True(Shown("CustomUICanvas"));

        // Puts crosshair, control display and sliders back to their defaults, and the music volume
        // to its value before the test.
        Do("click " + Setting + "btn_transCross", "click " + Setting + "transCorssObj/btn_showCorss",
            "click " + Setting + "btn_transControlType", "click " + Setting + "transControlTypeObj/btn_showControl",
            "slide " + Setting + "bgvolumeSlider 50", "slide " + Setting + "volumeSlider 50", "slide " + Setting + "sensitiveslider 50");
        Assert.True(m_data.setGunSight && m_data.setControlType);
        music.volume = volume;
    }
    #endregion

    #region 3. performance
    [Fact]
    public void ChoosingAModeSendsItWithTheRobotsTarget()
    {
        LogIn(3);
        // online before the server told the modes: the tip asks for them until both are chosen
        m_peer.Send(ProtoDef.RobotStatusNotifiy, new RobotStatusNotify { robotUserId = m_seat, connState = true, joinState = true, survivalState = true });
        // Before any modes arrive the tip shows, and it stays until the server reports both
        // choices.
        ClientFixture.RunUntil(() => Shown(Panel0 + "PerformanceTip(Clone)"));
        Play(RobotType.INFANTRY, 1, NewSync(1, 0));
        Do("key P");
        AssertDropdown("Chassis", L("Message_performance_2"), true);
        Do("select " + Setting + "Chassis 1");
        // Choosing sends a request at once; the dropdowns keep value 0 until the server's modes
        // change.
        Assert.Equal("血量优先 步兵 0", Chosen());
        Do("select " + Setting + "Shoot1Op 2");
        Assert.Equal("弹速优先 17mm 0", Chosen());
        Assert.True(Shown(Panel0 + "PerformanceTip(Clone)"));
        Modes("血量优先", "弹速优先");
        Assert.False(Shown(Panel0 + "PerformanceTip(Clone)"));
    }

    [Fact]
    public void TheAutoAndBalancedModesAreGreyedAndCannotBeChosen()
    {
        LogIn(3);
        Play(RobotType.INFANTRY, 1, NewSync(1, 0));
        Do("key P");
        foreach (string option in new[] { "Chassis 3", "Chassis 4", "Shoot1Op 4" })
        {
            // option.Last() is the digit of the option index, so "Chassis 3" expects "option 3 is
            // not interactable".
            Assert.EndsWith("option " + option.Last() + " is not interactable", Do("select " + Setting + option));
        }
        AssertDropdown("Chassis", L("Message_performance_2"), true);
    }

    [Fact]
    public void TheHeroChoosesAmongThreeModesFor42mmAndItsSecondLauncherFor17mm()
    {
        LogIn(1);
        ServerSync sync = NewSync(1, 0);
        // Two launchers make the hero's second launcher selectable.
        Me(sync).shooterDetectNum = 2;
        Play(RobotType.HERO, 1, sync);
        Do("key P");
        // The hero's first launcher offers three modes.
        Assert.Equal(3, GameObject.Find(Setting + "Shoot1Op").GetComponent<Dropdown>().options.Count);
        Do("select " + Setting + "Shoot1Op 1");
        Assert.Equal("爆发优先 42mm 0", Chosen());
        Do("select " + Setting + "Shoot2 3");
        // Shoot2 sets the secondary flag to 1 and targets 17mm.
        Assert.Equal("冷却优先 17mm 1", Chosen());
        Do("select " + Setting + "Chassis 1");
        Assert.Equal("血量优先 英雄 0", Chosen());
    }

    [Fact]
    public void DuringTheMatchTheModesAreLockedAndARobotThatCannotChooseIsGreyed()
    {
        LogIn(3);
        Play(RobotType.INFANTRY, 1, NewSync(1, 0), "血量优先", "冷却优先");
        Do("key P");
        // In stage 5 the dropdowns lock and their captions tell the modes chosen earlier.
        Send(ProtoDef.CurGameProgressAck, new CurrentProgress { curProgress = 5 }, () => m_data.GameProgressStatus == 5);
        AssertDropdown("Chassis", L("Message_performance_3"), false);
        AssertDropdown("Shoot1Op", L("Message_performance_9"), false);
        // an engineer has no choice: all three grey
        RobotIs(RobotType.SAPPER);
        foreach (string dropdown in new[] { "Chassis", "Shoot1Op", "Shoot2" })
        {
            AssertDropdown(dropdown, L("Message_performance_12"), false);
        }
        // The greyed chassis label is not drawn white.
        Assert.NotEqual(Color.white, GameObject.Find(Setting + "ChassisText").GetComponent<Text>().color);
    }
    #endregion

    #region 4. purchases and commands
    [Fact]
    public void PurchasesAndCommandsSendTheirCommands()
    {
        LogIn(1);
        ServerSync sync = NewSync(1, 500);
        sync.teaminfo[0].血包数量 = 1;
        Me(sync).curhp = 200;
        Me(sync).shooterDetect0 = true;
        Me(sync).shooterDetect1 = true;
        Me(sync).current_performance_point = 1;
        // The buff lets the pack be used; the team has one pack and 500 coins.
        Me(sync).buffSlot.buffArray[0].buffId = (byte)BuffTypeEnum.CAN_USE_BLOOD_PACK_BUFF;
        Play(RobotType.HERO, 5, sync);
        // K opens the health pack check and Y confirms it; the seat id ends the command.
        Do("key K", "key Y");
        Assert.Equal("-usehppackage 1", Command());
        Do("key O", "click " + Panel1 + "StandSupplyItem2022RMUL(Clone)/Add100", "click " + Panel1 + "StandSupplyItem2022RMUL(Clone)/Check/BtnOK");
        Assert.Equal("-addsmallbulletrmul 1 100", Command());
        Do("key I", "click " + Panel1 + "HeroSupplyItem2021(Clone)/Add20", "click " + Panel1 + "HeroSupplyItem2021(Clone)/Check/BtnOK");
        Assert.Equal("-addbigbullet 1 20", Command());
        // Escape closes the hero supply before F2 uses the one performance point.
        Do("key Escape", "key F2");
        Assert.Equal("-performance 1 1", Command());
        // One air support left is what lets the airplane's H and Y call it.
        Send(ProtoDef.AirplaneStatusInfo, new AirplaneStatusNotify { robotid = 6, countleft = 1 }, () => m_data.redAirplaneStatus.countleft == 1);
        RobotIs(RobotType.AIRPLANE);
        Do("key H", "key Y");
        Assert.Equal("-callairplane 1", Command());
    }

    [Fact]
    public void TheSupplyButtonsFollowTheTeamsCoinsAndLauncher()
    {
        const string supply = Panel1 + "StandSupplyItem2022RMUL(Clone)/";
        LogIn(3);
        Play(RobotType.INFANTRY, 5, NewSync(1, 120));
        Do("key O");
        // With 120 coins, the 50 and 100 lots are enabled and 150 and 200 are not.
        Assert.Equal(new[] { true, true, false, false }, Enabled(supply, "Add50", "Add100", "Add150", "Add200"));
        Do("click " + supply + "Add50");
        // While a lot's check is open, that lot's button is disabled.
        Assert.Equal(new[] { false }, Enabled(supply, "Add50"));
        Do("click " + supply + "Check/BtnCancel");
        // 40 coins disables even the 50 lot and shows the no-coin message. Back at 120, the
        // message is empty and the count is white.
        Sync(NewSync(1, 40));
        Assert.Equal(new[] { false }, Enabled(supply, "Add50"));
        Assert.Equal(L("ReloadingPanel_NoEnoughCoin"), Text(supply + "middle_messgeLabel"));
        Sync(NewSync(1, 120));
        Assert.Equal(new[] { true, true, false, false }, Enabled(supply, "Add50", "Add100", "Add150", "Add200"));
        Assert.Equal("", Text(supply + "middle_messgeLabel"));
        Assert.Equal(Color.white, GameObject.Find(supply + "AvailableBullets").GetComponent<Text>().color);
        // buff 39 needs a 17 mm launcher
        ServerSync sync = NewSync(1, 500);
        Me(sync).buffSlot.buffArray[0].buffId = 39;
        Sync(sync);
        Assert.Equal(new[] { false }, Enabled(supply, "Add50"));
        Assert.Equal(L("ReloadingPanel_NoConnect17mm"), Text(supply + "middle_messgeLabel"));
    }

    [Fact]
    public void TheHeroLotsCostFifteenCoinsEachAndNeedThe42mmLauncher()
    {
        const string supply = Panel1 + "HeroSupplyItem2021(Clone)/";
        LogIn(1);
        ServerSync sync = NewSync(1, 449);
        Me(sync).shooterDetect1 = true;
        Play(RobotType.HERO, 5, sync);
        Do("key I");
        // 449 coins at 15 each: 20 lots cost 300 and are enabled, and 30 lots would cost 450 and
        // are not.
        Assert.Equal(new[] { true, true, true, false, false, false }, Enabled(supply, "Add5", "Add10", "Add20", "Add30", "Add50", "Add100"));
        Do("click " + supply + "Add20");
        Assert.Equal(string.Format(L("Cost_Coins"), 300), Text(supply + "Check/Tip"));
        Do("click " + supply + "Check/BtnCancel");
        // This sync leaves shooterDetect1 unset, so every lot greys and the 42mm message shows.
        Sync(NewSync(1, 449));
        Assert.Equal(new[] { false }, Enabled(supply, "Add5"));
        Assert.Equal(L("ReloadingPanel_NoConnect42mm"), Text(supply + "middle_messgeLabel"));
    }

    [Fact]
    public void TheHealthPackTellsWhyItCannotBeUsedAndKWaitsAfterY()
    {
        const string pack = Panel0 + "HPPackage(Clone)/";
        LogIn(3);
        ServerSync sync = NewSync(1, 0);
        Play(RobotType.INFANTRY, 5, sync);
        // Without packs, buffs or damage the tip shows message 3, and K opens no check.
        Assert.Equal(L("Message_hpbag_3"), Text(pack + "tip"));
        Do("key K");
        Assert.False(Shown(pack + "Check"));
        Send(ProtoDef.RobotStatusNotifiy, new RobotStatusNotify { robotUserId = 3, connState = true, deathSubState = 8 }, () => m_data.rdata.robotStatus.deathSubState == 8);
        Assert.Equal(L("Message_hpbag_2"), Text(pack + "tip"));
        Me(sync).curhp = 100;
        // Each step is buff, team packs and expected message: buff 37 without packs gives 4,
        // nothing gives 5, one pack without buff gives 7, and buff 36 with one pack gives 6.
        foreach (int[] step in new[] { new[] { 37, 0, 4 }, new[] { 0, 0, 5 }, new[] { 0, 1, 7 }, new[] { 36, 1, 6 } })
        {
            Me(sync).buffSlot.buffArray[0].buffId = (byte)step[0];
            sync.teaminfo[0].血包数量 = (uint)step[1];
            Resync(sync);
            Assert.Equal(L("Message_hpbag_" + step[2]), Text(pack + "tip"));
        }
        Do("key K", "key Y");
        Assert.Equal("-usehppackage 3", Command());
        // K right after using a pack opens nothing. After 2.6 s, with a sync in between, it opens
        // the check again.
        Do("key K");
        Assert.False(Shown(pack + "Check"));
        Do("wait 1.3");
        Resync(sync);
        Do("wait 1.3", "key K");
        Assert.True(Shown(pack + "Check"));
        Do("key N");
    }

    [Fact]
    public void AirSupportTellsWhyItCannotBeCalled()
    {
        LogIn(6);
        ServerSync sync = NewSync(1, 299);
        Play(RobotType.AIRPLANE, 5, sync);
        // Without a launcher the airplane tip says so before anything else is checked.
        Assert.Equal("空中机器人未安装发射机构，不可召唤空中支援", Text(Airplane + "tip"));
        Me(sync).shooterDetect0 = true;
        Resync(sync);
        // Each step is charges left, cooldown left, firing time and expected tip. With 299 coins,
        // one charge and nothing running, the tip says the coins are too few.
        foreach (object[] step in new[] { new object[] { 0, 0, 0, "空中支援机会已耗尽" }, new object[] { 1, 30, 0, "冷却期间不可召唤空中支援" },
            new object[] { 1, 0, 0, "金币不足, 无法召唤空中支援" }, new object[] { 1, 0, 5, "空中支援进行中" } })
        {
            AirplaneStatusNotify status = new AirplaneStatusNotify { robotid = 6, countleft = (int)step[0], cdleft = (int)step[1], curshoottime = (int)step[2] };
            Send(ProtoDef.AirplaneStatusInfo, status, () => m_data.redAirplaneStatus.cdleft == status.cdleft && m_data.redAirplaneStatus.countleft == status.countleft
                && m_data.redAirplaneStatus.curshoottime == status.curshoottime);
            Assert.Equal((string)step[3], Text(Airplane + "tip"));
            // H never opens a check while the tip gives a reason.
            Do("key H");
            Assert.False(Shown(Airplane + "Check"));
        }
    }

    [Fact]
    public void ASkillKeySendsNothingWithoutAPoint()
    {
        LogIn(3);
        Play(RobotType.INFANTRY, 5, NewSync(1, 0));
        // F1 without a performance point sends nothing. Only the F3 command must be read below,
        // after a point arrives.
        Do("key F1");
        ServerSync sync = NewSync(1, 0);
        Me(sync).current_performance_point = 1;
        Sync(sync);
        Do("key F3");
        // "-performance 3 2": seat 3, then the skill number expected for F3.
        Assert.Equal("-performance 3 2", Command());
    }
    #endregion

    #region 5. dart silo
    private void SiloIs(byte door, ushort speed, float cooldown = 0, int opened = 0)
    {
        SiloDevStatusSyncData silo = new SiloDevStatusSyncData { silotDevStatus = new SiloDevStatus[2] };
        // Only silo 0 is filled, and it can always open; the wait compares the whole entry the
        // client holds.
        silo.silotDevStatus[0] = new SiloDevStatus { door_status = door, speed = speed, silo_cooldown = cooldown, opened_time_count = opened, is_can_open = true };
        Send(ProtoDef.SiloSyncAck, silo, () => m_data.siloData.silotDevStatus != null && m_data.siloData.silotDevStatus[0].Equals(silo.silotDevStatus[0]));
    }

    [Fact]
    public void TheDartSiloOpensSwitchesTargetAndLaunches()
    {
        LogIn(6);
        Play(RobotType.AIRPLANE, 5, NewSync(20, 0));
        SiloIs(1, 153);
        // Door state 1 asks to open the gate, and speed 153 reads as 15.3m/s.
        Assert.Equal(new[] { L("DartsPanel_OpenDartGate"), "15.3m/s" }, new[] { Text(Silo + "/title"), Text(Silo + "/speed") });
        Do("key F");
        ClientFixture.RunUntil(() => Shown(Silo + "/yes"));
        Do("key Y");
        // F then Y opens the gate for seat 6 with "-silo 1 0".
        Assert.Equal("-silo 1 0", Command());
        Do("key J");
        SiloCtrlReq req = Read<SiloCtrlReq>(ProtoDef.SiloCtrlReq);
        // J switches target: team 1, control code 1, target 1, shown as the base.
        Assert.Equal(new byte[] { 1, 1, 1 }, new[] { req.teamid, req.controlCode, req.target });
        Assert.Equal(L("Robot_Base"), Text(Silo + "/siloBottom/target"));
        SiloIs(0, 153);
        Assert.Equal(L("DartsPanel_FireDart"), Text(Silo + "/title"));
        Do("key L");
        req = Read<SiloCtrlReq>(ProtoDef.SiloCtrlReq);
        // With door 0 the title offers firing, and L sends control code 0 for the same target.
        Assert.Equal(new byte[] { 1, 0, 1 }, new[] { req.teamid, req.controlCode, req.target });
    }

    [Fact]
    public void TheSiloStateFollowsTheDoorAndTheCooldown()
    {
        LogIn(6);
        Play(RobotType.AIRPLANE, 5, NewSync(20, 0));
        SiloIs(1, 100, 12.7f);
        // A cooldown of 12.7 shows as 12s, cut to whole seconds.
        Assert.Equal("<size=60>12s</size>  " + L("DartPanel_DartStationCooling"), Text(Silo + "/title"));
        SiloIs(2, 100);
        Assert.Equal(L("Message_GateRunning"), Text(Silo + "/title"));
        // Door state 2 shows the gate running and the loading sign.
        Assert.True(Shown(Silo + "/loading"));
        SiloIs(0, 187);
        Assert.Equal(new[] { L("DartsPanel_FireDart"), "18.7m/s" }, new[] { Text(Silo + "/title"), Text(Silo + "/speed") });
        // Speed 187 shows as 18.7m/s, drawn red.
        Assert.Equal(Color.red, GameObject.Find(Silo + "/speed").GetComponent<Text>().color);
        // Two openings already: the title still offers opening, but F shows the over-limit text.
        SiloIs(1, 100, 0, 2);
        Assert.Equal(L("DartsPanel_OpenDartGate"), Text(Silo + "/title"));
        Do("key F");
        Assert.Equal("<color=#ff0000>发射次数超限</color>", Text(Silo + "/title"));
    }

    [Fact]
    public void TheSiloPanelWaitsFifteenSecondsForAnOpenableSilo()
    {
        LogIn(6);
        Play(RobotType.AIRPLANE, 5, NewSync(14, 0));
        // A passTime of 14 hides the panel and 15 shows it. Going back to 3 hides it again.
        SiloIs(1, 100);
        Assert.False(Shown(Silo));
        Sync(NewSync(15, 0));
        Assert.True(Shown(Silo));
        Sync(NewSync(3, 0));
        Assert.False(Shown(Silo));
        // A silo opened twice stays hidden even at passTime 20.
        SiloIs(1, 100, 0, 2);
        Sync(NewSync(20, 0));
        Assert.False(Shown(Silo));
    }
    #endregion
}
