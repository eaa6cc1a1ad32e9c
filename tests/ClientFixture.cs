using System;
using System.Diagnostics;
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
