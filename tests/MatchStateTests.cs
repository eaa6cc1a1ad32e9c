/*
 * Drives the client's HUD through the server messages it reacts to. Each test starts logged in as
 * client 3, after a first sync that puts the match at stage 5 and marks twelve robots alive, and
 * ends back at stage 1 and logged out. Messages go through Send, which follows each with a
 * heartbeat answer and runs 0.3 s of frames, so a check can read ClientDataManager or a Player
 * dump right after. Sync and Base build the two per-robot sync messages, with one slot per robot
 * index and fixed values the asserts rely on. OneVersusOneTests runs the client as a process of
 * its own, steering it through standard input and reading its dump from standard output.
 */
using System;
using System.Diagnostics;
using System.Text;
using Talrazo;
using UnityEngine;
using Xunit;

/// <summary>
/// The server's sync messages, sent over the connection by a match server the test plays, as
/// BattlePanel copies them into ClientDataManager and the HUD widgets show them.
/// </summary>
[Collection("Client")]
public class MatchStateTests : IDisposable
{
    private const string Hud = "MainCanvas/BattlePanel/panel_0/";
    private readonly ClientDataManager m_data = ClientDataManager.Instance;
    private readonly Peer m_peer = new Peer();

    public MatchStateTests()
    {
        UILoginManager.Instance.Login(3, "RED3");
        m_peer.Read(ProtoDef.LoginClientReq);
        // The login request is taken off the connection before the answer goes back, and frames
        // run until LoginStatus is 1.
        m_peer.Send(ProtoDef.LoginClientAck, new ClientLoginAck { result = 0 });
        ClientFixture.RunUntil(() => m_data.LoginStatus == 1);
        RobotStatusNotify alive = new RobotStatusNotify { connState = true, joinState = true, survivalState = true };
        // Robots missing from the list keep a default status, so robot 2 reads as not connected.
        FirstSync first = new FirstSync { battleFirstData = new FirstSync.BattleFirstData { progress = 5 }, robotstatus = new RobotStatusNotify[22] };
        foreach (int id in new[] { 1, 3, 4, 5, 7, 10, 11, 101, 103, 107, 110, 111 })
        {
            first.robotstatus[UserIDConvertor.GetRobotIndexByID(id)] = alive;
        }
        Send(ProtoDef.FirstSyncAck, first);
        性能体系_数据 auto = new 性能体系_数据 { 性能类型 = UserIDConvertor.GetBase64FromStr("血量优先") };
        Send(ProtoDef.S2C_性能体系_Notify_数据, new S2C_性能体系_Notify_数据 { clientid = m_data.ClientUserID, data = new[] { auto, auto, auto } });
    }

    public void Dispose()
    {
        // Stage 1 is set before logout; the stages test shows that stage 1 empties panel_2.
        Send(ProtoDef.CurGameProgressAck, new CurrentProgress { curProgress = 1 });
        UILoginManager.Instance.Logout();
        ClientFixture.RunUntil(() => m_data.LoginStatus == 0 && !m_data.isLogouting);
        m_peer.Dispose();
    }

    /// <summary>
    /// Sends over the connection with a heartbeat answer (so the login stays), and runs frames
    /// while the client takes it.
    /// </summary>
    private void Send(int protoid, object proto)
    {
        m_peer.Send(protoid, proto);
        m_peer.Send(ProtoDef.ClientHeartBeatAck, null);
        // The checks that follow count on this 0.3 s of frames; messages sent straight through
        // m_peer skip the wait.
        ClientFixture.Run(0.3f);
    }

    private static ServerSync Sync(params (int id, RobotSyncData data)[] robots)
    {
        // The asserts read these values back: passTime 125 as GamePassTime, 8.2 s left as a red
        // 0:09, 350 red coins and a red total HP of 9000, against 200 blue coins.
        ServerSync sync = new ServerSync { passTime = 125, leftTime = 8.2f, teaminfo = new[] { new TeamInfo { 金币数量 = 350, CurrentHP = 9000 }, new TeamInfo { 金币数量 = 200 } }, robotsSyncData = new RobotSyncData[22] };
        foreach (var r in robots)
        {
            sync.robotsSyncData[UserIDConvertor.GetRobotIndexByID(r.id)] = r.data;
        }
        return sync;
    }

    private static ServerBaseSync Base(params (int id, byte type, int fixHp)[] robots)
    {
        ServerBaseSync base_ = new ServerBaseSync { robotsBaseSyncData = new RobotBaseDataSync[22] };
        foreach (var r in robots)
        {
            // Each robot named gets the same heat 200 and power 60; only the type and fixHp vary.
            base_.robotsBaseSyncData[UserIDConvertor.GetRobotIndexByID(r.id)] = new RobotBaseDataSync { type = r.type, fixHp = r.fixHp, fixSmallHeatEnergy = 200, fixPower = 60 };
        }
        return base_;
    }

    private static string Seen(string path)
    {
        return Player.Dump(path);
    }

    [Fact]
    public void SyncMessagesLandInTheClientData()
    {
        // Stage 5 and robot 103's connection come from the constructor's first sync, which left
        // out robot 2.
        Assert.Equal(5, m_data.GameProgressStatus);
        Assert.True(m_data.robotsData[103].robotStatus.connState);
        Assert.False(m_data.robotsData[2].robotStatus.connState);
        Send(ProtoDef.ServerBaseSyncAck, Base((3, 1, 200), (103, 2, 300)));
        Send(ProtoDef.ServerSyncAck, Sync((3, new RobotSyncData { curhp = 150, cachePower = 50 }), (103, new RobotSyncData { curhp = 280 })));
        // fixHP and robotType come from the base sync, while curHP, coins and pass time come from
        // the sync.
        Assert.Equal(200, m_data.robotsData[3].fixHP);
        Assert.Equal(2, m_data.robotsData[103].robotType);
        Assert.Equal(280, m_data.robotsData[103].curHP);
        Assert.Equal(350, m_data.teamInfos[0].coinNum);
        Assert.Equal(125f, m_data.GamePassTime);
        Send(ProtoDef.UpdateSupplyDataSync, new SupplySync { supplyId = 3, usableBullets = 120 });
        Send(ProtoDef.RuneSync, new RuneSync { runeId = 23, state = 3, time = 40 });
        Send(ProtoDef.AirplaneStatusInfo, new AirplaneStatusNotify { robotid = 106, curbullet = 77 });
        Send(ProtoDef.S2C_设备上电状态_Notify, new S2C_设备上电状态_Notify { clientid = 3, 底盘通电状态 = 1 });
        Send(ProtoDef.MapOffsetAck, new MapAngleOffset { yawOffset = 90 });
        Assert.Equal(120, m_data.supplyStatus[3].usableBullets);
        // Rune 23 lands on blueRune, and robot 106's airplane status on blueAirplaneStatus.
        Assert.Equal(40, m_data.blueRune.time);
        Assert.Equal(77, m_data.blueAirplaneStatus.curbullet);
        Assert.Equal(1, m_data.ChassisPower);
        Assert.Equal(90f, m_data.MapYawOffset);
        // The performance type goes out as base64 of the text and is decoded the same way for the
        // comparison.
        Assert.Equal("血量优先", UserIDConvertor.GetGB2312FromBase64(m_data.rdata.performance.data[0].性能类型));
    }

    [Fact]
    public void TopAndBasesShowTheRoundScoresCountdownAndBaseHp()
    {
        Send(ProtoDef.TeamNameAndLogoAck, new TeamNameAndLogos
        {
            totalRound = 3, currentRound = 2,
            teamsInfo = new[]
            {
                new TeamNameAndLogo { team_name = Encoding.UTF8.GetBytes("Red Lions"), college_name = Encoding.UTF8.GetBytes("North"), score = 1 },
                new TeamNameAndLogo { team_name = Encoding.UTF8.GetBytes("Blue Sharks"), college_name = Encoding.UTF8.GetBytes("South"), score = 2 },
            },
        });
        // Bases 10 and 110 and sentry 7 get their maximum HP here; current HP comes with the next
        // sync.
        Send(ProtoDef.ServerBaseSyncAck, Base((10, RobotType.BASESTATION, 5000), (110, RobotType.BASESTATION, 5000), (7, RobotType.GUARD, 600)));
        Send(ProtoDef.ServerSyncAck, Sync((10, new RobotSyncData { curhp = 4000 }), (110, new RobotSyncData { curhp = 500 }), (7, new RobotSyncData { curhp = 300 })));
        string top = Seen(Hud + "TopWidget(Clone)");
        Assert.Contains("round  text=\"Round  2/3\"", top);
        Assert.Contains("redscore  text=\"1\"", top);
        Assert.Contains("bluescore  text=\"2\"", top);
        // With 8.2 s left, the countdown shows 0:09, rounded up, in red.
        Assert.Contains("time  text=\"0:09\" color=#FF0000FF", top);
        string bases = Seen(Hud + "BaseItem(Clone)");
        // The school name joins the team name and the college name with three spaces.
        Assert.Contains("RedBase/schoolName  text=\"Red Lions   North\"", bases);
        Assert.Contains("RedBase/bloodValue  text=\"4000\"", bases);
        Assert.Contains("BlueBase/bloodValue  text=\"500\"", bases);
        Assert.Contains("Robot7/bloodValue  text=\"300\"", Seen(Hud + "GuardItem(Clone)"));
        Assert.Contains("RedCoin  text=\"350\"", Seen(Hud + "CoinItem(Clone)"));

        // The logo bytes go out with their length. The test checks the width of the texture the
        // client builds from them and that the blue base icon gets a sprite.
        byte[] png = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0, 0, 0, 13, 0x49, 0x48, 0x44, 0x52, 0, 0, 0, 32, 0, 0, 0, 16 };
        Send(ProtoDef.TeamLogoNotify, new TeamLogoNotify { TeamID = 2, dataLen = png.Length, logodata = png });
        Assert.Equal(32, m_data.blueSchoolIcon.texture.width);
        Assert.Contains("BlueBase/schoolIcon  sprite= ", Seen(Hud + "BaseItem(Clone)"));
    }

    [Fact]
    public void TheShieldShowsOnlyOnceTheOutpostIsDown()
    {
        // Red has a 500 shield, but the label stays hidden while outpost 11 is alive.
        Send(ProtoDef.ShieldData, new SHIELDDATA { redHasShield = true, redShield = 500 });
        Assert.DoesNotContain("RedBase/ShieldLabel", Seen(Hud + "BaseItem(Clone)"));
        // Leaving survivalState false marks outpost 11 as dead.
        RobotStatusNotify dead = new RobotStatusNotify { robotUserId = 11, connState = true, joinState = true };
        Send(ProtoDef.RobotStatusNotifiy, dead);
        Assert.Contains("RedBase/ShieldLabel\n" + "MainCanvas/BattlePanel/panel_0/BaseItem(Clone)/RedBase/shieldValue  text=\"500\"", Seen(Hud + "BaseItem(Clone)"));
        // The outpost and the shield are put back, so later tests start with neither changed.
        dead.survivalState = true;
        Send(ProtoDef.RobotStatusNotifiy, dead);
        Send(ProtoDef.ShieldData, new SHIELDDATA());
    }

    [Fact]
    public void TheOwnRobotsBarBuffsCrosshairAndLamps()
    {
        // fixHp 200 is the maximum that the low-HP check measures 30 against.
        Send(ProtoDef.ServerBaseSyncAck, Base((3, RobotType.INFANTRY, 200)));
        RobotSyncData me = new RobotSyncData
        {
            curhp = 30, curPower = 40, cachePower = 50, curSmallSpeed1 = 25.5f, curSmallHeatEnergy1 = 100, curSmallFreq1 = 8, smallShootNum1 = 42,
            shooterDetectNum = 1, shooterDetect0 = true, power = true,
            buffSlot = new BuffSlot { buffArray = new[] { new BuffItem { buffId = 8, cdTime = 30 } } },
        };
        Send(ProtoDef.ServerSyncAck, Sync((3, me)));
        string bar = Seen(Hud + "Statusbar(Clone)");
        Assert.Contains("id  text=\"3\"", bar);
        Assert.Contains("bloodValue1  text=\"30\"", bar);
        // Current power prints with one decimal and a W.
        Assert.Contains("engryValue  text=\"40.0 W\"", bar);
        Assert.Contains("grid/RobotBuffItem(Clone)/circle  sprite=none fill=0.67", bar);
        // 30 of 200 is below 20 %: the low-HP pulse runs
        Assert.True(GameObject.Find(Hud + "Statusbar(Clone)").GetComponent<StatusbarItem>().lowBloodEffect.running);
        string cross = Seen(Hud + "CrosshairItem(Clone)");
        Assert.Contains("rightValue  text=\"25.5\"", cross);
        // With one shooter, bulletNum shows shooter 1's 42 shots over frequency 8; with two,
        // shooter 1 moves to leftbulletNum.
        Assert.Contains("bulletNum  text=\"42/8\"", cross);
        Assert.Contains("CrosshairItem(Clone)/singleHeat\n", cross);

        // armorNumber 2 picks the attacked2 sprite on the crosshair.
        Send(ProtoDef.HitNotify, new HitNotify { robotId = 3, onHitType = 1, armorNumber = 2 });
        Assert.Contains("CrosshairItem(Clone)/attacked2  sprite=", Seen(Hud + "CrosshairItem(Clone)"));
        Assert.Contains("shooterLabel  text=\"17mm\"", Seen(Hud + "SignallampItem(Clone)"));
    }

    [Fact]
    public void TheSecondShooterShowsItsOwnFrequency()
    {
        Send(ProtoDef.ServerBaseSyncAck, Base((3, RobotType.INFANTRY, 200)));
        RobotSyncData me = new RobotSyncData { curhp = 200, shooterDetectNum = 2, smallShootNum1 = 5, smallShootNum2 = 6, curSmallFreq1 = 8, curSmallFreq2 = 12 };
        Send(ProtoDef.ServerSyncAck, Sync((3, me)));
        string cross = Seen(Hud + "CrosshairItem(Clone)");
        Assert.Contains("leftbulletNum  text=\"5/8\"", cross);
        Assert.Contains("bulletNum  text=\"6/12\"", cross);
    }

    [Fact]
    public void TeamViewsShowTeammatesTheTabPanelAndModules()
    {
        // Hero 1 has a maximum of 300, so its 150 gives the teammate bar fill 0.5 and the tab text
        // 150 / 300.
        Send(ProtoDef.ServerBaseSyncAck, Base((1, RobotType.HERO, 300), (3, RobotType.AIRPLANE, 200)));
        // red's dart silo is device 0
        Send(ProtoDef.SiloSyncAck, new SiloDevStatusSyncData { silotDevStatus = new[] { new SiloDevStatus { online = 1 }, new SiloDevStatus() } });
        Send(ProtoDef.ServerSyncAck, Sync((1, new RobotSyncData { curhp = 150 }), (3, new RobotSyncData { curhp = 200, rfidNum = 1, rfid0 = true })));
        Assert.Contains("redGrid/RedTeammateRobot(Clone)/blood_slid  sprite=none fill=0.5", Seen(Hud + "TeammateItem(Clone)"));
        // The tab panel is dumped while Tab is still held and released only afterwards.
        Player.Execute("down Tab");
        Player.Wait(0.3f);
        string tab = Seen("MainCanvas/BattlePanel/panel_1/TabItem(Clone)");
        Player.Execute("up Tab");
        Assert.Contains("RedTabRobot(Clone)/bloodValue  text=\"150 / 300\"", tab);
        Assert.Contains("red_totalBlood  text=\"9000\"", tab);
        Player.Execute("down BackQuote");
        Player.Wait(0.3f);
        string sundry = Seen("MainCanvas/BattlePanel/panel_1/SundryItem(Clone)");
        Player.Execute("up BackQuote");
        // Robot 3's rfidNum 1 shows the RFID module, and the online silo 0 shows the dart module
        // with the online icon.
        Assert.Contains("Label  text=\"" + LanguageManager.GetString("Module_RFID") + "\"", sundry);
        Assert.Contains("ModuleItem(Clone)/Icon  sprite=sundry_online fill=1 alpha=1\nMainCanvas/BattlePanel/panel_1/SundryItem(Clone)/grid/ModuleItem(Clone)/Label  text=\"" + LanguageManager.GetString("Robot_Dart") + "\"", sundry);

        // the robot drops off and comes back while the list is open: its modules are built again
        Player.Execute("down BackQuote");
        Send(ProtoDef.RobotStatusNotifiy, new RobotStatusNotify { robotUserId = 3, joinState = true, survivalState = true });
        Assert.DoesNotContain("ModuleItem(Clone)", Seen("MainCanvas/BattlePanel/panel_1/SundryItem(Clone)"));
        Send(ProtoDef.RobotStatusNotifiy, new RobotStatusNotify { robotUserId = 3, connState = true, joinState = true, survivalState = true });
        sundry = Seen("MainCanvas/BattlePanel/panel_1/SundryItem(Clone)");
        Player.Execute("up BackQuote");
        Assert.Contains("Label  text=\"" + LanguageManager.GetString("Module_RFID") + "\"", sundry);
    }

    [Fact]
    public void StagesShowPreparationFreezeAndTheResultPanel()
    {
        Send(ProtoDef.CurGameProgressAck, new CurrentProgress { curProgress = 2 });
        Assert.Contains("GamePreItem(Clone)/label  text=\"", Seen(Hud + "GamePreItem(Clone)"));
        // the self-check bars show only with their items, in stage 3
        Assert.DoesNotContain("TopItem", Seen(Hud + "GamePreItem(Clone)"));
        // Stage 4 swaps the preparation item for the freeze item; "no object" is how the dump
        // reports a missing path.
        Send(ProtoDef.CurGameProgressAck, new CurrentProgress { curProgress = 4 });
        Assert.StartsWith(Hud + "FreezeItem(Clone)", Seen(Hud + "FreezeItem(Clone)"));
        Assert.StartsWith("no object", Seen(Hud + "GamePreItem(Clone)"));
        // The round numbers come from this message, and the result panel shows them.
        Send(ProtoDef.TeamNameAndLogoAck, new TeamNameAndLogos { totalRound = 3, currentRound = 2 });
        Send(ProtoDef.CurGameProgressAck, new CurrentProgress { curProgress = 6 });
        Send(ProtoDef.ResultDataAck, new ResultDataInfo { winner = 1, total_round = 3 });
        Assert.Contains("ValidateAnimationRedWin(Clone)", Seen("MainCanvas/BattlePanel/panel_2"));
        // Three heartbeats 0.7 s apart keep the login up through about 2.1 s of the win animation,
        // until the result item shows.
        for (int i = 0; i < 3; i++)
        {
            Send(ProtoDef.ClientHeartBeatAck, null);
            Player.Wait(0.7f);
        }
        string result = Seen("MainCanvas/BattlePanel/panel_2");
        Assert.Contains("ValidateItem(Clone)/round  text=\"Round 2/3\"", result);
        Send(ProtoDef.CurGameProgressAck, new CurrentProgress { curProgress = 1 });
        Assert.Equal("MainCanvas/BattlePanel/panel_2\n", Seen("MainCanvas/BattlePanel/panel_2"));

        // a draw: the bang, then the text
        string draw = "MainCanvas/BattlePanel/panel_2/ValidateAnimationDraw(Clone)";
        Send(ProtoDef.CurGameProgressAck, new CurrentProgress { curProgress = 6 });
        // This message goes straight through the peer, without Send's 0.3 s run, so the draw
        // animation is caught from its first frame. The background shows alone, the bang after
        // 0.35 s and the text after another 0.2 s.
        m_peer.Send(ProtoDef.ResultDataAck, new ResultDataInfo { winner = 3, gameOverReasonID = 2 });
        ClientFixture.RunUntil(() => GameObject.Find(draw) != null);
        // its scripts start with the next frame
        Player.Step();
        Assert.Equal(draw + "\n" + draw + "/bg\n", Seen(draw));
        Player.Wait(0.35f);
        Assert.Equal(draw + "\n" + draw + "/bg\n" + draw + "/bang\n", Seen(draw));
        Player.Wait(0.2f);
        Assert.EndsWith("/bang\n" + draw + "/textObject\n" + draw + "/textObject/resultLabel1  text=\"" + LanguageManager.GetString("Message_Draw") + "\" color=#FFFFFFFF\n", Seen(draw));
    }
}

/// <summary>
/// A "1v1" server version: the client, in a process of its own since 1v1 removes widgets for good.
/// </summary>
[Collection("Client")]
public class OneVersusOneTests
{
    [Fact]
    public void AOneVersusOneServerRemovesTheCoinGainPointAndHpPackage()
    {
        // Collects the client process's output while it runs.
        StringBuilder output = new StringBuilder();
        using (Process client = ClientFixture.StartProgram(output))
        using (Peer peer = new Peer())
        {
            string panel = "MainCanvas/BattlePanel/panel_1/SettingPanel(Clone)";
            // P opens the settings panel; then option 2 of the combobox is chosen and login is
            // clicked, each sent as one line on the client's standard input.
            foreach (string line in new[] { "key P", "select " + panel + "/combobox 2", "click " + panel + "/login" })
            {
                client.StandardInput.WriteLine(line);
            }
            Assert.NotNull(peer.Read(ProtoDef.LoginClientReq));
            peer.Send(ProtoDef.LoginClientAck, new ClientLoginAck { result = 0 });
            // The server version text sent right after login is what puts the client into 1v1.
            peer.Send(ProtoDef.ServerVersionAck, new ServerVersion { version = Encoding.UTF8.GetBytes("RM 1v1") });
            client.StandardInput.WriteLine("wait 1");
            client.StandardInput.WriteLine("dump MainCanvas/BattlePanel/panel_0");
            client.StandardInput.WriteLine("quit");
            // The client gets up to 20 s to quit after the dump.
            client.WaitForExit(20000);
            string seen = output.ToString();
            // Carriage returns are dropped, so the check doesn't depend on the process's line
            // endings.
            Assert.Contains("panel_0/TopWidget(Clone)\n", seen.Replace("\r", ""));
            Assert.DoesNotContain("CoinItem(Clone)", seen);
            Assert.DoesNotContain("GainPointItem(Clone)", seen);
            Assert.DoesNotContain("HPPackage(Clone)", seen);
        }
    }
}
