// Stand-in for the serial devices at the far end of the client's serial links (not the real
// devices): the video transmitter on the 0x55 link and the student PC on the 0xA5 link. Each link is
// the other end of a socat pseudo-terminal pair whose first end is COMn in the client's folder
// (the client takes the lowest COMn for the video transmitter and the next one for the student PC):
//   socat pty,link=COM3,raw,echo=0 pty,link=video-end,raw,echo=0
//   socat pty,link=COM4,raw,echo=0 pty,link=student-end,raw,echo=0
// (echo=0: a pseudo-terminal echoes what it receives until a program opens it as a serial port)
// Arguments: VIDEO_END [STUDENT_END]; '-' leaves a link out (default: video-end, no student PC).
// Frames are made and checked with the client's own header views, CRC8/CRC16 and 0xA5 frame code.
// It prints every frame it receives (the robot input only when it changes) and what it sends.
// The transmitter answers each keep-alive with a heartbeat of its channels. Commands:
//   channel N V                 set heartbeat channel N (1-18) to V (6 link state, 7 speed rate,
//                               12 temperature, 15 frequency); 'channel N -' leaves it out
//   beat                        send a heartbeat now
//   answer on|off               answer keep-alives or not
//   country N                   send the country code N
//   student CMD RECEIVER TEXT   the student PC sends a Communication {cmd, sender 0, receiver}
//                               followed by TEXT (or hex:0102..) as an 0xA5 frame
//   quit
// Numbers may be written as 0x...; byte data that is not text is printed as hex:....
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

public static class SerialDevices
{
    private static readonly object s_print = new object();
    private static readonly Dictionary<int, string> s_cmdNames = new Dictionary<int, string>();
    private static readonly SortedDictionary<int, ushort> s_channels = new SortedDictionary<int, ushort>
    {
        { 6, 4 }, { 7, 500 }, { 12, 40 }, { 15, 2546 },
    };
    private static SerialPort s_video;
    private static SerialPort s_student;
    private static volatile bool s_answer = true;
    private static string s_lastInput;

    public static void Main(string[] args)
    {
        foreach (FieldInfo f in typeof(Video2019Cmd).GetFields(BindingFlags.Public | BindingFlags.Static))
        {
            if (f.IsLiteral)
            {
                s_cmdNames[(int)f.GetValue(null)] = f.Name.Substring("CMD_ID_".Length);
            }
        }
        string videoEnd = args.Length > 0 ? args[0] : "video-end";
        string studentEnd = args.Length > 1 ? args[1] : "-";
        if (videoEnd != "-")
        {
            s_video = Open(videoEnd, 921600);
            Listen(s_video, "video", 13, Take55, OnVideoFrame);
        }
        if (studentEnd != "-")
        {
            s_student = Open(studentEnd, 115200);
            Listen(s_student, "student", 9, TakeA5, OnStudentFrame);
        }

        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            try
            {
                Command(line.Trim());
            }
            catch (Exception e)
            {
                Print("error: " + e.Message);
            }
        }
        foreach (SerialPort port in new[] { s_video, s_student })
        {
            if (port != null)
            {
                port.Close();
            }
        }
    }

    private static SerialPort Open(string path, int baud)
    {
        SerialPort port = new SerialPort(path, baud, Parity.None, 8, StopBits.One);
        port.ReadTimeout = 100;
        port.Open();
        Print("opened " + path);
        return port;
    }

    private static void Command(string line)
    {
        string[] args = line.Split(new[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
        if (args.Length == 0)
        {
            return;
        }
        switch (args[0])
        {
            case "channel":
                int n = Num(args[1]);
                if (n < 1 || n > 18)
                {
                    throw new FormatException("channels are 1-18");
                }
                lock (s_channels)
                {
                    if (args[2] == "-")
                    {
                        s_channels.Remove(n);
                    }
                    else
                    {
                        s_channels[n] = (ushort)Num(args[2]);
                    }
                }
                break;
            case "beat":
                SendBeat();
                break;
            case "answer":
                s_answer = args[1] == "on";
                break;
            case "country":
                SendVideo(Video2019Cmd.CMD_ID_QUERY_COUNTRY_CODE, ProtoManager.StructToBytes(new COUNTRY_CODE_ACK { country_code = (byte)Num(args[1]) }), "country_code=" + args[1]);
                break;
            case "student":
                SendStudent((ushort)Num(args[1]), (ushort)Num(args[2]), args.Length > 3 ? Bytes(args[3]) : new byte[0]);
                break;
            default:
                Print("unknown command: " + args[0]);
                break;
        }
    }

    /// <summary>Reads the port on a background thread and hands each whole frame to handle.</summary>
    private static void Listen(SerialPort port, string link, int minFrame, Func<List<byte>, string, byte[]> take, Action<byte[]> handle)
    {
        Thread reader = new Thread(() =>
        {
            List<byte> cache = new List<byte>();
            byte[] data = new byte[1024];
            while (true)
            {
                int got;
                try
                {
                    got = port.Read(data, 0, data.Length);
                }
                catch (TimeoutException)
                {
                    continue;
                }
                catch (Exception e)
                {
                    Print(link + " link closed: " + e.Message);
                    return;
                }
                cache.AddRange(data.Take(got));
                byte[] frame;
                while ((frame = take(cache, link)) != null)
                {
                    handle(frame);
                }
            }
        });
        reader.IsBackground = true;
        reader.Start();
    }

    /// <summary>
    /// The next whole 0x55 frame at the start of cache, or null until one is there. Bytes before a
    /// start byte, and starts whose CRC8 fails, are skipped; a frame whose CRC16 fails is dropped.
    /// </summary>
    private static byte[] Take55(List<byte> cache, string link)
    {
        int headerSize = Marshal.SizeOf(typeof(T_V1_HEADER));
        while (cache.Count > 0)
        {
            if (cache[0] != 0x55)
            {
                cache.RemoveAt(0);
                continue;
            }
            if (cache.Count < headerSize + 2)
            {
                return null;
            }
            byte[] head = cache.GetRange(0, headerSize).ToArray();
            T_V1_HEADER header = (T_V1_HEADER)ProtoManager.BytesToStruct(head, 0, typeof(T_V1_HEADER));
            if (CRCCheck_VideoSerialPort.GetCRC8(head, 3) != header.crc8 || header.sof.v1.Length < headerSize + 2)
            {
                cache.RemoveAt(0);
                continue;
            }
            int length = header.sof.v1.Length;
            if (cache.Count < length)
            {
                return null;
            }
            byte[] frame = cache.GetRange(0, length).ToArray();
            cache.RemoveRange(0, length);
            if (CheckCRC16(frame))
            {
                return frame;
            }
            Print(link + " dropped a frame with a bad CRC16");
        }
        return null;
    }

    /// <summary>The same for 0xA5 frames (see CommunicationCompiler).</summary>
    private static byte[] TakeA5(List<byte> cache, string link)
    {
        while (cache.Count > 0)
        {
            if (cache[0] != 0xA5)
            {
                cache.RemoveAt(0);
                continue;
            }
            if (cache.Count < 9)
            {
                return null;
            }
            if (CRCCheck_VideoSerialPort.GetCRC8(cache.GetRange(0, 4).ToArray(), 4) != cache[4])
            {
                cache.RemoveAt(0);
                continue;
            }
            int length = (cache[1] | (cache[2] << 8)) + 9;
            if (cache.Count < length)
            {
                return null;
            }
            byte[] frame = cache.GetRange(0, length).ToArray();
            cache.RemoveRange(0, length);
            if (CheckCRC16(frame))
            {
                return frame;
            }
            Print(link + " dropped a frame with a bad CRC16");
        }
        return null;
    }

    private static bool CheckCRC16(byte[] frame)
    {
        ushort crc = CRCCheck_VideoSerialPort.GetCRC16(frame, frame.Length - 2);
        return frame[frame.Length - 2] == (crc & 0xFF) && frame[frame.Length - 1] == (crc >> 8);
    }

    private static void OnVideoFrame(byte[] frame)
    {
        int headerSize = Marshal.SizeOf(typeof(T_V1_HEADER));
        T_V1_HEADER header = (T_V1_HEADER)ProtoManager.BytesToStruct(frame, 0, typeof(T_V1_HEADER));
        byte[] payload = frame.Skip(headerSize).Take(frame.Length - headerSize - 2).ToArray();
        int cmd = header.cmd_set_id.Cmd_Id;
        string to = "to " + (Video2019Cmd.DEVICE_TYPE)header.receiver.Moudle_Type + "/" + (Video2019Cmd.MODULE_ID_VISION_CMD_APP)header.receiver.Moudle_Id;
        if (cmd == Video2019Cmd.CMD_ID_HEART_BEAT && payload.Length == 0)
        {
            Print("video recv HEART_BEAT (keep-alive) " + to);
            if (s_answer)
            {
                SendBeat();
            }
        }
        else if (cmd == Video2019Cmd.CMD_ID_TC_INPUT_STATUS)
        {
            byte[] inner = TakeA5(new List<byte>(payload), "video");
            if (inner == null)
            {
                Print("video recv TC_INPUT_STATUS " + to + " without a whole 0xA5 frame: " + Show(payload));
                return;
            }
            TCCommunicationByteData tc = (TCCommunicationByteData)ProtoManager.BytesToStruct(inner, 5, typeof(TCCommunicationByteData));
            Input_Device_Status_TC input = tc.input;
            string keys = input.keyboard_value == 0 ? "none" : ((KeyBoard)input.keyboard_value).ToString().Replace("KEY_PRESSED_OFFSET_", "");
            string text = string.Format("video recv TC_INPUT_STATUS {0} A5 cmd=0x{1:X4} mouse=({2},{3},{4}) left={5} right={6} keys={7}",
                to, tc.cmd, input.mouse_x, input.mouse_y, input.mouse_z, input.left_button_down, input.right_button_down, keys);
            if (text != s_lastInput)
            {
                s_lastInput = text;
                Print(text);
            }
        }
        else
        {
            string name;
            Print("video recv " + (s_cmdNames.TryGetValue(cmd, out name) ? name : "0x" + cmd.ToString("X4")) + " " + to + " " + Show(payload));
        }
    }

    private static void OnStudentFrame(byte[] frame)
    {
        CommunicationByteData msg = (CommunicationByteData)ProtoManager.BytesToStruct(frame.Skip(5).Take(frame.Length - 7).ToArray(), 0, typeof(CommunicationByteData));
        Communication c = (Communication)ProtoManager.BytesToStruct(msg.data, 0, typeof(Communication));
        int headSize = Marshal.SizeOf(typeof(Communication));
        Print(string.Format("student recv seq={0} cmd=0x{1:X4} sender=0x{2:X} receiver=0x{3:X} data={4}",
            frame[3], c.cmd, c.senderid, c.receiverid, Show(msg.data.Skip(headSize).ToArray())));
    }

    private static void SendBeat()
    {
        VideoHeartBeat beat = new VideoHeartBeat();
        beat.heart_beat_data = Enumerable.Repeat((byte)255, 54).ToArray();
        string text = "";
        lock (s_channels)
        {
            int k = 0;
            foreach (KeyValuePair<int, ushort> ch in s_channels)
            {
                beat.heart_beat_data[k] = (byte)ch.Key;
                beat.heart_beat_data[k + 1] = (byte)(ch.Value & 0xFF);
                beat.heart_beat_data[k + 2] = (byte)(ch.Value >> 8);
                k += 3;
                text += " " + ch.Key + "=" + ch.Value;
            }
        }
        SendVideo(Video2019Cmd.CMD_ID_HEART_BEAT, ProtoManager.StructToBytes(beat), text.Trim());
    }

    /// <summary>
    /// A 0x55 frame from the transmitter to the client: the 11-byte header (CRC8 of its first 3
    /// bytes at byte 3), the payload, the CRC16 low byte first.
    /// </summary>
    private static void SendVideo(int cmd, byte[] payload, string text)
    {
        int headerSize = Marshal.SizeOf(typeof(T_V1_HEADER));
        T_V1_HEADER header = new T_V1_HEADER();
        header.sof.flag = 0x55;
        header.sof.v1.Length = (ushort)(headerSize + payload.Length + 2);
        header.sof.v1.Version = 1;
        header.crc8 = CRCCheck_VideoSerialPort.GetCRC8(ProtoManager.StructToBytes(header.sof), 3);
        header.sender.Moudle_Type = 0x0e;
        header.receiver.Moudle_Type = 10;
        header.receiver.Moudle_Id = 4;
        header.cmd_type.Cmd_Type = BRIREREL_PRO_CMD_TYPE_T.CMD_TYPE_ACK;
        header.cmd_set_id.Cmd_Set = (byte)Video2019Cmd.UartCmdSetType.ROBOT_GO_2019;
        header.cmd_set_id.Cmd_Id = (ushort)cmd;
        byte[] frame = ProtoManager.StructToBytes(header).Concat(payload).Concat(new byte[2]).ToArray();
        ushort crc = CRCCheck_VideoSerialPort.GetCRC16(frame, frame.Length - 2);
        frame[frame.Length - 2] = (byte)(crc & 0xFF);
        frame[frame.Length - 1] = (byte)(crc >> 8);
        Write(s_video, "video", frame, "video send " + s_cmdNames[cmd] + " " + text);
    }

    private static void SendStudent(ushort cmd, ushort receiver, byte[] body)
    {
        Communication c = new Communication { cmd = cmd, senderid = 0, receiverid = receiver };
        byte[] head = ProtoManager.StructToBytes(c);
        CommunicationByteData msg = new CommunicationByteData { data = head.Concat(body).Take(128).ToArray() };
        byte[] frame = CommunicationCompiler.Encoder_A5(msg);
        Write(s_student, "student", frame, string.Format("student send seq={0} cmd=0x{1:X4} sender=0x0 receiver=0x{2:X} data={3}", frame[3], cmd, receiver, Show(body)));
    }

    private static void Write(SerialPort port, string link, byte[] frame, string text)
    {
        if (port == null)
        {
            throw new InvalidOperationException("no " + link + " link");
        }
        lock (port)
        {
            port.Write(frame, 0, frame.Length);
        }
        Print(text);
    }

    private static int Num(string s)
    {
        return s.StartsWith("0x") ? Convert.ToInt32(s.Substring(2), 16) : int.Parse(s);
    }

    private static byte[] Bytes(string s)
    {
        return s.StartsWith("hex:") ? Convert.FromHexString(s.Substring(4)) : Encoding.UTF8.GetBytes(s);
    }

    /// <summary>Bytes without their trailing NULs: quoted UTF-8 text, or hex:... when they are not text.</summary>
    private static string Show(byte[] bytes)
    {
        int n = bytes.Length;
        while (n > 0 && bytes[n - 1] == 0)
        {
            n--;
        }
        try
        {
            string text = new UTF8Encoding(false, true).GetString(bytes, 0, n);
            if (!text.Any(char.IsControl))
            {
                return "\"" + text + "\"";
            }
        }
        catch (ArgumentException)
        {
        }
        return "hex:" + Convert.ToHexString(bytes, 0, n);
    }

    private static void Print(string line)
    {
        lock (s_print)
        {
            Console.WriteLine(line);
        }
    }
}
