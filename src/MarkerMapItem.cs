/*
 * Map marker view: SetIcon loads the sprite named "MapMark_" plus the mode's enum name from
 * SpriteManager, and the two setters write the labels directly.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 地图上的一个标记：图标随标记模式变化，文字标记在图标上显示字母，下方显示坐标
/// </summary>
public class MarkerMapItem : MonoBehaviour
{
    public Image icon;
    public Text iconText;
    public Text positionText;

    public void SetIcon(MarkMapMode mode)
    {
        icon.sprite = SpriteManager.Get("MapMark_" + mode);
    }

    public void SetIconText(string text)
    {
        iconText.text = text;
    }

    public void SetPositionText(string text)
    {
        positionText.text = text;
    }
}
