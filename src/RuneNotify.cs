using System.Runtime.InteropServices;

/// <summary>
/// 能量机关通知：runeId 22 属红方、23 属蓝方；state 1~3 大能量机关、4~6 小能量机关（可激活、激活中、已激活）
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public class RuneNotify
{
    public byte runeId;
    public byte state;
}
