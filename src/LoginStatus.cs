/// <summary>
/// 登录状态（ClientDataManager.LoginStatus），取值同 ClientDataManager.LOGIN_STATUS_*
/// </summary>
public class LoginStatus
{
    /// <summary>
    /// Both constants take the value LOGIN_STATUS_LOGINED, so a test against either matches the
    /// same status.
    /// </summary>
    public const int CONNECTED = ClientDataManager.LOGIN_STATUS_LOGINED;
    public const int Logined = ClientDataManager.LOGIN_STATUS_LOGINED;
}
