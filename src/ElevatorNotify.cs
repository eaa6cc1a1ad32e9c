/*
 * Protocol 39 message carrying one 32-bit state value.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public class ElevatorNotify
{
    public uint state;
}
