/*
 * A fixed block of 22 RobotBaseDataSync entries, marshalled inline with no length prefix.
 */
using System.Runtime.InteropServices;

/// <summary>
/// 机器人基础数据，按 UserIDConvertor.GetRobotIndexByID 的下标排列
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public class ServerBaseSync
{
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 22)]
    public RobotBaseDataSync[] robotsBaseSyncData;
}
