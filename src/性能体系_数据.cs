using System.Runtime.InteropServices;

/// <summary>
/// 性能类型为 GB2312 文本的 Base64
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct 性能体系_数据
{
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
    public string 性能类型;
}
