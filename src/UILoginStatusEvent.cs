/// <summary>
/// 登录状态消息，SettingPanel_Login 按 msg 原文匹配："登录成功"、"登录角色已存在"、"服务器拒绝"、
/// "未知错误"、"TCP连接失败"
/// </summary>
public class UILoginStatusEvent : BaseEvent
{
    public string msg;
    public readonly int protoid = 503;

    public UILoginStatusEvent(string _msg)
        : base(503)
    {
        msg = _msg;
    }
}
