using System.Runtime.InteropServices;

/// <summary>
/// 比赛阶段：1 未开始，2、3 准备与自检，4 开赛倒计时，5 比赛中，6 结算
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public class CurrentProgress
{
    public byte curProgress;
    public bool isPaused;
}
