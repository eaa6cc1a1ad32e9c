using System.Collections.Generic;

/// <summary>
/// The event loops of the main thread and of the worker threads, and the worker threads started
/// on them. MainLoop is pumped by GameManager every frame.
/// </summary>
public class ThreadPool
{
    public static readonly EventLoop MainLoop = new EventLoop();
    public static readonly EventLoop UINetLoop = new EventLoop();
    public static readonly EventLoop VideoPortLoop = new EventLoop();
    public static readonly EventLoop StudentPCLoop = new EventLoop();

    private static List<WorkerThread> m_threads = new List<WorkerThread>();

    public static void Start(WorkerThread thread)
    {
        m_threads.Add(thread);
        thread.Start();
    }

    /// <summary>
    /// 向各工作线程投递 1000 号事件并等待它们退出
    /// </summary>
    public static void Stop()
    {
        foreach (WorkerThread thread in m_threads)
        {
            thread.Stop(3000);
        }
        m_threads.Clear();
    }
}
