/// <summary>
/// 比赛阶段，取值同 GameProgressType
/// </summary>
public enum GameProgress_e
{
    Fight = GameProgressType.BATTLE,
}
