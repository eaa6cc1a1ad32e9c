using System.Runtime.InteropServices;

namespace Talverix.Protocol
{
    /// <summary>
    /// 发射通知：bullet_type 1 为 17mm，2 为 42mm
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public class WeaponFireNotify
    {
        public byte robotid;
        public byte bullet_type;
    }
}
