/// <summary>
/// 基地免伤 buff，取值同 BuffID.BuffID_InCincibilityForever
/// </summary>
public enum BuffType
{
    IMMUNITY_BASE_HP_DEDUCTION = BuffID.BuffID_InCincibilityForever,
}
