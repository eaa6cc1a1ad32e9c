/// <summary>
/// 红蓝双方机器人 ID 范围，同 RobotUserID
/// </summary>
public enum GameObjLayer
{
    RedBegin = 1,
    RedEnd = 11,
    BlueBegin = 101,
    BlueEnd = 111,
}
