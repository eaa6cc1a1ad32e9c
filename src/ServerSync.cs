/*
 * Packed layout: three floats, then 2 TeamInfo and 22 RobotSyncData entries inline, in field
 * order; reordering fields changes the byte layout.
 */
using System.Runtime.InteropServices;

/// <summary>
/// 周期同步，也作为心跳；robotsSyncData 按 UserIDConvertor.GetRobotIndexByID 的下标排列
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public class ServerSync
{
    public float passTime;
    public float leftTime;
    public float 中心增益点冷却时间;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
    public TeamInfo[] teaminfo;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 22)]
    public RobotSyncData[] robotsSyncData;
}
