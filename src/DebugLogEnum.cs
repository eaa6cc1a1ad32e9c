/// <summary>
/// 日志分类，输出时作为前缀
/// </summary>
public enum DebugLogEnum
{
    GAMESERVICE,
    BLINK,
}
