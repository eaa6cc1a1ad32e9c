/// <summary>
/// Sent when a mark is placed. Every enemy tile whose id differs from robotid clears its border,
/// text and marker; robotid is the marked enemy robot, or 0 for a mark on the map itself.
/// </summary>
public class RightClieckMapEvent : BaseEvent
{
    public int robotid;

    public RightClieckMapEvent()
        : base(325)
    {
    }
}
