/// <summary>
/// 己方基地受击，地图上的基地闪烁；teamid 1 为红方，2 为蓝方
/// </summary>
public class UIBaseBeHitEvent : BaseEvent
{
    public byte teamid;

    public UIBaseBeHitEvent(byte _teamid)
        : base((int)EventType.UIBaseBeHit)
    {
        teamid = _teamid;
    }
}
