/// <summary>
/// 主线程上的界面事件 ID
/// </summary>
public enum EventType
{
    UIBaseBeHit = 505,
}
