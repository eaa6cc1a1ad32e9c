/*
 * Protocol 45 request: a client id byte, two fixed 64-byte ANSI text fields and a flag byte, 130
 * bytes on the wire.
 */
using System.Runtime.InteropServices;

namespace Talrazo
{
    /// <summary>
    /// 性能类型与目标类型均为 GB2312 文本的 Base64
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public class C2S_性能体系_Req_设置性能类型
    {
        public byte clientid;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string 性能类型;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string 目标类型;
        public byte 是否设置副武器;
    }
}
