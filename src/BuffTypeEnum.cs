namespace GameNetStates
{
    /// <summary>
    /// 血包 buff，取值同 RobotBuffItem.BuffMode：36 可使用血包，37 血包使用中
    /// </summary>
    public enum BuffTypeEnum
    {
        CAN_USE_BLOOD_PACK_BUFF = RobotBuffItem.BuffMode.BloodPackUseBeforeBuff,
        COMMON_BLOOD_PACK_LIMIT_BUFF = RobotBuffItem.BuffMode.BloodPackUseIngBuff,
    }
}
