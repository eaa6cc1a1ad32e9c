using System.Threading;

/// <summary>
/// A background thread that runs WorkerProc, which serves the events of its loop until it takes
/// event 1000.
/// </summary>
public abstract class WorkerThread
{
    protected EventLoop m_loop;
    private Thread m_thread;

    public WorkerThread(EventLoop loop)
    {
        m_loop = loop;
    }

    protected abstract void WorkerProc();

    public void Start()
    {
        m_thread = new Thread(WorkerProc);
        m_thread.IsBackground = true;
        m_thread.Start();
    }

    /// <summary>
    /// 投递 1000 号事件并等待线程退出，超时返回 false
    /// </summary>
    public bool Stop(int timeout)
    {
        m_loop.PostEvent(new BaseEvent(1000));
        return m_thread == null || m_thread.Join(timeout);
    }
}
