/// <summary>
/// 比赛阶段，取值同 GameProgressType：4 开赛倒计时，6 比赛结算，7 比赛确认
/// </summary>
public enum CurGameProgress
{
    BEFORESTART = GameProgressType.FREEZE,
    RESULTING = GameProgressType.BATTLE_VALIDATE,
    RESULTDELAY = GameProgressType.BATTLE_CONFIRM,
}
