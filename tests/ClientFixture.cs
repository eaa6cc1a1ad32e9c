using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using Talrazo;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The client as the program starts it: the engine stand-in boots GameManager once for all tests.
/// </summary>
public class ClientFixture : IDisposable
{
    /// <summary>Exceptions logged in the first frames after the start.</summary>
    public readonly int StartExceptions;

    public ClientFixture()
    {
        Player.Boot(typeof(GameManager));
        Player.Wait(0.5f);
        StartExceptions = Player.Exceptions.Count;
    }

    public void Dispose()
    {
        Player.Quit();
    }

    /// <summary>
    /// Starts the program itself, fresh, in a process of its own in this folder; what it prints is
    /// added to output.
    /// </summary>
    public static Process StartProgram(StringBuilder output)
    {
        string exe = Path.Combine(AppContext.BaseDirectory, "Program.dll");
        ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + exe + "\"") { RedirectStandardInput = true, RedirectStandardOutput = true };
        Process client = Process.Start(start);
        client.OutputDataReceived += (s, e) => { lock (output) { output.AppendLine(e.Data); } };
        client.BeginOutputReadLine();
        return client;
    }

    /// <summary>
    /// Takes events off MainLoop, without running frames, until one matches; the others are dropped.
    /// </summary>
    public static T WaitEvent<T>(Func<T, bool> match, int timeoutMs = 3000) where T : BaseEvent
    {
        Stopwatch watch = Stopwatch.StartNew();
        while (watch.ElapsedMilliseconds < timeoutMs)
        {
            BaseEvent ev = ThreadPool.MainLoop.GetEvent();
            if (ev is T t && match(t))
            {
                return t;
            }
            if (ev == null)
            {
                System.Threading.Thread.Sleep(5);
            }
        }
        throw new TimeoutException("no " + typeof(T).Name + " on MainLoop");
    }

    /// <summary>
    /// Logs in through the settings panel with seat option N (0-5 RED1-6, 6-11 BLUE1-6), the peer
    /// answering as the server, and closes the panel.
    /// </summary>
    public static void LogIn(Peer peer, int option)
    {
        string panel = "MainCanvas/BattlePanel/panel_1/SettingPanel(Clone)";
        if (GameObject.Find(panel) == null)
        {
            Player.Execute("key P");
        }
        Player.Execute("select " + panel + "/combobox " + option);
        Player.Execute("click " + panel + "/login");
        peer.Read(ProtoDef.LoginClientReq);
        peer.Send(ProtoDef.LoginClientAck, new ClientLoginAck { result = 0 });
        RunUntil(() => ClientDataManager.Instance.LoginStatus == 1);
        Player.Execute("key Escape");
    }

    /// <summary>
    /// Runs frames as fast as they go for the given game time, the server's heartbeat acks keeping
    /// the login.
    /// </summary>
    public static void Pass(Peer peer, float seconds)
    {
        for (float t = 0; t < seconds; t += 1)
        {
            peer.Send(ProtoDef.ClientHeartBeatAck, null);
            System.Threading.Thread.Sleep(30);
            Player.Wait(Math.Min(1, seconds - t));
        }
    }

    /// <summary>
    /// Runs frames in real time for the given seconds.
    /// </summary>
    public static void Run(float seconds)
    {
        bool realtime = Player.realtime;
        Player.realtime = true;
        Player.Wait(seconds);
        Player.realtime = realtime;
    }

    /// <summary>
    /// Runs frames in real time until the condition holds.
    /// </summary>
    public static void RunUntil(Func<bool> condition, float seconds = 3f)
    {
        bool realtime = Player.realtime;
        Player.realtime = true;
        try
        {
            for (int i = 0; i < seconds / Time.FrameTime && !condition(); i++)
            {
                Player.Step();
            }
        }
        finally
        {
            Player.realtime = realtime;
        }
        Assert.True(condition(), "condition not met in " + seconds + " s");
    }
}

[CollectionDefinition("Client")]
public class ClientCollection : ICollectionFixture<ClientFixture>
{
}
