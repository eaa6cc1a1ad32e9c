using System;

/// <summary>
/// 0xA5 帧编码（学生电脑串口，以及经图传发给机器人的键鼠数据）。多字节数都是低字节在前：
///   0      0xA5
///   1–2    数据长度 n：命令号之后、CRC16 之前的字节数
///   3      包序号，每帧加一
///   4      CRC8，校验第 0–3 字节
///   5–6    命令号
///   7…     数据，n 字节
///   最后 2 字节  CRC16，校验之前的全部字节
/// 消息的前两个字节就是命令号（TCCommunicationByteData.cmd；CommunicationByteData.data 以
/// Communication.cmd 开头），其余是数据，所以帧长是消息长加 7。
/// </summary>
public class CommunicationCompiler
{
    private static byte m_seq = 0;
    private static object m_lockSeq = new object();

    /// <summary>
    /// 把 proto 编成一个完整的 0xA5 帧，帧尾的 CRC16 在内
    /// </summary>
    public static byte[] Encoder_A5(object proto)
    {
        byte[] msg = ProtoManager.StructToBytes(proto);
        int data_len = msg.Length - 2;
        byte[] package = new byte[msg.Length + 7];

        package[0] = 0xA5;
        package[1] = (byte)(data_len & 0xFF);
        package[2] = (byte)((data_len >> 8) & 0xFF);
        lock (m_lockSeq)
        {
            package[3] = m_seq++;
        }
        package[4] = CRCCheck_VideoSerialPort.GetCRC8(package, 4);

        Array.Copy(msg, 0, package, 5, msg.Length);

        ushort crc = CRCCheck_VideoSerialPort.GetCRC16(package, package.Length - 2);
        package[package.Length - 2] = (byte)(crc & 0xFF);
        package[package.Length - 1] = (byte)((crc >> 8) & 0xFF);
        return package;
    }

    /// <summary>
    /// 与 Encoder_A5 相同的帧：Encoder_A5 的帧已经带着帧尾 CRC16
    /// </summary>
    public static byte[] Encoder_A5_WithTail(object proto)
    {
        return Encoder_A5(proto);
    }
}
