/*
 * Packed layout: a 2-byte command id followed by one Input_Device_Status_TC.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct TCCommunicationByteData
{
    public ushort cmd;
    public Input_Device_Status_TC input;
}
