using System.Runtime.InteropServices;

namespace Talrazo
{
    /// <summary>
    /// 登录请求：seat 为机器人 ID（红方 1~6，蓝方 101~106），name 如 "RED3"
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public class ClientLoginReq
    {
        public byte seat;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string name;
    }
}
