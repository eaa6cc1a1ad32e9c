/*
 * Tests drive the client's music, sound effects and screen recording by sending match-stage and
 * event messages from a peer acting as the server, then read back the console's "play" lines, the
 * AudioPlayer source dump and the recording flag. The constructor saves the starting stage, routes
 * Console output into a synchronized buffer and logs in. Dispose waits out a pending stop after
 * stage 6, restores the stage, logs out and puts Console back. Until pumps frames while acking
 * heartbeats so the login holds, and Stage stamps when stage 6 was sent so Dispose knows how long
 * to wait.
 */
using System;
using System.IO;
using System.Linq;
using RecordScreen;
using Talverix.Protocol;
using UnityEngine;
using Xunit;

/// <summary>
/// The music (AudioPlayer), the sound effects (AudioManager) and the screen recording (RMVideoRecoder)
/// as the start builds them, logged in as RED3 against a match server the test plays. What is heard
/// is read from the engine stand-in's `play CLIP` lines and the dump of AudioPlayer's source.
/// </summary>
[Collection("Client")]
public class SoundTests : IDisposable
{
    private const string Panel = "MainCanvas/BattlePanel/panel_1/SettingPanel(Clone)";
    private readonly ClientDataManager m_data = ClientDataManager.Instance;
    private readonly TextWriter m_console = Console.Out;
    private readonly StringWriter m_printed = new StringWriter();
    private readonly TextWriter m_synced;
    private readonly Peer m_peer = new Peer();
    /// <summary>
    /// Stage seen before login, restored in Dispose so each test starts from the same progress.
    /// </summary>
    private readonly int m_stage;
    /// <summary>
    /// Next time a heartbeat ack is due; it starts at 0, so the first frame of the first Until
    /// sends one at once.
    /// </summary>
    private float m_ackAt;
    /// <summary>
    /// MinValue makes Dispose's wait end at once when no stage 6 was sent: float.MinValue + 5.1f
    /// rounds back to float.MinValue, which Time.time always exceeds.
    /// </summary>
    private float m_resultAt = float.MinValue;

    public SoundTests()
    {
        m_stage = m_data.GameProgressStatus;
        // Writes and the reads in Printed go through this wrapper, so lines from the client are
        // not torn while being read.
        m_synced = TextWriter.Synchronized(m_printed);
        Console.SetOut(m_synced);
        ClientFixture.LogIn(m_peer, 2);
    }

    public void Dispose()
    {
        // a stage 6 stops the recording 5 s later: let that pass before the next test records
        Until(() => Time.time > m_resultAt + 5.1f, 6f);
        // The drop-login test ends logged out, so the stage and logout are only sent while a login
        // remains.
        if (m_data.LoginStatus == 1)
        {
            if (m_data.GameProgressStatus != m_stage)
            {
                // The stage is changed through a server message so the client leaves the test's
                // stage the same way it entered it, before logging out.
                Stage(m_stage);
                Until(() => m_data.GameProgressStatus == m_stage);
            }
            UILoginManager.Instance.Logout();
            ClientFixture.RunUntil(() => m_data.LoginStatus == 0 && !m_data.isLogouting);
        }
        // Set directly as well, because a client that is already logged out receives no stage
        // message.
        m_data.GameProgressStatus = m_stage;
        m_peer.Dispose();
        Console.SetOut(m_console);
    }

    private static void OpenPanel()
    {
        // Transform.Find also finds inactive children, which GameObject.Find skips; the key is
        // pressed only when the panel is not already showing.
        if (!GameObject.Find("MainCanvas/BattlePanel/panel_1").transform.Find("SettingPanel(Clone)").gameObject.activeSelf)
        {
            Player.Execute("key P");
        }
    }

    /// <summary>Runs frames until the condition holds, acking for the server so the login stays.</summary>
    private void Until(Func<bool> condition, float seconds = 3f)
    {
        // Example: at Time 10 with 3 s, acks go out at about 10, 11 and 12 and the loop gives up
        // by 13; RunUntil gets one extra second so the inner timeout is the one that ends it.
        float end = Time.time + seconds;
        ClientFixture.RunUntil(() =>
        {
            if (m_data.LoginStatus == 1 && Time.time >= m_ackAt)
            {
                m_peer.Send(ProtoDef.ClientHeartBeatAck, null);
                m_ackAt = Time.time + 1;
            }
            return condition() || Time.time >= end;
        }, seconds + 1);
        // The loop also ends on timeout, so the condition is checked once more here to fail with a
        // message.
        Assert.True(condition(), "condition not met in " + seconds + " s");
    }

    private void Stage(int stage)
    {
        m_peer.Send(ProtoDef.CurGameProgressAck, new CurrentProgress { curProgress = (byte)stage });
        if (stage == 6)
        {
            m_resultAt = Time.time;
        }
    }

    private void FirstSync(int stage)
    {
        FirstSync sync = new FirstSync();
        sync.battleFirstData.progress = (byte)stage;
        m_peer.Send(ProtoDef.FirstSyncAck, sync);
    }

    private string[] Printed()
    {
        lock (m_synced)
        {
            // Trailing '\r' is trimmed so lines written with Windows line endings still match
            // "play X" exactly.
            return m_printed.ToString().Split('\n').Select(l => l.TrimEnd('\r')).ToArray();
        }
    }

    private int Plays(string clip)
    {
        // Only whole lines count, so a clip whose name extends another is not counted twice.
        return Printed().Count(l => l == "play " + clip);
    }

    private int RecordingStarts()
    {
        return Printed().Count(l => l.StartsWith("RecordScreen: start recording"));
    }

    private static string Music()
    {
        return Player.Dump("AudioPlayer/source");
    }

    private static bool Recording()
    {
        return RecordScreenManager.Instance.IsRecording() == 1;
    }

    [Fact]
    public void TheMusicFollowsTheMatchAndTheVolumeSlider()
    {
        Stage(2);
        Until(() => Music().Contains("playing Music_3min loop"));
        Stage(3);
        Until(() => m_data.GameProgressStatus == 3);
        // Stage 3 must not replay the stage-2 music: one play across both stages.
        Assert.Equal(1, Plays("Music_3min"));
        Stage(4);
        Until(() => Music().Contains("playing Music_CountDown once"));
        // in stage 5 the count-down plays to its end, then the game music loops
        Stage(5);
        Until(() => m_data.GameProgressStatus == 5);
        Assert.Contains("playing Music_CountDown once", Music());
        Until(() => Music().Contains("playing Music_Game loop"));

        OpenPanel();
        Player.Execute("slide " + Panel + "/bgvolumeSlider 30");
        // A slider value of 30 shows up as volume 0.3 on the looping source.
        Assert.Contains("playing Music_Game loop volume=0.3", Music());
        Player.Execute("slide " + Panel + "/bgvolumeSlider 50");
        Player.Execute("key Escape");

        UILoginManager.Instance.Logout();
        ClientFixture.RunUntil(() => m_data.LoginStatus == 0 && !m_data.isLogouting);
        // Logging out silences the music.
        Assert.Contains("silent", Music());
    }

    [Theory]
    [InlineData(6, "playing Music_Validate once")]
    [InlineData(1, "silent")]
    public void TheResultAndTheIdleStageEndTheGameMusic(int stage, string heard)
    {
        // The game music loops first, so the check shows the new stage replacing it.
        Stage(5);
        Until(() => Music().Contains("playing Music_Game loop"));
        Stage(stage);
        Until(() => Music().Contains(heard));
    }

    [Fact]
    public void EffectsPlayOnceForTheirEvents()
    {
        Stage(5);
        Until(() => m_data.GameProgressStatus == 5);
        // the base alarm sounds once per 30 s: a cooldown another test started runs out first
        ClientFixture.Pass(m_peer, 31);
        m_peer.Send(ProtoDef.RobotDeathNotify, new RobotDeathNotify { robotid_death = 4, robotid_killer = 101 });
        m_peer.Send(ProtoDef.RobotDeathNotify, new RobotDeathNotify { robotid_death = 110 });
        m_peer.Send(ProtoDef.RuneNotify, new RuneNotify { runeId = 22, state = 6 });
        m_peer.Send(ProtoDef.HitNotify, new HitNotify { robotId = 10, onHitType = 1 });
        string[] sounds = { "4-机器人死亡", "allybykilled", "7-2基地被打爆", "8激活能量机关", "7-1警报声" };
        // The first wait ends when every clip has played at least once; the second ends when no
        // effect source is still playing, so a repeat would already be counted.
        Until(() => sounds.All(s => Plays(s) > 0));
        Until(() => !Player.Dump("Audios").Contains("playing"));
        Assert.All(sounds, s => Assert.Equal(1, Plays(s)));
    }

    [Theory]
    [InlineData(ProtoDef.HitNotify, 3, 1, "16-2被17mm弹丸打中")]
    [InlineData(ProtoDef.HitNotify, 3, 2, "16-1被42mm弹丸打中")]
    [InlineData(ProtoDef.HitNotify, 4, 1, null)]
    [InlineData(ProtoDef.HitNotify, 101, 4, "5飞镖命中")]
    [InlineData(ProtoDef.WeaponFire, 3, 1, "17-2小弹丸")]
    [InlineData(ProtoDef.WeaponFire, 3, 2, "17-1 42mm弹丸")]
    [InlineData(ProtoDef.WeaponFire, 4, 2, null)]
    [InlineData(ProtoDef.WeaponFire, 3, 3, null)]
    public void HitAndShotSoundsAreForTheOwnRobot(int protoid, int robot, int kind, string sound)
    {
        // The conditional needs the cast so both message types share the type object.
        object message = protoid == ProtoDef.HitNotify
            ? new HitNotify { robotId = (byte)robot, onHitType = (byte)kind }
            : (object)new WeaponFireNotify { robotid = (byte)robot, bullet_type = (byte)kind };
        m_peer.Send(protoid, message);
        // a rune activation sent after it shows that the message has been handled
        m_peer.Send(ProtoDef.RuneNotify, new RuneNotify { runeId = 22, state = 3 });
        Until(() => Plays("8激活能量机关") == 1);
        string[] heard = Printed().Where(l => l.StartsWith("play ")).ToArray();
        // Order matters: the sound, if any, must come before the rune clip, and null means the
        // rune clip is the only play.
        Assert.Equal(sound == null ? new[] { "play 8激活能量机关" } : new[] { "play " + sound, "play 8激活能量机关" }, heard);
    }

    [Fact]
    public void RecordingRunsFromStageTwoUntilFiveSecondsIntoTheResult()
    {
        Stage(2);
        Until(Recording);
        Stage(6);
        Until(() => m_data.GameProgressStatus == 6);
        // Timing starts when the client reaches stage 6; the stop must follow 4.9 to 5.3 s later.
        float begun = Time.time;
        Assert.True(Recording());
        Until(() => !Recording(), 6f);
        Assert.InRange(Time.time - begun, 4.9f, 5.3f);
    }

    [Fact]
    public void ARepeatedStageDoesNotRestartTheRecording()
    {
        // the stage of the first sync counts as the last one seen
        FirstSync(5);
        Until(Recording);
        Stage(5);
        Stage(5);
        Stage(2);
        Until(() => m_data.GameProgressStatus == 2);
        Assert.True(Recording());
        // One start for the first sync at stage 5 and one for stage 2; the two repeated stage 5
        // messages add none.
        Assert.Equal(2, RecordingStarts());
    }

    [Fact]
    public void RecordingStopsAtOnceInStageOneAndWhenTheLoginDrops()
    {
        // a client that syncs in at stage 3 records too
        FirstSync(3);
        Until(Recording);
        Stage(1);
        Until(() => m_data.GameProgressStatus == 1);
        Assert.False(Recording());
        Stage(2);
        Until(Recording);
        // no more acks from the server: the login drops after 3 s, and the recording and music stop
        ClientFixture.RunUntil(() => m_data.LoginStatus == 0, 5f);
        // One more frame runs before the recording and music are checked.
        Player.Step();
        Assert.False(Recording());
        Assert.Contains("silent", Music());
    }
}
