using System.Runtime.InteropServices;

/// <summary>
/// buffId 为 0 表示空插槽
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct BuffItem
{
    public byte buffId;
    public float cdTime;
}
