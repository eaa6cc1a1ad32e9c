using UnityEngine;

/// <summary>
/// 按名字取界面图片，图片放在 Resources/Sprites 下
/// </summary>
public class SpriteManager
{
    public static Sprite Get(string name)
    {
        return Resources.Load<Sprite>("Sprites/" + name);
    }

    /// <summary>
    /// The name is a format, e.g. Get("{0}_guard_avatar", "red") gives "red_guard_avatar".
    /// </summary>
    public static Sprite Get(string format, params object[] args)
    {
        return Get(string.Format(format, args));
    }
}
