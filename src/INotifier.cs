/// <summary>
/// Declares adding and removing delegates by id, posting, sending and clearing events.
/// </summary>
public interface INotifier
{
    void AddEvent(int id, System.Delegate del);
    void RemoveEvent(int id, System.Delegate del);
    void PostEvent(EventLoop loop, BaseEvent ev);
    void SendEvent(BaseEvent ev);
    void Clear();
}
