/*
 * One-byte custom UI command; CustomUICtl treats 5 as clear-all.
 */
using System.Runtime.InteropServices;

namespace Messager
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public class CustomUIRawData
    {
        public byte operate_type;
    }
}
