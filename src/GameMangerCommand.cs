using System.Runtime.InteropServices;

/// <summary>
/// 裁判命令文本，len 为 cmd 中的有效字节数
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public class GameMangerCommand
{
    public byte len;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
    public byte[] cmd;
}
