/*
 * Holds one video link status report, byte-packed: a 1-byte client ID, then four 4-byte ints, for
 * 17 bytes.
 */
using System.Runtime.InteropServices;

/// <summary>
/// 图传链路状态，登录后每 0.5 秒上报一次
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public class vtm_speed_sync
{
    public byte clientid;
    public int current_tx_temperature;
    public int current_freq;
    public int tx_connect;
    public int current_speed_rate;
}
