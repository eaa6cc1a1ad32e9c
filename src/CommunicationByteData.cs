/*
 * Fixed 128-byte payload, decoded for protocols 52 and 2007, sent as 53.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public class CommunicationByteData
{
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
    public byte[] data;
}
