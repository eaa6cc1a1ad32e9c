/// <summary>
/// Event 504 carrying one text message; protoid repeats the id.
/// </summary>
public class UIShowMessageEvent : BaseEvent
{
    public string msg;
    public readonly int protoid = 504;

    public UIShowMessageEvent(string _msg)
        : base(504)
    {
        msg = _msg;
    }
}
