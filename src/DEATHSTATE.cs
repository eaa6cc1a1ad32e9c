namespace Proto
{
    /// <summary>
    /// 死亡子状态（RobotStatus.deathSubState）：200 受伤害死亡、等待复活，400 被裁判系统关闭
    /// </summary>
    public enum DEATHSTATE
    {
        DeathRevire = 200,
        DeathSystemKill = 400,
    }
}
