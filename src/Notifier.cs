using System;
using System.Collections.Generic;

/// <summary>
/// One subscriber's handlers on one loop. Clear removes what this notifier added, and leaves the
/// other subscribers' handlers on the loop.
/// </summary>
public class Notifier : INotifier
{
    private EventLoop m_loop;
    private List<KeyValuePair<int, Delegate>> m_handlers = new List<KeyValuePair<int, Delegate>>();

    public Notifier(EventLoop loop)
    {
        m_loop = loop;
    }

    public void AddEvent(int id, Delegate del)
    {
        m_handlers.Add(new KeyValuePair<int, Delegate>(id, del));
        m_loop.AddEvent(id, del);
    }

    public void RemoveEvent(int id, Delegate del)
    {
        m_handlers.Remove(new KeyValuePair<int, Delegate>(id, del));
        m_loop.RemoveEvent(id, del);
    }

    public void PostEvent(EventLoop loop, BaseEvent ev)
    {
        loop.PostEvent(ev);
    }

    /// <summary>
    /// Reaches every handler of ev.id on the loop, not only this notifier's.
    /// </summary>
    public void SendEvent(BaseEvent ev)
    {
        m_loop.SendEvent(ev);
    }

    public void Clear()
    {
        foreach (KeyValuePair<int, Delegate> pair in m_handlers)
        {
            m_loop.RemoveEvent(pair.Key, pair.Value);
        }
        m_handlers.Clear();
    }
}
