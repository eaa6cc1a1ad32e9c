/*
 * Packed six-byte header of command, sender and receiver ids; CommunicationUtility converts those
 * ids.
 */
using System.Runtime.InteropServices;

/// <summary>
/// 机器人间交互数据的头部，位于 CommunicationByteData.data 的开头
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct Communication
{
    public ushort cmd;
    public ushort senderid;
    public ushort receiverid;
}
