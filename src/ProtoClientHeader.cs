/*
 * Seven-byte network frame header; Pack = 1 leaves no padding, so the struct's bytes match the
 * wire layout.
 */
using System.Runtime.InteropServices;

/// <summary>
/// 网络帧头，7 字节：0xF1 起始字节、协议号、负载长度、发送者与接收者 ID，其后紧跟负载
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct ProtoClientHeader
{
    public byte prefix;
    public ushort protoid;
    public ushort datalen;
    public byte sender_id;
    public byte receiver_id;
}
