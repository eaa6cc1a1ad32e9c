/// <summary>
/// 增益 buff，取值同 BuffID：加血 3、冷却加速 17、无敌 20
/// </summary>
public enum BuffCusType
{
    BstHpUP = BuffID.BuffID_AddHPStatPCT_LV1,
    BstFireUp = BuffID.BuffID_AccCoolRatePCT,
    BstInvincible = BuffID.BuffID_InCincibilityInTime,
}
