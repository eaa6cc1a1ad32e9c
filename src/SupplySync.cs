using System.Runtime.InteropServices;

/// <summary>
/// 补给站同步，supplyId 为 ClientDataManager.supplyStatus 的下标（1~4）
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public class SupplySync
{
    public byte supplyId;
    public int usableBullets;
}
