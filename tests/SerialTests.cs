using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Threading;
using Talrazo;
using UnityEngine;
using Xunit;

/// <summary>
/// The serial links as the start joins them: the video transmitter (0x55 frames) and the student PC
/// (0xA5 frames), each a device at the far end of a socat pseudo-terminal pair whose COMn lies in
/// the client's folder, found, opened and served by the threads GameManager starts.
/// </summary>
[Collection("Client")]
public class SerialTests : IDisposable
{
    private const string Panel = "MainCanvas/BattlePanel/panel_1/SettingPanel(Clone)";
    private const string Lamps = "MainCanvas/BattlePanel/panel_0/SignallampItem(Clone)";
    private readonly ClientDataManager m_data = ClientDataManager.Instance;
    private readonly List<Device> m_devices = new List<Device>();

    public void Dispose()
    {
        foreach (KeyCode key in new[] { KeyCode.W, KeyCode.LeftShift })
        {
            if (Input.GetKey(key))
            {
                Player.Execute("up " + key);
            }
        }
        if (m_data.LoginStatus == 1)
        {
            UILoginManager.Instance.Logout();
            ClientFixture.RunUntil(() => m_data.LoginStatus == 0 && !m_data.isLogouting);
        }
        if (PanelOpen())
        {
            Player.Execute("key P");
        }
        m_devices.Reverse();
        m_devices.ForEach(d => d.Dispose());
    }

    /// <summary>
    /// A socat pair: COMn here, the device's end opened by the test and read all the time. It goes
    /// away as an unplugged device does: COMn vanishes, the client closes its port, then the pair ends.
    /// </summary>
    private sealed class Device : IDisposable
    {
        private readonly Func<bool> m_connected;
        private readonly Process m_socat;
        private readonly SerialPort m_port;
        private readonly string m_name;
        private readonly Thread m_reader;
        public readonly BlockingCollection<byte[]> Frames = new BlockingCollection<byte[]>();

        public Device(string name, byte start, Func<bool> connected)
        {
            m_name = name;
            m_connected = connected;
            m_socat = Process.Start(new ProcessStartInfo("socat", "pty,link=" + name + ",raw,echo=0 pty,link=end-" + name + ",raw,echo=0") { UseShellExecute = false });
            SpinWait.SpinUntil(() => File.Exists(name) && File.Exists("end-" + name), 3000);
            m_port = new SerialPort("end-" + name) { ReadTimeout = 50 };
            m_port.Open();
            m_reader = new Thread(() =>
            {
                List<byte> cache = new List<byte>();
                byte[] data = new byte[1024];
                while (m_port.IsOpen)
                {
                    try
                    {
                        cache.AddRange(data.Take(m_port.Read(data, 0, data.Length)));
                    }
                    catch (TimeoutException)
                    {
                    }
                    catch (Exception)
                    {
                        return;
                    }
                    byte[] frame;
                    while ((frame = Take(cache, start)) != null)
                    {
                        Frames.Add(frame);
                    }
                }
            });
            m_reader.IsBackground = true;
            m_reader.Start();
        }

        public void Write(byte[] bytes)
        {
            m_port.Write(bytes, 0, bytes.Length);
        }

        /// <summary>The next frame the client sent that matches, while frames run; the others are dropped.</summary>
        public byte[] Next(Func<byte[], bool> match)
        {
            byte[] found = null;
            ClientFixture.RunUntil(() =>
            {
                byte[] frame;
                while (found == null && Frames.TryTake(out frame))
                {
                    found = match(frame) ? frame : null;
                }
                return found != null;
            });
            return found;
        }

        public void Dispose()
        {
            File.Delete(m_name);
            ClientFixture.RunUntil(() => !m_connected());
            m_port.Close();
            m_reader.Join();
            m_socat.Kill();
            m_socat.WaitForExit();
            File.Delete("end-" + m_name);
        }
    }

    private Device Open(string name, byte start)
    {
        Device device = new Device(name, start, start == 0x55 ? () => VideoSerialPortManager.Instance.IsConnected : () => SerialPortManager.Instance.IsConnected);
        m_devices.Add(device);
        return device;
    }

    /// <summary>A whole 0x55 or 0xA5 frame at the start of cache, checked with its CRC8 and CRC16, or null.</summary>
    private static byte[] Take(List<byte> cache, byte start)
    {
        int head = start == 0x55 ? 11 : 5;
        while (cache.Count >= head + 2)
        {
            byte[] h = cache.GetRange(0, head).ToArray();
            int crc8At = start == 0x55 ? 3 : 4;
            if (h[0] != start || CRCCheck_VideoSerialPort.GetCRC8(h, crc8At) != h[crc8At])
            {
                cache.RemoveAt(0);
                continue;
            }
            int length = start == 0x55 ? (h[1] | (h[2] & 0x3F) << 8) : (h[1] | h[2] << 8) + 9;
            if (cache.Count < length)
            {
                return null;
            }
            byte[] frame = cache.GetRange(0, length).ToArray();
            cache.RemoveRange(0, length);
            if (CRCCheck_VideoSerialPort.GetCRC16(frame, length - 2) == BitConverter.ToUInt16(frame, length - 2))
            {
                return frame;
            }
        }
        return null;
    }

    /// <summary>A 0x55 frame from the device: the 11-byte header, the payload, the CRC16 low byte first.</summary>
    private static byte[] Frame55(int cmd, object proto)
    {
        byte[] payload = ProtoManager.StructToBytes(proto);
        T_V1_HEADER header = new T_V1_HEADER();
        header.sof.flag = 0x55;
        header.sof.v1.Length = (ushort)(13 + payload.Length);
        header.crc8 = CRCCheck_VideoSerialPort.GetCRC8(ProtoManager.StructToBytes(header.sof), 3);
        header.cmd_set_id.Cmd_Set = 0x09;
        header.cmd_set_id.Cmd_Id = (ushort)cmd;
        return WithCRC16(ProtoManager.StructToBytes(header).Concat(payload).Concat(new byte[2]).ToArray());
    }

    /// <summary>Writes the frame's last two bytes anew as the CRC16 of the rest, low byte first.</summary>
    private static byte[] WithCRC16(byte[] frame)
    {
        BitConverter.GetBytes(CRCCheck_VideoSerialPort.GetCRC16(frame, frame.Length - 2)).CopyTo(frame, frame.Length - 2);
        return frame;
    }

    private static byte[] Heartbeat(params int[] channels)
    {
        byte[] data = Enumerable.Repeat((byte)255, 54).ToArray();
        for (int i = 0; i < channels.Length; i += 2)
        {
            data[i / 2 * 3] = (byte)channels[i];
            BitConverter.GetBytes((ushort)channels[i + 1]).CopyTo(data, i / 2 * 3 + 1);
        }
        return Frame55(Video2019Cmd.CMD_ID_HEART_BEAT, new VideoHeartBeat { heart_beat_data = data });
    }

    /// <summary>A Communication {cmd, sender, receiver} and its text, as the student PC or the server sends it.</summary>
    private static CommunicationByteData Message(int cmd, int sender, int receiver, string text)
    {
        byte[] head = ProtoManager.StructToBytes(new Communication { cmd = (ushort)cmd, senderid = (ushort)sender, receiverid = (ushort)receiver });
        return new CommunicationByteData { data = head.Concat(Encoding.ASCII.GetBytes(text)).ToArray() };
    }

    private static bool PanelOpen()
    {
        return GameObject.Find(Panel) != null;
    }

    private static string Dump(string path)
    {
        return Player.Dump(path);
    }

    /// <summary>Logs in as RED3 (client 43) through the settings panel; leaves the panel open.</summary>
    private void LogIn(Peer peer, Action beforeAck = null)
    {
        if (!PanelOpen())
        {
            Player.Execute("key P");
        }
        Player.Execute("select " + Panel + "/combobox 2");
        Player.Execute("click " + Panel + "/login");
        Assert.NotNull(peer.Read(ProtoDef.LoginClientReq));
        if (beforeAck != null)
        {
            beforeAck();
        }
        peer.Send(ProtoDef.LoginClientAck, new ClientLoginAck { result = 0 });
        ClientFixture.RunUntil(() => m_data.LoginStatus == 1);
        Assert.Equal(43, m_data.ClientUserID);
    }

    /// <summary>
    /// Takes events off MainLoop for ms milliseconds without frames; returns those with the ids and
    /// hands the others on, as GameManager does.
    /// </summary>
    private static List<RecvProtoEvent> Collect(int ms, params int[] ids)
    {
        List<RecvProtoEvent> got = new List<RecvProtoEvent>();
        Stopwatch watch = Stopwatch.StartNew();
        while (watch.ElapsedMilliseconds < ms)
        {
            BaseEvent ev = ThreadPool.MainLoop.GetEvent();
            if (ev is RecvProtoEvent recv && ids.Contains(recv.id))
            {
                got.Add(recv);
            }
            else if (ev != null)
            {
                ThreadPool.MainLoop.SendEvent(ev);
            }
            else
            {
                Thread.Sleep(5);
            }
        }
        return got;
    }

    [Fact]
    public void TheVideoTransmitterIsFoundAndItsHeartbeatReachesThePanelTheLampAndTheServer()
    {
        Device video = Open("COM3", 0x55);
        ClientFixture.RunUntil(() => VideoSerialPortManager.Instance.IsConnected);
        Assert.Equal("COM3", VideoSerialPortManager.Instance.CurPortName);
        // the keep-alive: an empty 0x0061 frame each second
        byte[] keepAlive = video.Next(f => f[10] == Video2019Cmd.CMD_ID_HEART_BEAT);
        Assert.Equal(13, keepAlive.Length);

        // speed rate 300 and temperature 45 before any report of the link state or the frequency
        video.Write(Heartbeat(7, 300, 12, 45));
        ClientFixture.RunUntil(() => m_data.current_speed_rate == 300 && m_data.current_tx_temperature == 45);
        // link state 4, channel 2's frequency; country code 1
        video.Write(Heartbeat(6, 4, 15, VideoRobotIDChannel.videoFreq[2]));
        video.Write(Frame55(Video2019Cmd.CMD_ID_QUERY_COUNTRY_CODE, new COUNTRY_CODE_ACK { country_code = 1 }));
        using (Peer peer = new Peer())
        {
            LogIn(peer);
            ClientFixture.RunUntil(() => Dump(Panel + "/speedRate").Contains("text=\"300\"")
                && Dump(Panel + "/mode").Contains("text=\"" + LanguageManager.GetString("Message_ModeOne") + "\""));
            Assert.Contains("text=\"2\"", Dump(Panel + "/aisle"));
            Assert.Contains("color=" + Color.green, Dump(Panel + "/serialPort"));
            Assert.Contains("color=" + Color.green, Dump(Panel + "/connect"));
            ClientFixture.RunUntil(() => Dump(Lamps + "/videolamp").Contains("sprite=statusbar_signallamp_yellow_single"));
            vtm_speed_sync sync = (vtm_speed_sync)ProtoManager.BytesToStruct(peer.Read(ProtoDef.TuchuanSpeed), 0, typeof(vtm_speed_sync));
            Assert.Equal(new[] { 3, 45, 2, 4, 300 }, new[] { sync.clientid, sync.current_tx_temperature, sync.current_freq, sync.tx_connect, sync.current_speed_rate });

            // an unknown country code keeps the mode; any state but 4 is not connected and shows no speed
            video.Write(Frame55(Video2019Cmd.CMD_ID_QUERY_COUNTRY_CODE, new COUNTRY_CODE_ACK { country_code = 9 }));
            video.Write(Heartbeat(6, 3, 7, 300));
            ClientFixture.RunUntil(() => Dump(Panel + "/connect").Contains("color=" + Color.red));
            Assert.Contains("text=\"0\"", Dump(Panel + "/speedRate"));
            Assert.Contains("text=\"" + LanguageManager.GetString("Message_ModeOne") + "\"", Dump(Panel + "/mode"));
            // code 0 is the match mode, as before any code came
            video.Write(Frame55(Video2019Cmd.CMD_ID_QUERY_COUNTRY_CODE, new COUNTRY_CODE_ACK()));
            ClientFixture.RunUntil(() => Dump(Panel + "/mode").Contains("text=\"" + LanguageManager.GetString("Message_Race") + "\""));
        }

        // the device goes away: the port closes, the lamps turn red
        m_devices.Remove(video);
        video.Dispose();
        ClientFixture.RunUntil(() => Dump(Panel + "/serialPort").Contains("color=" + Color.red)
            && Dump(Lamps + "/videolamp").Contains("sprite=statusbar_signallamp_red_single"));
    }

    [Fact]
    public void HeldKeysAndTheMouseReachTheVisionReceiverUnlessTheSettingsPanelIsOpen()
    {
        Device video = Open("COM3", 0x55);
        ClientFixture.RunUntil(() => VideoSerialPortManager.Instance.IsConnected);
        Player.Execute("mouse 100 100");
        Player.Execute("down W");
        Player.Execute("down LeftShift");
        Player.Execute("mouse 110 95");
        float scale = DataManager.Instance.MouseSensitive / 50.0f;
        byte[] frame = video.Next(f => f[10] == Video2019Cmd.CMD_ID_TC_INPUT_STATUS && BitConverter.ToInt16(f, 11 + 7) == (short)(10 * scale));
        // the receiver: module type VISION in the low 4 bits, id RECEIVER_V3 in the high 4 bits
        Assert.Equal(0x04 | 0x03 << 4, frame[5]);
        // inside, an A5 frame carrying command 0x0304 and the input status
        byte[] inner = frame.Skip(11).Take(frame.Length - 13).ToArray();
        Assert.Equal(inner, Take(new List<byte>(inner), 0xA5));
        TCCommunicationByteData tc = (TCCommunicationByteData)ProtoManager.BytesToStruct(inner, 5, typeof(TCCommunicationByteData));
        Assert.Equal(0x0304, tc.cmd);
        Assert.Equal((short)(-5 * scale), tc.input.mouse_y);
        Assert.Equal((ushort)(KeyBoard.KEY_PRESSED_OFFSET_W | KeyBoard.KEY_PRESSED_OFFSET_SHIFT), tc.input.keyboard_value);

        // the settings panel frees the cursor: held keys no longer go out
        Player.Execute("key P");
        Thread.Sleep(200);
        while (video.Frames.TryTake(out frame))
        {
        }
        Player.Wait(0.5f);
        Thread.Sleep(200);
        Assert.DoesNotContain(video.Frames.ToArray(), f => f[10] == Video2019Cmd.CMD_ID_TC_INPUT_STATUS);
    }

    [Fact]
    public void TheStudentPcRelaysToAndFromTheServerWhileLoggedIn()
    {
        Open("COM3", 0x55);
        Device student = Open("COM4", 0xA5);
        ClientFixture.RunUntil(() => SerialPortManager.Instance.IsConnected && VideoSerialPortManager.Instance.IsConnected);
        ClientFixture.RunUntil(() => Dump(Lamps + "/controllamp").Contains("sprite=statusbar_signallamp_green_single"));
        using (Peer peer = new Peer())
        {
            // not logged in yet (the ack is still to come): nothing goes to the server
            LogIn(peer, () =>
            {
                student.Write(CommunicationCompiler.Encoder_A5(Message(0x0201, 0, 0x67, "early")));
                Stopwatch watch = Stopwatch.StartNew();
                ClientFixture.RunUntil(() => watch.ElapsedMilliseconds > 300);
            });
            Assert.Contains("ControlPort  sprite=none fill=1 alpha=1 color=#8AE69DFF", Dump(Panel));

            // one to this client's own student PC is not echoed; one to blue robot 3 goes out as
            // ClientToServer with the sender rewritten to this client's student PC (0x100 + 43)
            student.Write(CommunicationCompiler.Encoder_A5(Message(0x0202, 0, 0x100 + 43, "myself")));
            student.Write(CommunicationCompiler.Encoder_A5(Message(0x0203, 0x77, 0x67, "late")));
            CommunicationByteData up = (CommunicationByteData)ProtoManager.BytesToStruct(peer.Read(ProtoDef.ClientToServer), 0, typeof(CommunicationByteData));
            Assert.Equal(Message(0x0203, 0x100 + 43, 0x67, "late").data, up.data.Take(10).ToArray());

            // from the server to this client's student PC: the message in an A5 frame
            CommunicationByteData down = Message(0x0204, 3, 0x100 + 43, "hello pc");
            peer.Send(ProtoDef.ServerToClient, down);
            byte[] frame = student.Next(f => true);
            Assert.Equal(ProtoManager.StructToBytes(down), frame.Skip(5).Take(128).ToArray());
        }
    }

    [Fact]
    public void TheVideoLinkSkipsJunkDropsBadAndUnknownFramesAndWaitsForASplitOne()
    {
        Device video = Open("COM3", 0x55);
        ClientFixture.RunUntil(() => VideoSerialPortManager.Instance.IsConnected);
        int[] ids = { ProtoDef.CMD_ID_HEART_BEAT, ProtoDef.CMD_ID_QUERY_COUNTRY_CODE, ProtoDef.CMD_ID_SET_COUNTRY_CODE, ProtoDef.CMD_ID_RECV_CUSTOM_DATA };
        byte[] badCrc16 = Frame55(Video2019Cmd.CMD_ID_QUERY_COUNTRY_CODE, new COUNTRY_CODE_ACK { country_code = 7 });
        badCrc16[11] = 8;
        byte[] badCrc8 = Frame55(Video2019Cmd.CMD_ID_QUERY_COUNTRY_CODE, new COUNTRY_CODE_ACK { country_code = 9 });
        badCrc8[3] ^= 0xFF;
        WithCRC16(badCrc8);
        byte[] unknown = Frame55(0x70, new COUNTRY_CODE_ACK { country_code = 10 });
        byte[] good = Heartbeat(6, 4, 7, 500);

        // the good frame is cut after its header: the rest is waited for
        video.Write(new byte[] { 0x00, 0x55, 0x13, 0xAA }.Concat(badCrc16).Concat(badCrc8).Concat(unknown).Concat(good.Take(30)).ToArray());
        Assert.Empty(Collect(300, ids));
        video.Write(good.Skip(30).ToArray());
        RecvProtoEvent ev = Assert.Single(Collect(300, ids));
        Assert.Equal(ProtoDef.CMD_ID_HEART_BEAT, ev.id);
        Assert.Equal(good.Skip(11).Take(54), ((VideoHeartBeat)ev.proto).heart_beat_data);
    }

    [Fact]
    public void TheStudentLinkSkipsJunkDropsBadFramesAndWaitsForASplitOne()
    {
        Open("COM3", 0x55);
        Device student = Open("COM4", 0xA5);
        ClientFixture.RunUntil(() => SerialPortManager.Instance.IsConnected);
        byte[] badCrc16 = CommunicationCompiler.Encoder_A5(Message(0x0201, 0, 0x67, "bad crc16"));
        badCrc16[20] ^= 0xFF;
        byte[] badCrc8 = CommunicationCompiler.Encoder_A5(Message(0x0202, 0, 0x67, "bad crc8"));
        badCrc8[4] ^= 0xFF;
        WithCRC16(badCrc8);
        byte[] good = CommunicationCompiler.Encoder_A5(Message(0x0203, 0, 0x67, "good"));

        student.Write(new byte[] { 0x00, 0xA5, 0x13 }.Concat(badCrc16).Concat(badCrc8).Concat(good.Take(40)).ToArray());
        Assert.Empty(Collect(300, ProtoDef.StudentPCToClient));
        student.Write(good.Skip(40).ToArray());
        RecvProtoEvent ev = Assert.Single(Collect(300, ProtoDef.StudentPCToClient));
        Assert.Equal(Message(0x0203, 0, 0x67, "good").data, ((CommunicationByteData)ev.proto).data.Take(10).ToArray());
    }
}
