/// <summary>
/// 比赛阶段，取值同 GameProgressType
/// </summary>
public class GameStatus
{
    public const int Gaming = GameProgressType.BATTLE;
}
