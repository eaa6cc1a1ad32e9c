/*
 * Exercises the client's TCP path against a loopback TcpListener that plays the server. ConnectTo
 * has UINetManager connect, accepts the socket and waits for the connect event that the network
 * thread posts on MainLoop. The tests check the bytes of an outgoing frame, the reassembly of
 * incoming frames across merged and split writes with stray bytes between them, the failure
 * message for a refused port, and that ConfigManager keeps the file's raw text. A test that opens
 * a connection closes it and waits for the close event, so the shared client is idle for the next
 * test.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;

/// <summary>
/// The event core and the network thread as UINetManager and UINetThread use them.
/// </summary>
[Collection("Client")]
public class EventCoreTests
{
    private static TcpClient ConnectTo(TcpListener listener)
    {
        // The listener was started on port 0, so the system chose a free port, which LocalEndpoint
        // gives back.
        UINetManager.Instance.Connect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
        TcpClient peer = listener.AcceptTcpClient();
        // WaitEvent drops every other event it takes off MainLoop, so events left from earlier
        // tests cannot satisfy it.
        ClientFixture.WaitEvent<ConnectClientTcpSuccssEvent>(e => true);
        return peer;
    }

    private static byte[] Concat(params byte[][] parts)
    {
        MemoryStream ms = new MemoryStream();
        foreach (byte[] p in parts)
        {
            ms.Write(p, 0, p.Length);
        }
        return ms.ToArray();
    }

    [Fact]
    public void SendProtoReachesThePeerAsHeaderAndPayload()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        using (TcpClient peer = ConnectTo(listener))
        {
            ClientDataManager.Instance.ClientUserID = 43;
            UINetManager.Instance.SendProto(ProtoDef.TuchuanSpeed, new byte[] { 1, 2, 3 });
            // Expected frame: 0xF1, the proto id, 0 and 3 (the three payload bytes), 0 and 43 (the
            // user id set above), a 0, then the payload, which makes ten bytes.
            byte[] got = new byte[10];
            peer.GetStream().ReadTimeout = 3000;
            int n = 0;
            while (n < got.Length)
            {
                // A stream Read can return fewer bytes than asked for, so the loop gathers until
                // all ten are in; ReadTimeout makes a missing byte fail after 3 s instead of
                // hanging.
                n += peer.GetStream().Read(got, n, got.Length - n);
            }
            Assert.Equal(new byte[] { 0xF1, ProtoDef.TuchuanSpeed, 0, 3, 0, 43, 0, 1, 2, 3 }, got);
            UINetManager.Instance.CloseConnect();
            ClientFixture.WaitEvent<CloseClientTcpSuccess>(e => true);
        }
        listener.Stop();
    }

    [Fact]
    public void FramesArriveInOrderWhateverTheirSplit()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        using (TcpClient peer = ConnectTo(listener))
        {
            byte[] a = Peer.Frame(ProtoDef.RuneNotify, new RuneNotify { runeId = 22, state = 4 });
            byte[] b = Peer.Frame(ProtoDef.RuneNotify, new RuneNotify { runeId = 23, state = 5 });
            byte[] c = Peer.Frame(ProtoDef.RuneNotify, new RuneNotify { runeId = 22, state = 6 });
            byte[] d = Peer.Frame(ProtoDef.ClientHeartBeatAck, null);
            NetworkStream s = peer.GetStream();
            // Frames a and b go out in one write, so the reader must cut two frames out of one
            // chunk.
            byte[] twoInOne = Concat(a, b);
            s.Write(twoInOne, 0, twoInOne.Length);
            // Only c's first four bytes go out, then a 100 ms pause, so the reader holds a partial
            // frame until the rest arrives.
            s.Write(c, 0, 4);
            s.Flush();
            System.Threading.Thread.Sleep(100);
            s.Write(c, 4, c.Length - 4);
            // Three bytes that do not start with 0xF1 come before d; the heartbeat ack must still
            // arrive after them.
            byte[] junk = Concat(new byte[] { 0x00, 0x13, 0x37 }, d);
            s.Write(junk, 0, junk.Length);

            int[] expected = { 22, 23, 22 };
            byte[] states = { 4, 5, 6 };
            // The three notifies must come out in the order sent, with the runeId 22, 23, 22 and
            // state 4, 5, 6 pairs kept together.
            for (int i = 0; i < 3; i++)
            {
                RecvProtoEvent ev = ClientFixture.WaitEvent<RecvProtoEvent>(e => e.id == ProtoDef.RuneNotify);
                RuneNotify notify = (RuneNotify)ev.proto;
                Assert.Equal(expected[i], notify.runeId);
                Assert.Equal(states[i], notify.state);
            }
            RecvProtoEvent last = ClientFixture.WaitEvent<RecvProtoEvent>(e => e.id == ProtoDef.ClientHeartBeatAck);
            // A frame sent with no payload arrives with a null proto.
            Assert.Null(last.proto);
            UINetManager.Instance.CloseConnect();
            ClientFixture.WaitEvent<CloseClientTcpSuccess>(e => true);
        }
        listener.Stop();
    }

    [Fact]
    public void ConnectingToAClosedPortPostsTheTcpFailure()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        // Stopping the listener leaves the port closed, so the connect is refused.
        listener.Stop();
        UINetManager.Instance.Connect("127.0.0.1", port);
        // The failure reaches MainLoop as a UILoginStatusEvent carrying this message.
        ClientFixture.WaitEvent<UILoginStatusEvent>(e => e.msg == "TCP连接失败");
    }

    [Fact]
    public void LoadConfigReadsTheFileAsItIsAndThrowsWhenItIsMissing()
    {
        string path = Path.Combine(UnityEngine.Application.streamingAssetsPath, "Config/ServerIP.txt");
        string shipped = File.ReadAllText(path);
        try
        {
            // The trailing space and newline are written on purpose; ServerIP must keep them.
            File.WriteAllText(path, "127.0.0.1 \n");
            ConfigManager.Instance.LoadConfig();
            Assert.Equal("127.0.0.1 \n", ConfigManager.Instance.ServerIP);
            File.Delete(path);
            // Assert.Throws needs exactly System.Exception, not a subclass such as
            // FileNotFoundException.
            Assert.Throws<Exception>(() => ConfigManager.Instance.LoadConfig());
        }
        finally
        {
            // Writing back the shipped file and reloading it leaves the shared client with its
            // normal server address.
            File.WriteAllText(path, shipped);
            ConfigManager.Instance.LoadConfig();
        }
    }
}
