/// <summary>
/// 2019 版图传串口（0x55 帧）的命令：T_V1_HEADER.cmd_set_id 的 Cmd_Id 和 Cmd_Set，以及接收方的
/// 设备类型和模块号。图传的应答沿用请求的命令号。
/// </summary>
public class Video2019Cmd
{
    /// <summary>
    /// 心跳：客户端每秒发一个空的 0x0061 帧，图传以同一命令号回 VideoHeartBeat
    /// </summary>
    public const int CMD_ID_HEART_BEAT = 0x0061;
    public const int CMD_ID_QUERY_COUNTRY_CODE = 0x0062; //查询国家码，回 COUNTRY_CODE_ACK
    public const int CMD_ID_SET_COUNTRY_CODE = 0x0063; //设置国家码，回 SET_COUNTRY_CODE_ACK
    public const int CMD_ID_SET_FREQ_ID = 0x0064; //设置跳频ID，回 SET_FREEQ_ID_ACK
    public const int CMD_ID_RESTART = 0x0065; //重启，回 RESTART_ACK
    public const int CMD_ID_RECV_CUSTOM_DATA = 0x0066; //图传转来的自定义数据
    /// <summary>
    /// Video2019ProtoIDConvertor has no case for this id, so GetProtoDefCmdID gives 0 for it.
    /// </summary>
    public const int CMD_ID_TC_INPUT_STATUS = 0x0067; //键鼠状态，负载是一个 0xA5 帧

    public enum UartCmdSetType
    {
        ROBOT_GO_2019 = 0x09,
    }

    public enum DEVICE_TYPE
    {
        VISION = 0x04,
    }

    public enum MODULE_ID_VISION_CMD_APP
    {
        RECEIVER_V3 = 0x03,
    }
}
