/*
 * Packed wire layout: two bytes then two 4-byte ints, 10 bytes in all.
 */
using System.Runtime.InteropServices;

/// <summary>
/// 能量机关同步：time 为激活剩余时间，availble_countdown 为可激活倒计时
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public class RuneSync
{
    public byte runeId;
    public byte state;
    public int time;
    public int availble_countdown;
}
