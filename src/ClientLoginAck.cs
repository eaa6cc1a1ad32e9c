/*
 * Login answer read by UILoginManager.OnLoginAck, which closes the connection on any nonzero
 * result.
 */
using System.Runtime.InteropServices;

namespace Talrazo
{
    /// <summary>
    /// 登录回包：0 成功，1 角色已存在，其他为服务器拒绝
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public class ClientLoginAck
    {
        public int result;
    }
}
