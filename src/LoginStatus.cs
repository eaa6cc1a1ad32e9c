/// <summary>
/// 登录状态（ClientDataManager.LoginStatus），取值同 ClientDataManager.LOGIN_STATUS_*
/// </summary>
public class LoginStatus
{
    public const int CONNECTED = 1;
    public const int Logined = 1;
}
