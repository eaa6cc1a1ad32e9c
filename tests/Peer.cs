using System;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

/// <summary>
/// A match server played by the test: it listens on 127.0.0.1 at the client's login port and
/// reads and writes frames of the client's own protocol. The client answers only while frames
/// run, so reads are awaited by running frames.
/// </summary>
public class Peer : IDisposable
{
    private readonly TcpListener m_listener = new TcpListener(IPAddress.Loopback, ClientDataManager.LOGIN_PORT);
    private readonly Task<TcpClient> m_accept;
    private TcpClient m_client;

    public Peer()
    {
        m_listener.Start();
        m_accept = m_listener.AcceptTcpClientAsync();
    }

    /// <summary>The next frame with this id; returns its payload, or null when the client closed.</summary>
    public byte[] Read(int protoid)
    {
        Task<byte[]> read = Task.Run(() => ReadFrame(protoid));
        ClientFixture.RunUntil(() => read.IsCompleted, 6f);
        return read.Result;
    }

    private byte[] ReadFrame(int protoid)
    {
        if (m_client == null)
        {
            m_client = m_accept.Result;
            m_client.GetStream().ReadTimeout = 5000;
        }
        int headSize = Marshal.SizeOf(typeof(ProtoClientHeader));
        while (true)
        {
            byte[] head = ReadBytes(headSize);
            if (head == null)
            {
                return null;
            }
            ProtoClientHeader header = (ProtoClientHeader)ProtoManager.BytesToStruct(head, 0, typeof(ProtoClientHeader));
            byte[] payload = ReadBytes(header.datalen);
            if (header.protoid == protoid)
            {
                return payload;
            }
        }
    }

    private byte[] ReadBytes(int count)
    {
        byte[] data = new byte[count];
        int n = 0;
        while (n < count)
        {
            int got = m_client.GetStream().Read(data, n, count - n);
            if (got == 0)
            {
                return null;
            }
            n += got;
        }
        return data;
    }

    public static byte[] Frame(int protoid, object proto)
    {
        byte[] payload = proto == null ? new byte[0] : ProtoManager.StructToBytes(proto);
        byte[] header = ProtoManager.StructToBytes(new ProtoClientHeader { prefix = 0xF1, protoid = (ushort)protoid, datalen = (ushort)payload.Length });
        byte[] frame = new byte[header.Length + payload.Length];
        header.CopyTo(frame, 0);
        payload.CopyTo(frame, header.Length);
        return frame;
    }

    public void Send(int protoid, object proto)
    {
        byte[] frame = Frame(protoid, proto);
        m_client.GetStream().Write(frame, 0, frame.Length);
    }

    public void Dispose()
    {
        m_listener.Stop();
        if (m_client != null)
        {
            m_client.Close();
        }
    }
}
