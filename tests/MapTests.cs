/*
 * Checks the minimap, the enemy radar icons and the aerial robot's map panel by playing the match
 * server over a Peer connection and then reading the client's scene. The test sends status,
 * position, rune, RFID, hit and mark messages, and reads the scene through Player dumps and
 * position listings. Each test logs in, may open the panel through OpenMap, and waits with Shows
 * or Sits. Those two poll frames until every expected dump line appears, so asserts don't race the
 * client's frame loop. Marks the client sends are read back from the peer and decoded by Mark.
 * Dispose closes the panel, logs out and resets the shared ClientDataManager data, so the next
 * test in the Client collection starts from a blank match.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The minimap (MapItem, MapTeamItem, MapRobot), the enemy radar icons (MapEnemyRobot) and the
/// map panel of the aerial robot (MapPanelItem, its MouseMoveMap area and MouseMove robot tiles):
/// fed by a match server the test plays, driven by keys and pointer commands.
/// </summary>
[Collection("Client")]
public class MapTests : IDisposable
{
    /// <summary>
    /// Scene paths the dumps are taken from: Panel is the map panel clone, which is present only
    /// while the panel is open, and Banner is the middle message that reports a sent mark.
    /// </summary>
    private const string Map = "MainCanvas/MapItem";
    private const string Panel = "MainCanvas/BattlePanel/panel_1/MapPanel(Clone)";
    private const string Banner = "MainCanvas/BattlePanel/panel_0/MessageCenter(Clone)/middlePos/MiddleMessage(Clone)";
    private readonly ClientDataManager m_data = ClientDataManager.Instance;

    /// <summary>
    /// Undoes a test's state: Escape closes a map panel left open, and logout is awaited until it
    /// has fully finished. The robot, rune and RFID fields the messages filled are reset by hand,
    /// so values sent in one test can't show in the next.
    /// </summary>
    public void Dispose()
    {
        if (GameObject.Find(Panel) != null)
        {
            Player.Execute("key Escape");
        }
        if (m_data.LoginStatus == 1)
        {
            UILoginManager.Instance.Logout();
            // Waiting for both the status and the isLogouting flag keeps the next test's login
            // from starting while logout is still running.
            ClientFixture.RunUntil(() => m_data.LoginStatus == 0 && !m_data.isLogouting);
        }
        foreach (RobotUIData robot in m_data.GetRobotDataIterator())
        {
            robot.robotStatus = new RobotStatus();
            robot.position = new Vector4();
            robot.robotType = 0;
            robot.performance = default(S2C_性能体系_Notify_数据);
        }
        m_data.redRune = new RuneSync();
        m_data.blueRune = new RuneSync();
        m_data.rfidSync = default(RFIDSync);
    }

    /// <summary>The aerial robot with the auto chassis may open the map panel: M opens it.</summary>
    private void OpenMap(Peer peer)
    {
        // The base sync has one slot per robot index (22 in all). Only this client's slot gets
        // type 5; the slot is found by turning the client id into a robot id and that robot id
        // into an index.
        ServerBaseSync bases = new ServerBaseSync { robotsBaseSyncData = new RobotBaseDataSync[22] };
        bases.robotsBaseSyncData[UserIDConvertor.GetRobotIndexByID(UserIDConvertor.GetRobotIDbyClientID(m_data.ClientUserID))].type = 5;
        // The performance type is the localized string in base64, the form the client decodes;
        // three identical entries fill the data array.
        性能体系_数据 auto = new 性能体系_数据 { 性能类型 = UserIDConvertor.GetBase64FromStr(LanguageManager.GetString("Message_performance_5")) };
        peer.Send(ProtoDef.ServerBaseSyncAck, bases);
        peer.Send(ProtoDef.S2C_性能体系_Notify_数据, new S2C_性能体系_Notify_数据 { clientid = m_data.ClientUserID, data = new[] { auto, auto, auto } });
        // Waiting until rdata holds the performance data makes sure both messages reached the
        // client before M is pressed.
        ClientFixture.RunUntil(() => m_data.rdata.performance.data != null);
        Player.Execute("key M");
        Assert.NotNull(GameObject.Find(Panel));
    }

    /// <summary>
    /// Sends one robot's connection and survival state. The minimap fades a connected but dead
    /// robot to alpha 0.3; in the first test the outpost, which gets no status at all, stays at
    /// alpha 0.
    /// </summary>
    private static void Status(Peer peer, int id, bool online, bool alive)
    {
        peer.Send(ProtoDef.RobotStatusNotifiy, new RobotStatusNotify { robotUserId = id, connState = online, survivalState = alive });
    }

    /// <summary>Positions (x, y, heading) of robots by id; the others stay at 0.</summary>
    private static void Positions(Peer peer, params float[][] robots)
    {
        // Each row is id, x, y and heading, in metres and degrees; for example, {1, 7, 3.75f, 90}
        // puts robot 1 at 7 m by 3.75 m facing 90 degrees. Both team slots stay default, and slots
        // of robots not named stay zero.
        ServerSync sync = new ServerSync { teaminfo = new TeamInfo[2], robotsSyncData = new RobotSyncData[22] };
        foreach (float[] r in robots)
        {
            int index = UserIDConvertor.GetRobotIndexByID((int)r[0]);
            sync.robotsSyncData[index].x = r[1];
            sync.robotsSyncData[index].y = r[2];
            sync.robotsSyncData[index].compass = r[3];
        }
        peer.Send(ProtoDef.ServerSyncAck, sync);
    }

    private static MapClickInfoNotify Mark(Peer peer)
    {
        // Takes the next MapClickInfo the client sent and reads its bytes from offset 0 into the
        // struct, so tests can check each field of a mark.
        return (MapClickInfoNotify)ProtoManager.BytesToStruct(peer.Read(ProtoDef.MapClickInfo), 0, typeof(MapClickInfoNotify));
    }

    private static string Line(string path, string seen)
    {
        // Builds one line the way Player.Dump prints it. The trailing newline stops an expected
        // alpha=0 from matching alpha=0.3.
        return path + "  " + seen + "\n";
    }

    /// <summary>Runs frames until the dump of PATH shows each of these.</summary>
    private static void Shows(string path, params string[] seen)
    {
        Until(() => Player.Dump(path), seen);
    }

    /// <summary>Runs frames until the objects under PATH sit where these say.</summary>
    private static void Sits(string path, params string[] seen)
    {
        Until(() => Player.Where(path), seen);
    }

    /// <summary>
    /// Checks each expected text in turn against a fresh view on every frame. When RunUntil gives
    /// up with a TrueException, Assert.Contains runs on the last view, so the failure shows the
    /// whole dump instead of a bare false.
    /// </summary>
    private static void Until(Func<string> view, string[] seen)
    {
        foreach (string s in seen)
        {
            try
            {
                ClientFixture.RunUntil(() => view().Contains(s));
            }
            catch (Xunit.Sdk.TrueException)
            {
                Assert.Contains(s, view());
            }
        }
    }

    [Fact]
    public void TheMinimapShowsTheRuneTheAreasAndOwnRobotsAndClearsOnLogout()
    {
        using (Peer peer = new Peer())
        {
            // Client 4 logs in; the robots below are its own team: 1 and 2 on the ground, 6 the
            // aerial robot and 7 the sentry.
            ClientFixture.LogIn(peer, 4);
            Status(peer, 1, true, true);
            Status(peer, 2, true, false);
            Status(peer, 6, true, true);
            Status(peer, 7, true, false);
            // Minimap trace for robot 1 at (7, 3.75): x is 7/28*424 - 212 = -106, y is 3.75/15*240
            // - 120 = -60, and it faces 90 + 180 = 270. Robots 6 and 2, both at x 21, give 318 -
            // 212 = 106, with y -60 and 60.
            Positions(peer, new float[] { 1, 7, 3.75f, 90 }, new float[] { 2, 21, 11.25f, 0 }, new float[] { 6, 21, 3.75f, 0 });
            // Rune 22 shows on the red rune sprite with its 42-second count;
            // SyncMessagesLandInTheClientData pairs rune 23 with blueRune.
            peer.Send(ProtoDef.RuneSync, new RuneSync { runeId = 22, state = 3, time = 42 });
            // Only one base area is sent, and it is enabled, so the red base area shows. The blue
            // base area and the two outpost areas, left default, stay hidden.
            peer.Send(ProtoDef.RFIDSync, new RFIDSync { baseArea = new RFIDInvalidInfo[] { new RFIDInvalidInfo { enable = true } }, outpostArea = new RFIDInvalidInfo[2] });
            string robot = Map + "/robotArea/MapRobot(Clone)";
            // Lines joined into one string must appear next to each other in the dump. This pins
            // the count under the rune and each id sprite under its own MapRobot clone.
            Shows(Map,
                Line(Map + "/rune", "sprite=map_island_red fill=1 alpha=1") + Line(Map + "/runeCountTime", "text=\"42\" color=#FFFFFFFF"),
                Line(Map + "/redBaseArea", "sprite=none fill=1 alpha=1"),
                Line(Map + "/blueBaseArea", "sprite=none fill=1 alpha=0"),
                Line(Map + "/blueOutpostArea", "sprite=none fill=1 alpha=0"),
                // the aerial robot; the sentry dead, the outpost offline
                Line(Map + "/redAirplane", "sprite=none fill=1 alpha=1"),
                Line(Map + "/redGuard", "sprite=none fill=1 alpha=0.3"),
                Line(Map + "/redOutpost", "sprite=none fill=1 alpha=0"),
                Line(Map + "/MapTeamItem/airplane", "sprite=none fill=1 alpha=1") + Line(Map + "/MapTeamItem/guard", "sprite=none fill=1 alpha=0.3"),
                // own ground robots, faded when dead
                robot + "\n" + Line(robot + "/id", "sprite=map_robot_id_1 fill=1 alpha=1"),
                robot + "\n" + Line(robot + "/id", "sprite=map_robot_id_2 fill=1 alpha=0.3"));
            // 28 x 15 m onto 424 x 240 around the centre, heading + 180, in the order of the ids
            Sits(Map, Line(Map + "/redAirplane", "pos=(106,-60)"), Line(Map + "/MapTeamItem", "pos=(106,-60)"),
                Line(robot, "pos=(-106,-60)") + Line(robot + "/arrow", "pos=(0,0)  angle=270") + Line(robot, "pos=(106,60)"));

            // the base under attack pulses, in the match once the alarm's 30 s cooldown has run out
            peer.Send(ProtoDef.CurGameProgressAck, new CurrentProgress { curProgress = 5 });
            ClientFixture.Pass(peer, 31);
            // Robot 10 is the red base, and only its pulse may start: the blue pulse must stay at
            // alpha 0.
            peer.Send(ProtoDef.HitNotify, new HitNotify { robotId = 10, onHitType = 1 });
            ClientFixture.RunUntil(() => !Player.Dump(Map + "/redbaseAnimation").EndsWith("alpha=0\n"));
            Assert.EndsWith("alpha=0\n", Player.Dump(Map + "/bluebaseAnimation"));
            // A default progress puts the stage back, so a later test doesn't start in the match.
            peer.Send(ProtoDef.CurGameProgressAck, new CurrentProgress());

            // Logging out inside the test, not only in Dispose, lets it check what the minimap
            // clears: the rune with an empty count, the areas and icons at alpha 0, and every
            // MapRobot clone.
            UILoginManager.Instance.Logout();
            Shows(Map, Line(Map + "/rune", "sprite=map_island_red fill=1 alpha=0") + Line(Map + "/runeCountTime", "text=\"\" color=#FFFFFFFF"),
                Line(Map + "/redBaseArea", "sprite=none fill=1 alpha=0"),
                Line(Map + "/redAirplane", "sprite=none fill=1 alpha=0"),
                Line(Map + "/redGuard", "sprite=none fill=1 alpha=0"),
                Line(Map + "/redbaseAnimation", "sprite=none fill=1 alpha=0"),
                Line(Map + "/MapTeamItem/airplane", "sprite=none fill=1 alpha=0"));
            Assert.DoesNotContain("MapRobot(Clone)", Player.Dump(Map));
        }
    }

    [Fact]
    public void AnEnemyOnTheRadarShowsAtItsPlaceAndHidesTwoSecondsAfterTheLastReport()
    {
        using (Peer peer = new Peer())
        {
            ClientFixture.LogIn(peer, 4);
            // Robot 103 is reported connected but dead, so its radar icon fades to 0.3.
            Status(peer, 103, true, false);
            // Trace on a 5 x 5 m field over 560 x 560: 1.25/5*560 - 280 = -140 and 2.5/5*560 - 280
            // = 0, and the heading 45 + 180 = 225.
            peer.Send(ProtoDef.RaderInfoToClient, new RaderInfoToClient { targetRobotID = 103, targetPosX = 1.25f, targetPosY = 2.5f, torwardAngle = 45 });
            // a report of an own robot is not an enemy
            peer.Send(ProtoDef.RaderInfoToClient, new RaderInfoToClient { targetRobotID = 3, targetPosX = 4, targetPosY = 4 });
            string enemy = Map + "/robotArea/MapEnemyRobot(Clone)";
            // faded when dead; 5 x 5 m onto 560 x 560 around the centre, heading + 180
            Shows(Map, enemy + "/mapitem\n" + Line(enemy + "/mapitem/id", "sprite=map_robot_id_3 fill=1 alpha=0.3"));
            Sits(Map, Line(enemy, "pos=(-140,0)") + Line(enemy + "/mapitem/arrow", "pos=(0,0)  angle=225"));
            // Two parts after splitting on the mapitem line means exactly one enemy icon exists,
            // so the report for own robot 3 made none.
            Assert.Equal(2, Player.Dump(Map).Split(new[] { "/mapitem\n" }, StringSplitOptions.None).Length);

            // At 1.5 s after the report the icon is still shown; 0.6 s more makes 2.1 s, which is
            // past the two-second limit, so the icon is gone.
            ClientFixture.Pass(peer, 1.5f);
            Assert.Contains(enemy + "/mapitem\n", Player.Dump(Map));
            ClientFixture.Pass(peer, 0.6f);
            Assert.DoesNotContain(enemy + "/mapitem\n", Player.Dump(Map));
        }
    }

    [Fact]
    public void AMapMarkGoesToTheSelectedTeammatesWithItsLetterAndPlace()
    {
        using (Peer peer = new Peer())
        {
            ClientFixture.LogIn(peer, 4);
            ClientFixture.Pass(peer, 5);
            OpenMap(peer);
            // Left clicks on own tiles select teammates 1 and 3, and a selected tile shows the
            // RedOwn background.
            Player.Execute("pointer " + Panel + "/RobotTiles/Robot1 left");
            Player.Execute("pointer " + Panel + "/RobotTiles/Robot3 left");
            Assert.Contains(Line(Panel + "/RobotTiles/Robot3/mapSecletBG", "sprite=RedOwn fill=1 alpha=1"), Player.Dump(Panel + "/RobotTiles"));
            // The pointer is placed before it enters the map area; the panel's GUI label then
            // reads the map coordinates (3.41, 1.59) under it.
            Player.Execute("mouse 1060 440");
            Player.Execute("pointer " + Panel + "/MapArea enter");
            // The held letter key picks the mark's letter, and the cursor image follows it while
            // the key is down.
            Player.Execute("down C");
            Assert.EndsWith("\nCursor None visible=True image=Cursor_C\n", Player.Dump(null));
            Assert.Contains("MapArea  gui=\"(3.41,1.59)\"", Player.Dump(Panel));
            // The right click sends the mark while the key is still down; the key is released only
            // afterwards.
            Player.Execute("pointer " + Panel + "/MapArea right");
            Player.Execute("up C");

            MapClickInfoNotify mark = Mark(peer);
            // With a selection on team 1, isSendAll is 0 and robotid lists the chosen ids in click
            // order, padded with zeros to six bytes. Type 1 is a map point, against type 2 for the
            // robot mark in the team-two test.
            Assert.Equal(1, mark.teamid);
            Assert.Equal(0, mark.isSendAll);
            Assert.Equal(new byte[] { 1, 3, 0, 0, 0, 0 }, mark.robotid);
            Assert.Equal((byte)MarkMapMode.Other, mark.mode);
            Assert.Equal((byte)'C', mark.ascii);
            Assert.Equal(1, mark.type);
            // screen_x keeps the pointer's 1060, while the 440 given to the mouse command arrives
            // as 640.
            Assert.Equal(1060, mark.screen_x);
            Assert.Equal(640, mark.screen_y);
            Assert.Equal(3.41f, mark.map_x, 3);
            Assert.Equal(1.59f, mark.map_y, 3);

            // The red banner reports the send and names R1 and R3.
            Shows(Banner, Line(Banner, "sprite=message_red fill=1 alpha=1") + Line(Banner + "/Text", "text=\"成功向R1 R3 发送地图标记点\" color=#FFFFFFFF"));
            string item = Panel + "/MapArea/markitem/MapMarkItem(Clone)";
            string panel = Player.Dump(Panel);
            // The mark item sits at the pointer's screen position, labelled with its letter and
            // its map coordinates.
            Assert.Contains(Line(item, "pos=(1060,440)"), Player.Where(Panel));
            Assert.Contains(Line(item + "/iconText", "text=\"C\" color=#FFFFFFFF"), panel);
            Assert.Contains(Line(item + "/positionText", "text=\"(3.41,1.59)\" color=#FFFFFFFF"), panel);
            // the selection is spent
            Assert.Equal(0, MapMarkData.Instance.GetOwnSideCount());
            Assert.Contains(Line(Panel + "/RobotTiles/Robot3/mapSecletBG", "sprite=Transparent fill=1 alpha=1"), panel);
        }
    }

    [Fact]
    public void AMarkFromATeammateShowsOnTheMapsAndTheEnemyTileForTenSeconds()
    {
        using (Peer peer = new Peer())
        {
            ClientFixture.LogIn(peer, 4);
            OpenMap(peer);
            // no mark until one arrives
            Assert.Null(GameObject.Find(Map + "/PrefabMapMarkItem"));
            Assert.Null(GameObject.Find(Panel + "/PrefabMapMarkItem"));
            // The first message is a B mark for robots 3 and 5 at (2.5, 2.5) m, which goes on the
            // maps. The second is a team-wide Q robot mark, type 2, on enemy 104, which goes on
            // that enemy's tile instead.
            peer.Send(ProtoDef.MapClickInfo, new MapClickInfoNotify { teamid = 1, robotid = new byte[] { 3, 5 }, mode = (byte)MarkMapMode.B, ascii = (byte)'B', type = 1, map_x = 2.5f, map_y = 2.5f });
            peer.Send(ProtoDef.MapClickInfo, new MapClickInfoNotify { teamid = 1, isSendAll = 1, mode = (byte)MarkMapMode.Other, enemy_id = 104, ascii = (byte)'Q', type = 2 });
            string tile = Panel + "/RobotTiles/Robot104";
            Shows(tile, Line(tile + "/markerItemBG", "sprite=ic_fpv_map_cursor_custom fill=1 alpha=1"), Line(tile + "/CustomText", "text=\"Q\" color=#FFFFFFFF"));
            // minimap: 28 x 15 m onto 424 x 240; map panel: 5 x 5 m onto 350 x 350 from its corner
            Shows(Map, Line(Map + "/PrefabMapMarkItem/icon", "sprite=MapMark_B fill=1 alpha=1"),
                Line(Map + "/PrefabMapMarkItem/positionText", "text=\"(2.50,2.50)\" color=#FFFFFFFF"));
            Shows(Panel, Line(Panel + "/PrefabMapMarkItem/icon", "sprite=MapMark_B fill=1 alpha=1"));
            // Minimap trace: 2.5/28*424 - 212 = -174.14 and 2.5/15*240 - 120 = -80.
            Assert.Contains(Line(Map + "/PrefabMapMarkItem", "pos=(-174.14,-80)"), Player.Where(Map));
            Assert.Contains(Line(Panel + "/PrefabMapMarkItem", "pos=(-37,55)"), Player.Where(Panel));

            // At 9.5 s the mark is still there. The next 0.6 s passes ten seconds: the mark leaves
            // both maps, and the enemy tile's backgrounds and text go back to blank.
            ClientFixture.Pass(peer, 9.5f);
            Assert.NotNull(GameObject.Find(Map + "/PrefabMapMarkItem"));
            ClientFixture.Pass(peer, 0.6f);
            Assert.Null(GameObject.Find(Map + "/PrefabMapMarkItem"));
            Assert.Null(GameObject.Find(Panel + "/PrefabMapMarkItem"));
            Assert.Contains(Line(tile + "/markerItemBG", "sprite=Transparent fill=1 alpha=1") + Line(tile + "/mapSecletBG", "sprite=Transparent fill=1 alpha=1") + Line(tile + "/CustomText", "text=\"\" color=#FFFFFFFF"), Player.Dump(tile));
        }
    }

    [Fact]
    public void TheMapPanelShowsOwnRobotsAndPulsesTheBaseWhenItLosesHp()
    {
        using (Peer peer = new Peer())
        {
            ClientFixture.LogIn(peer, 4);
            OpenMap(peer);
            Status(peer, 1, true, true);
            // Robot 1, connected and alive, gives one MapRobot clone on the panel.
            Shows(Panel, Panel + "/robotArea/MapRobot(Clone)\n");
            // with the outpost down, the base losing HP in the match pulses
            Status(peer, 11, true, false);
            peer.Send(ProtoDef.CurGameProgressAck, new CurrentProgress { curProgress = 5 });
            ServerSync sync = new ServerSync { teaminfo = new TeamInfo[2], robotsSyncData = new RobotSyncData[22] };
            // Two syncs lower base 10 from 5000 to 4000. Each is waited into robotsData and then
            // given 0.2 s, so the drop arrives as a change between separate syncs.
            foreach (ushort hp in new ushort[] { 5000, 4000 })
            {
                // The same sync object is reused; only the base's curhp changes between sends.
                sync.robotsSyncData[UserIDConvertor.GetRobotIndexByID(10)].curhp = hp;
                peer.Send(ProtoDef.ServerSyncAck, sync);
                ClientFixture.RunUntil(() => m_data.robotsData[10].curHP == hp);
                ClientFixture.Run(0.2f);
            }
            ClientFixture.RunUntil(() => !Player.Dump(Panel + "/redbaseAnimation").EndsWith("alpha=0\n"));
            peer.Send(ProtoDef.CurGameProgressAck, new CurrentProgress());
        }
    }

    [Fact]
    public void OnlyMarksOfOwnTeammatesForThisRobotOnEnemyTilesAreShown()
    {
        using (Peer peer = new Peer())
        {
            ClientFixture.LogIn(peer, 4);
            OpenMap(peer);
            // the other team's point mark; a point mark for robot 3 only
            peer.Send(ProtoDef.MapClickInfo, new MapClickInfoNotify { teamid = 2, isSendAll = 1, mode = 1, type = 1, map_x = 1 });
            peer.Send(ProtoDef.MapClickInfo, new MapClickInfoNotify { teamid = 1, robotid = new byte[] { 3 }, mode = 1, type = 1, map_x = 1 });
            // robot marks on an own robot and on the enemy aerial robot
            peer.Send(ProtoDef.MapClickInfo, new MapClickInfoNotify { teamid = 1, isSendAll = 1, mode = 2, enemy_id = 3, type = 2 });
            peer.Send(ProtoDef.MapClickInfo, new MapClickInfoNotify { teamid = 1, isSendAll = 1, mode = 2, enemy_id = 106, type = 2 });
            // a robot mark for robots 1 and 5 shows on its tile, not on the maps
            peer.Send(ProtoDef.MapClickInfo, new MapClickInfoNotify { teamid = 1, robotid = new byte[] { 1, 5 }, mode = 4, enemy_id = 103, type = 2 });
            // The checks below run only after this wait for the effect of the last message sent.
            Shows(Panel + "/RobotTiles/Robot103", "markerItemBG  sprite=ic_fpv_signal_warning");

            // None of the other four marks show: the team-2 mark, the point mark for robot 3
            // alone, and the mode 2 robot marks on own robot 3 and on enemy aerial robot 106.
            Assert.Null(GameObject.Find(Map + "/PrefabMapMarkItem"));
            Assert.Null(GameObject.Find(Panel + "/PrefabMapMarkItem"));
            Assert.DoesNotContain("ic_fpv", Player.Dump(Panel + "/RobotTiles/Robot3"));
            Assert.DoesNotContain("ic_fpv", Player.Dump(Panel + "/RobotTiles/Robot106"));
        }
    }

    [Fact]
    public void OffFieldPositionsAreHeldInsideTheMaps()
    {
        using (Peer peer = new Peer())
        {
            ClientFixture.LogIn(peer, 4);
            Status(peer, 1, true, true);
            Status(peer, 6, true, true);
            // Robot 1 at (-5, -5) and robot 6 at (40, 20) lie outside 28 x 15 m, and radar target
            // 102 at (-1, 6) lies outside 5 x 5 m. Their icons stop at the listed edges; robot 1
            // sits at (-200, -106), not at -5/28*424 - 212 = -287.7.
            Positions(peer, new float[] { 1, -5, -5, 0 }, new float[] { 6, 40, 20, 0 });
            peer.Send(ProtoDef.RaderInfoToClient, new RaderInfoToClient { targetRobotID = 102, targetPosX = -1, targetPosY = 6 });
            // The first two expected lines leave out the path prefix, so they match wherever the
            // clone sits.
            Sits(Map, "/MapEnemyRobot(Clone)  pos=(-275,275)\n", "/MapRobot(Clone)  pos=(-200,-106)\n",
                Line(Map + "/redAirplane", "pos=(200,107)"), Line(Map + "/MapTeamItem", "pos=(200,107)"));
        }
    }

    [Fact]
    public void AMapMarkWaitsFiveSecondsAfterTheLastAndGoesToAllWithoutASelection()
    {
        using (Peer peer = new Peer())
        {
            ClientFixture.LogIn(peer, 4);
            ClientFixture.Pass(peer, 5);
            OpenMap(peer);
            Player.Execute("pointer " + Panel + "/MapArea enter");
            // D is sent; E follows at once and is dropped.
            foreach (string letter in new[] { "D", "E" })
            {
                Player.Execute("down " + letter);
                Player.Execute("pointer " + Panel + "/MapArea right");
                Player.Execute("up " + letter);
            }
            // At 4.5 s after D, F is still inside the five-second window and is dropped. G goes
            // out 0.6 s later, 5.1 s after D, so the window runs from the last mark sent, not from
            // the last one tried.
            ClientFixture.Pass(peer, 4.5f);
            Player.Execute("down F");
            Player.Execute("pointer " + Panel + "/MapArea right");
            Player.Execute("up F");
            ClientFixture.Pass(peer, 0.6f);
            Player.Execute("down G");
            Player.Execute("pointer " + Panel + "/MapArea right");
            Player.Execute("up G");
            // The first two marks read are D and G, so E and F never left. With no robot selected,
            // isSendAll is 1.
            MapClickInfoNotify first = Mark(peer);
            Assert.Equal((byte)'D', first.ascii);
            Assert.Equal(1, first.isSendAll);
            Assert.Equal((byte)'G', Mark(peer).ascii);
            Shows(Banner, "text=\"成功向全队发送地图标记点\"");
        }
    }

    [Fact]
    public void TeamTwoSendsToChosenTeammatesUnderTheBlueBanner()
    {
        using (Peer peer = new Peer())
        {
            // Client 10 logs in on team 2; tiles 101 and 102 are its teammates and Robot4 is an
            // enemy.
            ClientFixture.LogIn(peer, 10);
            ClientFixture.Pass(peer, 5);
            OpenMap(peer);
            Player.Execute("pointer " + Panel + "/RobotTiles/Robot101 left");
            Player.Execute("pointer " + Panel + "/RobotTiles/Robot102 left");
            // a left click on an enemy tile selects nothing; a right click there marks the robot
            Player.Execute("pointer " + Panel + "/RobotTiles/Robot4 left");
            Player.Execute("pointer " + Panel + "/RobotTiles/Robot4 enter");
            Player.Execute("down W");
            Player.Execute("pointer " + Panel + "/RobotTiles/Robot4 right");
            Player.Execute("up W");
            // The robot mark carries the team-2 selection, enemy id 4, type 2 and the held letter
            // W; the blue banner names B1 and B2.
            MapClickInfoNotify robotMark = Mark(peer);
            Assert.Equal(2, robotMark.teamid);
            Assert.Equal(new byte[] { 101, 102, 0, 0, 0, 0 }, robotMark.robotid);
            Assert.Equal(4, robotMark.enemy_id);
            Assert.Equal(2, robotMark.type);
            Assert.Equal((byte)MarkMapMode.Other, robotMark.mode);
            Assert.Equal((byte)'W', robotMark.ascii);
            string tile = Panel + "/RobotTiles/Robot4";
            Assert.Contains(Line(tile + "/markerItemBG", "sprite=ic_fpv_map_cursor_custom fill=1 alpha=1"), Player.Dump(tile));
            Assert.Contains(Line(tile + "/CustomText", "text=\"W\" color=#FFFFFFFF"), Player.Dump(tile));
            Shows(Banner, Line(Banner, "sprite=message_blue fill=1 alpha=1") + Line(Banner + "/Text", "text=\"成功向B1 B2 发送机器人标记信息\" color=#FFFFFFFF"));

            // the mark spent the selection: a teammate clicked again is chosen anew
            Player.Execute("pointer " + Panel + "/RobotTiles/Robot101 left");
            Player.Execute("pointer " + Panel + "/MapArea enter");
            Player.Execute("pointer " + Panel + "/MapArea right");
            Assert.Equal(new byte[] { 101, 0, 0, 0, 0, 0 }, Mark(peer).robotid);
            // Three seconds pass before the banner is checked for the map-mark message to B1.
            ClientFixture.Pass(peer, 3);
            Shows(Banner, Line(Banner, "sprite=message_blue fill=1 alpha=1") + Line(Banner + "/Text", "text=\"成功向B1 发送地图标记点\" color=#FFFFFFFF"));
            // a map mark clears the robot marks
            Assert.Contains(Line(tile + "/markerItemBG", "sprite=Transparent fill=1 alpha=1"), Player.Dump(tile));
            Assert.Contains(Line(tile + "/CustomText", "text=\"\" color=#FFFFFFFF"), Player.Dump(tile));
        }
    }
}
