/*
 * Holds one penalty notice, byte-packed in field order: four single bytes, then three 4-byte ints,
 * for 16 bytes in total.
 */
using System.Runtime.InteropServices;

/// <summary>
/// 判罚通知：type 为判罚等级，leftcredit 为剩余警告积分
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public class WarningNotify
{
    public byte robotID;
    public byte team;
    public byte type;
    public byte leftcredit;
    public int hpChangePercent;
    public int maskTimeSelf;
    public int maskTimeOthers;
}
