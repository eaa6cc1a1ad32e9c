/// <summary>
/// 机器人类型，取值同 RobotType
/// </summary>
public class Class
{
    /// <summary>
    /// Each constant is a compile-time copy of a RobotType value, so these compile only while those
    /// values are byte-sized constants.
    /// </summary>
    public const byte ROBOT_INFANTRY = RobotType.INFANTRY;
    public const byte ROBOT_HERO = RobotType.HERO;
    public const byte ROBOT_SAPPER = RobotType.SAPPER;
    public const byte ROBOT_GUARD = RobotType.GUARD;
    public const byte ROBOT_PLANE = RobotType.AIRPLANE;
    public const byte ROBOT_LAUNCHER = RobotType.MISSILE_LAUNCHER;
    public const byte ROBOT_OUTPOST = RobotType.OUTPOST;
}
