/// <summary>
/// 红蓝双方机器人 ID 范围，同 RobotUserID
/// </summary>
public enum GameObjLayer
{
    RedBegin = RobotUserID.ROBOT_RED1,
    RedEnd = RobotUserID.ROBOT_RED11,
    BlueBegin = RobotUserID.ROBOT_BLUE1,
    BlueEnd = RobotUserID.ROBOT_BLUE11,
}
