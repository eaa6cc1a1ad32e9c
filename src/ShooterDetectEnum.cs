/// <summary>
/// RobotModuleStatus.shooterDetect 的下标：英雄的 42mm 发射机构为 1
/// </summary>
public enum ShooterDetectEnum
{
    BIG = 1,
}
