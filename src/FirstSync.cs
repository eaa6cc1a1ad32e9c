/*
 * Protocol 8 message: progress with pause flag, then 22 RobotStatusNotify entries, then the court
 * yaw offset float, all packed.
 */
using System.Runtime.InteropServices;

/// <summary>
/// 登录后的首次同步；robotstatus 按 UserIDConvertor.GetRobotIndexByID 的下标排列
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public class FirstSync
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct BattleFirstData
    {
        public byte progress;
        public bool isPaused;
    }

    public BattleFirstData battleFirstData;
    /// <summary>
    /// BytesToStruct zero-fills bytes a short message lacks, so trailing entries then read as zero.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 22)]
    public RobotStatusNotify[] robotstatus;
    public float courtYawOffset;
}
