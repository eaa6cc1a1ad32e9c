/// <summary>
/// 死亡子状态（RobotStatus.deathSubState）：200 等待复活，500 判罚下场
/// </summary>
public enum RobotStatusSub
{
    WaitReviveState_SW = 200,
    DeathNormal_XJ = 500,
}
