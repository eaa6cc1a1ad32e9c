/// <summary>
/// 图传命令号（Video2019Cmd.CMD_ID_*）与协议号（ProtoDef.CMD_ID_*）互转。没有对应时返回 0。
/// </summary>
public class Video2019ProtoIDConvertor
{
    /// <summary>
    /// 收到的图传命令号 -> ProtoDef 协议号
    /// </summary>
    public static int GetProtoDefCmdID(int cmdid)
    {
        // Six of the seven Video2019Cmd commands map here; CMD_ID_TC_INPUT_STATUS (0x0067) has no
        // case, so it gives 0 like any unknown number.
        switch (cmdid)
        {
            case Video2019Cmd.CMD_ID_HEART_BEAT:
                return ProtoDef.CMD_ID_HEART_BEAT;
            case Video2019Cmd.CMD_ID_QUERY_COUNTRY_CODE:
                return ProtoDef.CMD_ID_QUERY_COUNTRY_CODE;
            case Video2019Cmd.CMD_ID_SET_COUNTRY_CODE:
                return ProtoDef.CMD_ID_SET_COUNTRY_CODE;
            case Video2019Cmd.CMD_ID_SET_FREQ_ID:
                return ProtoDef.CMD_ID_SET_FREQ_ID;
            case Video2019Cmd.CMD_ID_RESTART:
                return ProtoDef.CMD_ID_RESTART;
            case Video2019Cmd.CMD_ID_RECV_CUSTOM_DATA:
                return ProtoDef.CMD_ID_RECV_CUSTOM_DATA;
        }
        // Example: 0x0066 gives ProtoDef.CMD_ID_RECV_CUSTOM_DATA, while 0x0067 or 0x0000 reach
        // this line and give 0.
        return 0;
    }

    /// <summary>
    /// 要发的 ProtoDef 协议号 -> 图传命令号（自定义数据只收不发）
    /// </summary>
    public static int GetVideoCmdID(int protoid)
    {
        // This mirrors GetProtoDefCmdID without RECV_CUSTOM_DATA, so that ID and any other
        // unlisted one give 0 here.
        switch (protoid)
        {
            case ProtoDef.CMD_ID_HEART_BEAT:
                return Video2019Cmd.CMD_ID_HEART_BEAT;
            case ProtoDef.CMD_ID_QUERY_COUNTRY_CODE:
                return Video2019Cmd.CMD_ID_QUERY_COUNTRY_CODE;
            case ProtoDef.CMD_ID_SET_COUNTRY_CODE:
                return Video2019Cmd.CMD_ID_SET_COUNTRY_CODE;
            case ProtoDef.CMD_ID_SET_FREQ_ID:
                return Video2019Cmd.CMD_ID_SET_FREQ_ID;
            case ProtoDef.CMD_ID_RESTART:
                return Video2019Cmd.CMD_ID_RESTART;
        }
        // A round trip through both methods returns the starting ID for each of the five commands
        // listed in both switches.
        return 0;
    }
}
