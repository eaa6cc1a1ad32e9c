/// <summary>
/// 事件基类：id 决定由哪些处理函数接收（EventLoop 以 id 为键保存处理函数）。
/// </summary>
public class BaseEvent
{
    public int id;

    public BaseEvent(int _id)
    {
        id = _id;
    }
}
