/*
 * Acts on custom UI commands; only operate_type 5 changes anything, destroying every child of this
 * object.
 */
using UnityEngine;

namespace Messager
{
    /// <summary>
    /// 自定义 UI 画布：机器人发来的自定义图形画在其下；operate_type 5 清除全部图形
    /// </summary>
    public class CustomUICtl : MonoBehaviour
    {
        public void DrawCustomUI(CustomUIRawData data, byte[] graphic)
        {
            if (data.operate_type == 5)
            {
                foreach (Transform child in transform)
                {
                    // Destroy is deferred to frame end, so this enumeration stays valid.
                    Destroy(child.gameObject);
                }
            }
        }
    }
}
