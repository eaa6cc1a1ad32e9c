using System.Runtime.InteropServices;

/// <summary>
/// 服务器文字消息，msg 为 UTF-8，type 见 ShowMessageType
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public class ShowMessage
{
    public sbyte type;
    public byte color;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
    public byte[] msg;
}
