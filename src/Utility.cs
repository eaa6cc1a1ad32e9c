/// <summary>
/// 通用小工具
/// </summary>
public class Utility
{
    /// <summary>
    /// 该机器人的 buff 插槽中是否有 buffId
    /// </summary>
    public static bool CheckBuffExist(int robotId, int buffId)
    {
        foreach (BuffItem slot in ClientDataManager.Instance.robotsData[robotId].buffSlots)
        {
            if (slot.buffId == buffId)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 红方 1~11 为 1，蓝方 101~111 为 2，其他为 0
    /// </summary>
    public static byte GetTeamByRobotId(int robotId)
    {
        if (robotId >= RobotUserID.ROBOT_RED1 && robotId < RobotUserID.ROBOT_REDMAX)
        {
            return TeamIDType.TeamRed;
        }
        if (robotId >= RobotUserID.ROBOT_BLUE1 && robotId < RobotUserID.ROBOT_BLUEMAX)
        {
            return TeamIDType.TeamBlue;
        }
        return 0;
    }

    /// <summary>
    /// Drops the NUL padding and spaces around a name received from the server; null gives "".
    /// </summary>
    public static string TrimString(string str)
    {
        if (str == null)
        {
            return "";
        }
        return str.Trim('\0', ' ');
    }
}
