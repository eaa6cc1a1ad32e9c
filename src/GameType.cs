/// <summary>
/// 操作模式（ClientDataManager.gamemode）：2 自由飞行模式
/// </summary>
public enum GameType
{
    UAV = 2,
}
