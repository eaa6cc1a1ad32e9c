/// <summary>
/// 登录状态（ClientDataManager.LoginStatus），取值同 ClientDataManager.LOGIN_STATUS_*
/// </summary>
public class RobotLoginStatus
{
    public const int CANCELED = 0;
    public const int LOGINED = 1;
}
