/*
 * Dart launch station control request; Pack = 1 makes its three byte fields marshal to exactly
 * three bytes.
 */
using System.Runtime.InteropServices;

/// <summary>
/// 飞镖发射站控制：controlCode 0 发射，1 切换目标
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public class SiloCtrlReq
{
    public byte teamid;
    public byte controlCode;
    public byte target;
}
