using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// One event queue with its handlers. PostEvent may be called from any thread and only queues the
/// event; the thread that owns the loop takes events with GetEvent and dispatches them with
/// SendEvent. Handlers are Action&lt;T&gt; delegates keyed by event id, and each is called with the
/// concrete event.
/// </summary>
public class EventLoop
{
    private readonly Dictionary<int, List<Delegate>> m_handlers = new Dictionary<int, List<Delegate>>();
    private readonly Queue<BaseEvent> m_queue = new Queue<BaseEvent>();
    private readonly object m_lock = new object();

    public void AddEvent(int id, Delegate del)
    {
        lock (m_handlers)
        {
            List<Delegate> list;
            if (!m_handlers.TryGetValue(id, out list))
            {
                list = new List<Delegate>();
                m_handlers.Add(id, list);
            }
            list.Add(del);
        }
    }

    public void RemoveEvent(int id, Delegate del)
    {
        lock (m_handlers)
        {
            List<Delegate> list;
            if (m_handlers.TryGetValue(id, out list))
            {
                list.Remove(del);
            }
        }
    }

    /// <summary>
    /// 线程安全：只入队，由拥有此循环的线程稍后处理
    /// </summary>
    public void PostEvent(BaseEvent ev)
    {
        lock (m_lock)
        {
            m_queue.Enqueue(ev);
        }
    }

    /// <summary>
    /// Dispatches at once, on the calling thread, to every handler of ev.id in registration order.
    /// A handler added or removed meanwhile takes effect from the next event. A handler that throws
    /// is logged, and the handlers after it still get the event.
    /// </summary>
    public void SendEvent(BaseEvent ev)
    {
        Delegate[] handlers;
        lock (m_handlers)
        {
            List<Delegate> list;
            if (!m_handlers.TryGetValue(ev.id, out list))
            {
                return;
            }
            handlers = list.ToArray();
        }
        foreach (Delegate del in handlers)
        {
            try
            {
                del.DynamicInvoke(ev);
            }
            catch (TargetInvocationException e)
            {
                UnityEngine.Debug.LogException(e.InnerException);
            }
        }
    }

    /// <summary>
    /// 取出队首事件，队列为空时返回 null
    /// </summary>
    public BaseEvent GetEvent()
    {
        lock (m_lock)
        {
            return m_queue.Count > 0 ? m_queue.Dequeue() : null;
        }
    }

    public void ClearEventQueue()
    {
        lock (m_lock)
        {
            m_queue.Clear();
        }
    }
}
