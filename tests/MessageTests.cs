/*
 * Drives the booted client's battle messages and masks by playing the match server through a Peer,
 * then reads what the scene shows with Player.Dump. Each test logs in, sets a stage with Stage,
 * then sends notifies and waits with Until or ClientFixture.RunUntil until the dumped text holds
 * what is expected. Dispose resets the robot sync, status and stage before logging out, so the
 * next test starts clean. The slot at index 2 of every 22-slot array is the one the tests treat as
 * robot 3. Helpers Text and Count turn a shown string into the dump's text="…" form and count its
 * matches.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// The battle feed, the pops and centre banners, the alarms and event banners and the screen masks,
/// through the booted client: each test logs in as RED3 against a match server the test plays,
/// puts the match in stage 5 and sends what the server would.
/// </summary>
[Collection("Client")]
public class MessageTests : IDisposable
{
    /// <summary>
    /// Scene paths read through Player.Dump and GameObject.Find; Feed holds the battle feed lines,
    /// Middle the centre banners, Pops the pop list and Masks the screen masks under panel_0.
    /// </summary>
    private const string Panel0 = "MainCanvas/BattlePanel/panel_0";
    private const string Feed = Panel0 + "/BattleMessage(Clone)";
    private const string Middle = Panel0 + "/MessageCenter(Clone)/middlePos";
    private const string Pops = Panel0 + "/MessageCenter(Clone)/popGrid";
    private const string Masks = Panel0 + "/MaskManager(Clone)";
    /// <summary>
    /// The death, rebirth, kick-off and warning screens are built under panel_2 instead of panel_0.
    /// </summary>
    private const string Panel2 = "MainCanvas/BattlePanel/panel_2";
    private readonly ClientDataManager m_data = ClientDataManager.Instance;
    private readonly Peer m_peer = new Peer();

    public MessageTests()
    {
        // Logs in through slot 2, which the other helpers treat as robot 3.
        ClientFixture.LogIn(m_peer, 2);
    }

    /// <summary>
    /// Puts robot 3's data and the stage back, logs out, and lets banners, pops and masks run out.
    /// </summary>
    public void Dispose()
    {
        // The resets go first, while the client is still logged in. If one of them throws, the
        // finally block still logs out and releases the peer.
        try
        {
            Send(ProtoDef.ServerBaseSyncAck, new ServerBaseSync());
            Sync(new RobotSyncData());
            Send(ProtoDef.RobotStatusNotifiy, new RobotStatusNotify { robotUserId = 3 });
            Stage(0);
        }
        finally
        {
            // Logout is only asked for when still logged in, but the wait below runs in either
            // case, so a logout already under way also gets to finish.
            if (m_data.LoginStatus == 1)
            {
                UILoginManager.Instance.Logout();
            }
            ClientFixture.RunUntil(() => m_data.LoginStatus == 0 && !m_data.isLogouting);
            m_peer.Dispose();
            // Client-side data for entry 3 is cleared directly, so stale values from this test
            // cannot carry over.
            m_data.robotsData[3].ClearData();
            Player.Wait(6);
        }
    }

    private void Send(int protoid, object proto)
    {
        m_peer.Send(protoid, proto);
    }

    private void Stage(int progress)
    {
        // The stage is cast to a byte. The wait returns once the client's GameProgressStatus
        // equals the stage sent, so callers can assert stage effects at once.
        Send(ProtoDef.CurGameProgressAck, new CurrentProgress { curProgress = (byte)progress });
        ClientFixture.RunUntil(() => m_data.GameProgressStatus == progress);
    }

    /// <summary>Robot 3 connected and joined, alive or in a death state.</summary>
    private void Status(bool alive, int deathSubState = 0)
    {
        Send(ProtoDef.RobotStatusNotifiy, new RobotStatusNotify { robotUserId = 3, connState = true, joinState = true, survivalState = alive, deathSubState = deathSubState });
        // Waits on connState and the alive flag, because these are the fields the following sends
        // depend on.
        ClientFixture.RunUntil(() => m_data.rdata.robotStatus.connState && m_data.rdata.robotStatus.survivalState == alive);
    }

    /// <summary>An infantry with 500 HP, power 80 and heat 100 as limits.</summary>
    private void Infantry()
    {
        RobotBaseDataSync[] robots = new RobotBaseDataSync[22];
        // Only slot 2 gets limits; the other 21 slots stay default.
        robots[2] = new RobotBaseDataSync { type = 1, fixHp = 500, fixPower = 80, fixSmallHeatEnergy = 100 };
        Send(ProtoDef.ServerBaseSyncAck, new ServerBaseSync { robotsBaseSyncData = robots });
        // fixHP reaching 500 marks the base sync as handled.
        ClientFixture.RunUntil(() => m_data.rdata.fixHP == 500);
    }

    private void Sync(RobotSyncData robot3)
    {
        RobotSyncData[] robots = new RobotSyncData[22];
        robots[2] = robot3;
        // Sends without waiting, so callers wait on the effect they expect, such as a mask
        // appearing.
        Send(ProtoDef.ServerSyncAck, new ServerSync { robotsSyncData = robots });
    }

    /// <summary>Alive with HP to spare and its one shooter online, so no mask is due.</summary>
    private static RobotSyncData Healthy()
    {
        // 400 of the 500 HP set by Infantry, and 60 power under the limit of 80.
        return new RobotSyncData { curhp = 400, cachePower = 60, shooterDetectNum = 1, shooterDetect0 = true };
    }

    private void Pass(float seconds)
    {
        ClientFixture.Pass(m_peer, seconds);
    }

    /// <summary>Runs frames in real time until PATH shows what is looked for, the server acking a heartbeat each second.</summary>
    private void Until(string path, string seen, float seconds = 3f)
    {
        // ack starts at 0, so the first poll sends a heartbeat ack at once. After that, one goes
        // out whenever Time.time passes the last ack plus one second.
        float ack = 0;
        ClientFixture.RunUntil(() =>
        {
            if (Time.time >= ack)
            {
                Send(ProtoDef.ClientHeartBeatAck, null);
                ack = Time.time + 1;
            }
            // Contains is a substring test, so SEEN can be a whole "text=… color=…" fragment as
            // the dump prints it.
            return Player.Dump(path).Contains(seen);
        }, seconds);
    }

    private static int Count(string path, string seen)
    {
        // Regex.Escape makes quotes, '#' and brackets match literally. Matches counts
        // non-overlapping hits, so one feed line counts once.
        return Regex.Matches(Player.Dump(path), Regex.Escape(seen)).Count;
    }

    private static string Text(string text)
    {
        return "text=\"" + text + "\"";
    }

    private void Show(string message)
    {
        // type 1 with color 3 puts a line in the feed; the first test expects it in #A8FD2DFF.
        Send(ProtoDef.ShowMessage, new ShowMessage { type = 1, color = 3, msg = Encoding.UTF8.GetBytes(message) });
    }

    [Fact]
    public void TheFeedShowsServerTextAndMatchNotices()
    {
        Stage(5);
        Status(true);
        Show("feed line");
        Until(Feed, Text("feed line") + " color=#A8FD2DFF");
        // type 2 sends the line to the centre instead, and color 1 gives it the red sprite.
        Send(ProtoDef.ShowMessage, new ShowMessage { type = 2, color = 1, msg = Encoding.UTF8.GetBytes("centre line") });
        Until(Middle, Text("centre line"));
        Assert.Contains("MiddleMessage(Clone)  sprite=message_red", Player.Dump(Middle));
        Send(ProtoDef.RobotUpgradeNotify, new RobotUpgradeNotify { robotId = 3, curLevel = 2 });
        Until(Feed, Text(string.Format(LanguageManager.GetString("Message_RobotUpgraded"), 2)));
        // robot 8 with death reason 12 is expected to give the fixed sent-off line shown below.
        Send(ProtoDef.RobotDeathNotify, new RobotDeathNotify { robotid_death = 8, deathReason = 12 });
        Until(Feed, Text("飞镖系统因严重违规被罚下"));
    }

    [Fact]
    public void TheFeedKeepsTheLastFiveLines()
    {
        Stage(5);
        for (int i = 1; i <= 7; i++)
        {
            Show("line " + i);
        }
        Until(Feed, Text("line 7"));
        Assert.Equal(5, Count(Feed, "TemplateTextBattleMessageItem(Clone)"));
        Assert.DoesNotContain(Text("line 2"), Player.Dump(Feed));
        Assert.Contains(Text("line 3"), Player.Dump(Feed));
    }

    [Theory]
    [InlineData(6, true)]
    [InlineData(1, false)]
    public void OnlyTheResultStagesKeepTheFeed(int progress, bool kept)
    {
        Stage(5);
        Show("before the stage");
        Until(Feed, Text("before the stage"));
        Stage(progress);
        // Stage already waits for the stage to change; the extra 0.1 s gives the feed time to
        // clear before the check.
        Player.Wait(0.1f);
        Assert.Equal(kept, Player.Dump(Feed).Contains(Text("before the stage")));
    }

    [Theory]
    [InlineData(0, "Message_GetBllodPack", "A8FD2DFF")]
    [InlineData(1, "Message_EnemyGetBllodPack", "FF4545FF")]
    public void ABloodPackIsOursWhenItsTeamIsOurs(int teamid, string key, string color)
    {
        Stage(5);
        // The client is red robot 3, so team 0 counts as ours (green) and team 1 as the enemy's
        // (red).
        Send(ProtoDef.S2C_中心增益点_Notify_添加血包, new S2C_中心增益点_Notify_添加血包 { teamid = teamid });
        Until(Feed, Text(LanguageManager.GetString(key)) + " color=#" + color);
    }

    [Fact]
    public void AnOverLimitNoticeIsMutedForFiveSeconds()
    {
        Stage(5);
        Status(true);
        string power = Text(LanguageManager.GetString("Message_PowerOverLimit"));
        // Two power notices go in back to back, and only the first shows. The heat notice (type 9)
        // shows anyway, so the mute applies per type.
        Send(ProtoDef.OverLimit, new OverLimitNotify { robotId = 3, type = 6 });
        Send(ProtoDef.OverLimit, new OverLimitNotify { robotId = 3, type = 6 });
        Send(ProtoDef.OverLimit, new OverLimitNotify { robotId = 3, type = 9 });
        Until(Feed, Text(LanguageManager.GetString("Message_HeatOverLimit")));
        Assert.Equal(1, Count(Feed, power));
        // About 4 s after the first power notice, a new one is still muted. At about 5.5 s, after
        // Pass(1.5), it is still one line. The send after that is the one expected to show.
        Pass(4);
        Send(ProtoDef.OverLimit, new OverLimitNotify { robotId = 3, type = 6 });
        Pass(1.5f);
        Assert.Equal(1, Count(Feed, power));
        Send(ProtoDef.OverLimit, new OverLimitNotify { robotId = 3, type = 6 });
        ClientFixture.RunUntil(() => Count(Feed, power) == 2);
    }

    [Fact]
    public void ADeathBecomesAKillBannerAndTheQueueMovesOn()
    {
        Stage(5);
        // robot 103 dying to robot 3 with kill_count 2 is expected to give a double-kill banner:
        // red 3 on the left and, per the asserts, blue 3 dead on the right.
        Send(ProtoDef.RobotDeathNotify, new RobotDeathNotify { robotid_death = 103, robotid_killer = 3, kill_count = 2 });
        string banner = Middle + "/DoubleRobotMessage(Clone)";
        Until(banner, Text(LanguageManager.GetString("Message_DoubleKill")));
        string dump = Player.Dump(banner);
        Assert.Contains("background  sprite=message_red", dump);
        Assert.Contains("left_avatar  sprite=red_message_infantry ", dump);
        Assert.Contains("left_id  sprite=red_message_id_3 ", dump);
        Assert.Contains("right_avatar  sprite=blue_message_infantry_dead ", dump);
        Assert.Contains("right_id  sprite=blue_message_id_3 ", dump);
        // no blue robot is connected, so blue is wiped out: that banner follows once the kill banner is gone
        Assert.DoesNotContain("MiddleMessage(Clone)", Player.Dump(Middle));
        Until(Middle, Text(LanguageManager.GetString("Message_WipedOut")), 5f);
        Assert.DoesNotContain("DoubleRobotMessage(Clone)", Player.Dump(Middle));
    }

    [Theory]
    [InlineData(3, true, 2, 0, "DoubleRobotMessage", "Message_FirstBlood")]
    [InlineData(3, false, 3, 0, "DoubleRobotMessage", "Message_TripleKill")]
    [InlineData(3, false, 4, 0, "DoubleRobotMessage", "Message_QuadraKill")]
    [InlineData(3, false, 5, 0, "DoubleRobotMessage", "Message_PentaKill")]
    [InlineData(3, false, 1, 0, "DoubleRobotMessage", "Message_Destroy")]
    [InlineData(0, true, 0, 0, "SingleRobotMessage", "Death_FirstBlood")]
    [InlineData(0, false, 0, 9, "SingleRobotMessage", "Death_OVER_HEAT")]
    [InlineData(3, false, 2, 12, "SingleRobotMessage", "Message_SentOff")]
    public void AKillBannerNamesTheKill(int killer, bool firstBlood, int killCount, int reason, string banner, string key)
    {
        Stage(5);
        // The killer id and first-blood flag choose between the two-robot and one-robot banner;
        // kill_count and deathReason choose the key. Killer 0, or reason 12 even with a killer,
        // gives the one-robot banner.
        Send(ProtoDef.RobotDeathNotify, new RobotDeathNotify { robotid_death = 104, robotid_killer = (byte)killer, bFirstBlood = firstBlood, kill_count = killCount, deathReason = (byte)reason });
        Until(Middle + "/" + banner + "(Clone)", "message  " + Text(LanguageManager.GetString(key)));
        if (banner == "SingleRobotMessage")
        {
            string dump = Player.Dump(Middle);
            Assert.Contains("left_avatar  sprite=blue_message_infantry_dead ", dump);
            Assert.DoesNotContain("right_avatar", dump);
        }
    }

    [Fact]
    public void HitsRunesAndTheElevatorShowTheirBannersAndPops()
    {
        Stage(5);
        // robot 11 with hit type 4 is expected to give the blue dart hitting the red outpost: a
        // centre banner plus a tip item with team and text.
        Send(ProtoDef.HitNotify, new HitNotify { robotId = 11, onHitType = 4 });
        Until(Middle, Text(LanguageManager.GetString("MessageCenter_BlueMissileHitRedOutpost")));
        string tip = Panel0 + "/MissleTipItem(Clone)";
        Assert.Contains("team  " + Text("蓝方"), Player.Dump(tip));
        Assert.Contains("tip  " + Text("飞镖击中前哨站"), Player.Dump(tip));
        // Rune 22 in state 3 is expected to show the red team on the big rune item and an
        // advanced-rune pop.
        Send(ProtoDef.RuneNotify, new RuneNotify { runeId = 22, state = 3 });
        Until(Panel0 + "/BigRuneItem(Clone)", "team  " + Text("红方"));
        Assert.Contains(Text(LanguageManager.GetString("Rune_AdvancedRuneActivated")), Player.Dump(Pops));
        Send(ProtoDef.ElevatorNotify, new ElevatorNotify { state = 186 });
        Until(Pops, Text(LanguageManager.GetString("Message_FirstWaveUp")) + " color=#FFFFFFFF");
        // pops go after 4 s, the tips after theirs
        Pass(4.5f);
        // Dump of a path with no children is just the path and a newline, so equality means every
        // pop is gone.
        Assert.Equal(Pops + "\n", Player.Dump(Pops));
        // Dump answers "no object PATH" once the object is destroyed.
        Assert.Equal("no object " + tip, Player.Dump(tip));
    }

    [Fact]
    public void TheEnemyRuneShowsTheEnemyTeam()
    {
        Stage(5);
        Send(ProtoDef.RuneNotify, new RuneNotify { runeId = 23, state = 6 });
        Until(Panel0 + "/BigRuneItem(Clone)", "team  " + Text("蓝方"));
        Assert.Contains(Text(LanguageManager.GetString("Rune_EnemySmallRuneActivated")), Player.Dump(Pops));
    }

    [Fact]
    public void TheBaseAlarmSoundsOncePerThirtySeconds()
    {
        Stage(5);
        // a cooldown another test started runs out first
        Pass(31);
        string alarm = Text(LanguageManager.GetString("Message_BaseBeAttack"));
        UIBaseBeHitEvent hit = null;
        // A handler on main-loop event 505 captures the base-hit event the client raises. It is
        // removed straight after, so it does not outlive the test.
        Action<UIBaseBeHitEvent> onHit = ev => hit = ev;
        ThreadPool.MainLoop.AddEvent(505, onHit);
        Send(ProtoDef.HitNotify, new HitNotify { robotId = 10, onHitType = 1 });
        Until(Middle, alarm);
        ThreadPool.MainLoop.RemoveEvent(505, onHit);
        // robotId 10 hit is expected to raise the event for team 1.
        Assert.Equal(1, hit.teamid);
        // A second hit inside the 30 s cooldown; after 4 s there is no centre banner, so it raised
        // no alarm and the first banner has also run out.
        Send(ProtoDef.HitNotify, new HitNotify { robotId = 10, onHitType = 1 });
        Pass(4);
        Assert.DoesNotContain("MiddleMessage(Clone)", Player.Dump(Middle));
        // 26.5 s more puts the next hit past 30 s after the first alarm. Hit type 2 also sounds
        // it.
        Pass(26.5f);
        Send(ProtoDef.HitNotify, new HitNotify { robotId = 10, onHitType = 2 });
        Until(Middle, alarm);
        // let the next cooldown run out, as the client was found
        Pass(31);
    }

    [Fact]
    public void AServerKickOffNoticeStaysItsMinimumTime()
    {
        Stage(5);
        Status(true);
        // reason 1 is expected to give the server kick-off notice on panel_0.
        Send(ProtoDef.KickOffRobotNotify, new KickOffRobotNotify { robotID = 3, reason = 1 });
        ClientFixture.RunUntil(() => GameObject.Find(Panel0 + "/KickOffByServer(Clone)") != null);
        // Still up at 4.5 s and gone by 5.5 s, so its minimum time lies between the two.
        Pass(4.5f);
        Assert.NotNull(GameObject.Find(Panel0 + "/KickOffByServer(Clone)"));
        Pass(1);
        Assert.Null(GameObject.Find(Panel0 + "/KickOffByServer(Clone)"));
    }

    [Fact]
    public void ARefereeKickOffMasksTheScreenOnlyInTheSelfCheck()
    {
        // In stage 3, a reason-2 kick-off shows both the panel_2 screen mask and the judge notice
        // on panel_0.
        Stage(3);
        Send(ProtoDef.KickOffRobotNotify, new KickOffRobotNotify { robotID = 3, reason = 2 });
        ClientFixture.RunUntil(() => GameObject.Find(Panel2 + "/KickOff(Clone)") != null);
        Assert.NotNull(GameObject.Find(Panel0 + "/KickOffByJudge(Clone)"));
        // Moving to stage 5 removes the mask within 0.2 s. The judge notice stays until the robot
        // is alive and its time has passed.
        Stage(5);
        Player.Wait(0.2f);
        Assert.Null(GameObject.Find(Panel2 + "/KickOff(Clone)"));
        Status(true);
        Pass(5);
        Assert.Null(GameObject.Find(Panel0 + "/KickOffByJudge(Clone)"));
    }

    [Fact]
    public void TheMasksFollowTheOwnRobot()
    {
        Stage(5);
        Status(true);
        Infantry();
        // 50 of 500 HP brings the low-health mask.
        Sync(new RobotSyncData { curhp = 50, shooterDetectNum = 1, shooterDetect0 = true });
        Until(Masks, "LowBloodMask(Clone)");
        // With death sub-state 200 and remaindReviveTime 0.25, the rebirth screen's bar is
        // expected at a 0.75 scale, checked to three decimal places.
        Sync(new RobotSyncData { remaindReviveTime = 0.25f });
        Status(false, 200);
        Until(Panel2, "Reborn(Clone)");
        Assert.Equal(0.75f, GameObject.Find(Panel2 + "/Reborn(Clone)/forehpbar").transform.localScale.x, 3);
        // While dead, a grey shader replaces the low-health mask.
        Assert.Contains("grayShader", Player.Dump(Masks));
        Assert.DoesNotContain("LowBloodMask", Player.Dump(Masks));
        Sync(Healthy());
        Status(true);
        // Healthy and alive again: both the masks and panel_2 must end up with no children.
        ClientFixture.RunUntil(() => Player.Dump(Masks) == Masks + "\n" && Player.Dump(Panel2) == Panel2 + "\n");
        // A hit on the own robot flashes a hit mask that removes itself; the wait below needs no
        // time limit of its own.
        Send(ProtoDef.HitNotify, new HitNotify { robotId = 3, onHitType = 1 });
        Until(Masks, "HitEffectMask(Clone)");
        ClientFixture.RunUntil(() => !Player.Dump(Masks).Contains("HitEffectMask"));
        // An over-limit of type 8 is expected to bring the over-speed mask.
        Send(ProtoDef.OverLimit, new OverLimitNotify { robotId = 3, type = 8 });
        Until(Masks, "OverSpeedMask(Clone)");
        RobotSyncData powerOff = Healthy();
        // buffArray is set before its first entry is written, because Healthy leaves it unset.
        // Buff 31 shows the launcher power-off tip.
        powerOff.buffSlot.buffArray = new BuffItem[8];
        powerOff.buffSlot.buffArray[0].buffId = 31;
        Sync(powerOff);
        Until(Panel2, "ShooterPowerOffTip(Clone)");
        // power over the limit with the buffer used up; the match's end clears it
        Sync(new RobotSyncData { curhp = 400, curPower = 90, shooterDetectNum = 1, shooterDetect0 = true });
        Until(Masks, "OverPowerMask(Clone)");
        Stage(6);
        ClientFixture.RunUntil(() => Player.Dump(Masks) == Masks + "\n");
    }

    [Theory]
    [InlineData(400, "ServerKill(Clone)")]
    [InlineData(100, "Death(Clone)")]
    public void ADeadRobotShowsItsDeathScreen(int deathSubState, string screen)
    {
        Stage(5);
        Infantry();
        Status(false, deathSubState);
        Until(Panel2, screen);
        Assert.DoesNotContain("Reborn", Player.Dump(Panel2));
    }

    [Fact]
    public void LowHealthHidesTheLesserMasks()
    {
        Stage(5);
        Status(true);
        Infantry();
        // HP 50, heat 150 against 100 and power 90 against 80 are all over or under their limits
        // at once. Only the low-health mask shows.
        Sync(new RobotSyncData { curhp = 50, curSmallHeatEnergy1 = 150, curPower = 90, shooterDetectNum = 1, shooterDetect0 = true });
        Until(Masks, "LowBloodMask(Clone)");
        Send(ProtoDef.HitNotify, new HitNotify { robotId = 3, onHitType = 1 });
        Pass(0.5f);
        // The dump's lines are the path plus one per mask, so 2 means the hit mask was also held
        // back by low health.
        Assert.Equal(2, Player.Dump(Masks).Split('\n', StringSplitOptions.RemoveEmptyEntries).Length);
        Sync(new RobotSyncData { curhp = 400, curSmallHeatEnergy1 = 150, curPower = 90, shooterDetectNum = 1, shooterDetect0 = true });
        // At full health, heat then outranks power: the over-heat mask shows and the over-power
        // mask does not.
        Until(Masks, "OverHeatMask(Clone)");
        Assert.DoesNotContain("LowBloodMask", Player.Dump(Masks));
        Assert.DoesNotContain("OverPowerMask", Player.Dump(Masks));
    }

    [Theory]
    [InlineData(3, "WarningMask3(Clone)/messageTime  text=\"红方3号 2级黄牌：扣除50%血量，剩余2秒\"")]
    [InlineData(1, "WarningMask1(Clone)/messageTime  text=\"双方黄牌：扣除50%血量，剩余2秒\"")]
    public void AWarningMaskCountsDownAndHoldsOffTheOthers(int level, string shown)
    {
        Stage(5);
        Status(true);
        Infantry();
        Sync(new RobotSyncData { curhp = 400, warningCredit = 4, shooterDetectNum = 1, shooterDetect0 = true });
        // Level 3 names the robot and level 1 names both sides. The text is expected to count down
        // from maskTimeSelf (2 s) and show the 50% HP cut.
        Send(ProtoDef.WarningAck, new WarningNotify { robotID = 3, team = 1, type = (byte)level, leftcredit = 3, hpChangePercent = 50, maskTimeSelf = 2, maskTimeOthers = 1 });
        Until(Panel2, shown);
        Assert.Contains(Text(LanguageManager.GetString("Message_YellowCard")), Player.Dump(Pops));
        // Heat goes over its limit and a hit comes in, yet one second in no mask shows, because
        // the warning holds them off.
        Sync(new RobotSyncData { curhp = 400, curSmallHeatEnergy1 = 150, shooterDetectNum = 1, shooterDetect0 = true });
        Send(ProtoDef.HitNotify, new HitNotify { robotId = 3, onHitType = 1 });
        Pass(1);
        Assert.Equal(Masks + "\n", Player.Dump(Masks));
        // Within 2 more seconds the warning ends and the held-back over-heat mask appears.
        Until(Masks, "OverHeatMask(Clone)", 2f);
        Assert.DoesNotContain("WarningMask", Player.Dump(Panel2));
    }
}
