using System.Runtime.InteropServices;

/// <summary>
/// 超限通知，type 见 OVERLIMITTYPE
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public class OverLimitNotify
{
    public byte robotId;
    public byte type;
}
