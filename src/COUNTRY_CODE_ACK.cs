/*
 * One-byte reply decoded for serial command 2002.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct COUNTRY_CODE_ACK
{
    public byte country_code;
}
