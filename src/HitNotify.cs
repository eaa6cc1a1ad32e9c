using System.Runtime.InteropServices;

/// <summary>
/// 受击通知：onHitType 1 为 17mm 弹丸，2 为 42mm 弹丸，4 为飞镖；armorNumber 为被击中的装甲编号
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public class HitNotify
{
    public byte robotId;
    public byte onHitType;
    public sbyte armorNumber;
}
