// Stand-in for the match server (not the real server): it listens on the client's login port on
// 127.0.0.1, frames and unframes with the client's own protocol classes, answers login requests by
// seat (a free seat logs in, a taken seat already exists, a seat this match has not is refused;
// after a login it sends the seat's performance data, every slot at 初始设置) and heartbeats,
// prints every frame it receives as `recv NAME {json}`, and sends what is typed:
//   send NAME {json}   the ProtoDef message NAME, fields as JSON (missing fields zero), to every client
//   udp NAME {json}    the same as a datagram to 127.0.0.1 on the client's UDP port
//   ack on|off         answer heartbeats or not
//   quit
// Arguments: the seats of the match (robot ids), e.g. `1 3 101`; all of 1-6 and 101-106 by default.
// Byte arrays are written and read as UTF-8 text, or as hex:0A1B... when they are not text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Talrazo;

/// <summary>
/// Runs three kinds of thread: the main thread runs console commands until quit or end of input, a
/// background thread accepts TCP connections and adds each to s_clients, and one background thread
/// per connection reads header-then-payload frames until reading throws an IOException, then
/// removes and closes that client. s_clients is locked for every add, remove, broadcast and seat
/// check, so a login's seat test and seat claim happen as one step; a client's seat stays 0 until
/// its login succeeds.
/// </summary>
public static class MatchServer
{
    private const int UdpPort = 53628;
    private static readonly Dictionary<int, string> s_names = new Dictionary<int, string>();
    private static readonly Dictionary<string, int> s_ids = new Dictionary<string, int>();
    /// <summary>What the client sends; ProtoDef.GetType knows what it receives.</summary>
    private static readonly Dictionary<int, Type> s_fromClient = new Dictionary<int, Type>
    {
        { ProtoDef.LoginClientReq, typeof(ClientLoginReq) },
        { ProtoDef.ClientVersionAck, typeof(ClientVersion) },
        { ProtoDef.TuchuanSpeed, typeof(vtm_speed_sync) },
        { ProtoDef.GMCommand, typeof(GameMangerCommand) },
        { ProtoDef.SiloCtrlReq, typeof(SiloCtrlReq) },
        { ProtoDef.C2S_性能体系_Req_设置底盘类型, typeof(C2S_性能体系_Req_设置性能类型) },
        { ProtoDef.ClientToServer, typeof(CommunicationByteData) },
        { ProtoDef.MapClickInfo, typeof(MapClickInfoNotify) },
    };
    private static readonly JsonSerializerSettings s_json = new JsonSerializerSettings { Converters = { new TextBytes() } };
    private static readonly List<Client> s_clients = new List<Client>();
    private static HashSet<int> s_seats;
    private static volatile bool s_ack = true;

    private class Client
    {
        public TcpClient tcp;
        public int seat;
    }

    public static void Main(string[] args)
    {
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        foreach (FieldInfo f in typeof(ProtoDef).GetFields(BindingFlags.Public | BindingFlags.Static))
        {
            if (f.IsLiteral && f.FieldType == typeof(int))
            {
                s_names[(int)f.GetValue(null)] = f.Name;
                s_ids[f.Name] = (int)f.GetValue(null);
            }
        }
        s_seats = args.Length > 0 ? new HashSet<int>(args.Select(int.Parse))
            : new HashSet<int>(Enumerable.Range(1, 6).Concat(Enumerable.Range(101, 6)));
        TcpListener listener = new TcpListener(IPAddress.Loopback, ClientDataManager.LOGIN_PORT);
        listener.Start();
        Console.WriteLine("listening on 127.0.0.1:" + ClientDataManager.LOGIN_PORT);
        new Thread(() =>
        {
            while (true)
            {
                Client c = new Client { tcp = listener.AcceptTcpClient() };
                lock (s_clients)
                {
                    s_clients.Add(c);
                }
                Console.WriteLine("connected");
                new Thread(() => Serve(c)) { IsBackground = true }.Start();
            }
        }) { IsBackground = true }.Start();

        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            try
            {
                Command(line.Trim());
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
        }
        listener.Stop();
    }

    private static void Command(string line)
    {
        string[] args = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        if (args.Length == 0)
        {
            return;
        }
        switch (args[0])
        {
            case "send":
            case "udp":
                int id = s_ids[args[1]];
                byte[] frame = Frame(id, Payload(ProtoDef.GetType(id), args.Length > 2 ? args[2] : "{}"));
                if (args[0] == "udp")
                {
                    using (UdpClient udp = new UdpClient())
                    {
                        udp.Send(frame, frame.Length, "127.0.0.1", UdpPort);
                    }
                }
                else
                {
                    lock (s_clients)
                    {
                        foreach (Client c in s_clients)
                        {
                            Send(c, frame);
                        }
                    }
                }
                break;
            case "ack":
                s_ack = args.Length > 1 && args[1] == "on";
                break;
            default:
                Console.WriteLine("unknown command: " + args[0]);
                break;
        }
    }

    private static void Serve(Client c)
    {
        int headSize = Marshal.SizeOf(typeof(ProtoClientHeader));
        try
        {
            Stream stream = c.tcp.GetStream();
            while (true)
            {
                byte[] head = Read(stream, headSize);
                ProtoClientHeader header = (ProtoClientHeader)ProtoManager.BytesToStruct(head, 0, typeof(ProtoClientHeader));
                byte[] payload = Read(stream, header.datalen);
                Type type;
                if (!s_fromClient.TryGetValue(header.protoid, out type))
                {
                    type = ProtoDef.GetType(header.protoid);
                }
                object proto = type == null ? null : ProtoManager.BytesToStruct(payload, 0, type);
                string name;
                Console.WriteLine("recv {0} {1}", s_names.TryGetValue(header.protoid, out name) ? name : header.protoid.ToString(),
                    proto == null ? "{}" : JsonConvert.SerializeObject(proto, s_json));
                if (header.protoid == ProtoDef.LoginClientReq)
                {
                    Login(c, (ClientLoginReq)proto);
                }
                else if (header.protoid == ProtoDef.ClientHeartBeat && s_ack)
                {
                    Send(c, Frame(ProtoDef.ClientHeartBeatAck, new byte[0]));
                }
            }
        }
        catch (IOException)
        {
        }
        lock (s_clients)
        {
            s_clients.Remove(c);
        }
        c.tcp.Close();
        Console.WriteLine("closed" + (c.seat != 0 ? " seat " + c.seat : ""));
    }

    /// <summary>
    /// 0 登录成功；1 角色已存在；2 本场比赛没有这个席位
    /// </summary>
    private static void Login(Client c, ClientLoginReq req)
    {
        int result;
        lock (s_clients)
        {
            if (!s_seats.Contains(req.seat))
            {
                result = 2;
            }
            else if (s_clients.Any(o => o != c && o.seat == req.seat))
            {
                result = 1;
            }
            else
            {
                result = 0;
                c.seat = req.seat;
            }
        }
        Send(c, Frame(ProtoDef.LoginClientAck, ProtoManager.StructToBytes(new ClientLoginAck { result = result })));
        if (result == 0)
        {
            Send(c, Frame(ProtoDef.S2C_性能体系_Notify_数据, ProtoManager.StructToBytes(Performance(req.seat))));
        }
    }

    /// <summary>
    /// 席位的性能数据：三项都是“初始设置”（还没有选择）
    /// </summary>
    private static S2C_性能体系_Notify_数据 Performance(int seat)
    {
        S2C_性能体系_Notify_数据 notify = new S2C_性能体系_Notify_数据();
        notify.clientid = (byte)(seat < RobotUserID.ROBOT_BLUE1 ? UserID.CLIENT_RED1 + seat - RobotUserID.ROBOT_RED1 : UserID.CLIENT_BLUE1 + seat - RobotUserID.ROBOT_BLUE1);
        notify.data = new 性能体系_数据[3];
        for (int i = 0; i < notify.data.Length; i++)
        {
            notify.data[i].性能类型 = UserIDConvertor.GetBase64FromStr("初始设置");
        }
        return notify;
    }

    private static byte[] Read(Stream stream, int count)
    {
        byte[] data = new byte[count];
        int n = 0;
        while (n < count)
        {
            int got = stream.Read(data, n, count - n);
            if (got == 0)
            {
                throw new IOException("closed");
            }
            n += got;
        }
        return data;
    }

    private static void Send(Client c, byte[] frame)
    {
        try
        {
            c.tcp.GetStream().Write(frame, 0, frame.Length);
        }
        catch (Exception)
        {
        }
    }

    private static byte[] Frame(int protoid, byte[] payload)
    {
        byte[] header = ProtoManager.StructToBytes(new ProtoClientHeader { prefix = 0xF1, protoid = (ushort)protoid, datalen = (ushort)payload.Length });
        byte[] frame = new byte[header.Length + payload.Length];
        header.CopyTo(frame, 0);
        payload.CopyTo(frame, header.Length);
        return frame;
    }

    /// <summary>
    /// The message from JSON; fields the JSON leaves out stay zero (ProtoManager fills arrays up to
    /// their size).
    /// </summary>
    private static byte[] Payload(Type type, string json)
    {
        if (type == null)
        {
            return new byte[0];
        }
        object proto = JsonConvert.DeserializeObject(json, type, s_json) ?? Activator.CreateInstance(type);
        return ProtoManager.StructToBytes(proto);
    }

    /// <summary>Byte arrays as UTF-8 text, trailing NULs dropped; as hex:... when they are not text.</summary>
    private class TextBytes : JsonConverter<byte[]>
    {
        public override byte[] ReadJson(JsonReader reader, Type objectType, byte[] existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            string text = (string)reader.Value ?? "";
            return text.StartsWith("hex:") ? Convert.FromHexString(text.Substring(4)) : Encoding.UTF8.GetBytes(text);
        }

        public override void WriteJson(JsonWriter writer, byte[] value, JsonSerializer serializer)
        {
            int n = value.Length;
            while (n > 0 && value[n - 1] == 0)
            {
                n--;
            }
            try
            {
                string text = new UTF8Encoding(false, true).GetString(value, 0, n);
                if (!text.Any(char.IsControl))
                {
                    writer.WriteValue(text);
                    return;
                }
            }
            catch (ArgumentException)
            {
            }
            writer.WriteValue("hex:" + Convert.ToHexString(value, 0, n));
        }
    }
}
