using System.Runtime.InteropServices;

/// <summary>
/// 结算信息：winner 1 红方、2 蓝方、3 平局
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public class ResultDataInfo
{
    public byte winner;
    public byte gameOverReasonID;
    public int total_round;
    public long GameID;
}
