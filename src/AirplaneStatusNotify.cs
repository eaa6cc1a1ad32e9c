/*
 * Packed air-support status message, decoded by ProtoDef from protocol 22 and read field by field
 * with no padding.
 */
using System.Runtime.InteropServices;

/// <summary>
/// 空中支援状态，robotid 为 6（红方）或 106（蓝方）
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public class AirplaneStatusNotify
{
    public byte robotid;
    public float energy;
    public bool isFire;
    public int curbullet;
    public int maxbullet;
    public int fixshoottime;
    public int curshoottime;
    public int cdleft;
    public int countleft;
}
