/*
 * Protocol 6 payload of four ints; StructToBytes zero-pads a shorter array.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public class ClientVersion
{
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
    public int[] version;
}
