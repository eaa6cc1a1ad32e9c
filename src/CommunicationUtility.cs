/// <summary>
/// 机器人间交互数据（Communication）的收发方 ID。通信 ID 低于 0x100 的就是用户 ID（机器人 1–11、
/// 101–111 等）；学生电脑的通信 ID 是 0x100 加上它所接客户端的用户 ID（UserID.CLIENT1–CLIENT19），
/// 例如客户端 41 的学生电脑是 0x129。
/// </summary>
public class CommunicationUtility
{
    private const int STUDENT_ID_BASE = 0x100;

    /// <summary>
    /// 学生电脑的通信 ID 返回 CommunicationReceiveType.Student（3），其他 ID 返回 0
    /// </summary>
    public static int GetReceiverType(int id)
    {
        if (id > STUDENT_ID_BASE + UserID.CLIENT0 && id <= STUDENT_ID_BASE + UserID.CLIENT19)
        {
            return (int)CommunicationReceiveType.Student;
        }
        return 0;
    }

    /// <summary>
    /// 客户端用户 ID 与其学生电脑的通信 ID 互转：客户端 ID 得通信 ID，学生电脑的通信 ID 得客户端 ID，
    /// 其他 ID 原样返回
    /// </summary>
    public static int TransfromCommunicationID(int id)
    {
        if (id > UserID.CLIENT0 && id <= UserID.CLIENT19)
        {
            return STUDENT_ID_BASE + id;
        }
        if (GetReceiverType(id) == (int)CommunicationReceiveType.Student)
        {
            return id - STUDENT_ID_BASE;
        }
        return id;
    }
}
