using System.Runtime.InteropServices;

/// <summary>
/// 图传心跳：18 组，每组 3 字节，依次为通道号和小端序的通道数据，通道号 255 表示空
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct VideoHeartBeat
{
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 54)]
    public byte[] heart_beat_data;
}
