/// <summary>
/// ShowMessage.type：1 显示在战斗消息栏，2 显示为屏幕中央横幅
/// </summary>
public enum ShowMessageType
{
    MAIN_SCREEN = 1,
    MIDDLE_WINDOW = 2,
}
