using System.Runtime.InteropServices;

/// <summary>
/// 停机坪同步，envId 24 为红方、25 为蓝方
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public class AirportSync
{
    public byte envId;
}
