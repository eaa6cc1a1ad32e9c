/*
 * Maps robot IDs to sync-array indices and client IDs to robot IDs, and converts text to and from
 * GB2312 bytes carried as Base64. Every method is static and stateless apart from the shared
 * encoding.
 */
using System;
using System.Text;

/// <summary>
/// 机器人 ID、同步数组下标、客户端 ID 之间的换算，以及性能类型文本（GB2312）与 Base64 的互转
/// </summary>
public class UserIDConvertor
{
    private static Encoding gb2312 = Encoding.GetEncoding("GB2312");

    /// <summary>
    /// 同步数组下标：红方 1~11 为 0~10，蓝方 101~111 为 11~21，其他为 -1
    /// </summary>
    public static int GetRobotIndexByID(int robotId)
    {
        if (robotId >= RobotUserID.ROBOT_RED1 && robotId < RobotUserID.ROBOT_REDMAX)
        {
            return robotId - RobotUserID.ROBOT_RED1;
        }
        if (robotId >= RobotUserID.ROBOT_BLUE1 && robotId < RobotUserID.ROBOT_BLUEMAX)
        {
            // Blue indices follow the red ones: with the documented ranges, ID 101 gives 0 + 12 -
            // 1 = 11.
            return robotId - RobotUserID.ROBOT_BLUE1 + RobotUserID.ROBOT_REDMAX - 1;
        }
        return -1;
    }

    /// <summary>
    /// 客户端 ID 对应的机器人 ID：UserID.CLIENT_RED1~6 为 1~6，CLIENT_BLUE1~6 为 101~106，其他为 0
    /// </summary>
    public static int GetRobotIDbyClientID(int clientId)
    {
        if (clientId >= UserID.CLIENT_RED1 && clientId <= UserID.CLIENT_RED6)
        {
            return clientId - UserID.CLIENT_RED1 + RobotUserID.ROBOT_RED1;
        }
        if (clientId >= UserID.CLIENT_BLUE1 && clientId <= UserID.CLIENT_BLUE6)
        {
            return clientId - UserID.CLIENT_BLUE1 + RobotUserID.ROBOT_BLUE1;
        }
        // An unmatched client gives 0 here, not the -1 that GetRobotIndexByID returns.
        return 0;
    }

    public static string GetGB2312FromBase64(string base64)
    {
        // Throws on input that is not valid Base64.
        return gb2312.GetString(Convert.FromBase64String(base64));
    }

    public static string GetBase64FromStr(string str)
    {
        return Convert.ToBase64String(gb2312.GetBytes(str));
    }
}
