/*
 * Main canvas that exposes itself through the static self in Awake and hides its blur overlay at
 * start.
 */
using UnityEngine;

/// <summary>
/// 主画布；高斯模糊层在过热等提示时盖住画面
/// </summary>
public class MainCanvas : MonoBehaviour
{
    public static MainCanvas self;
    public GameObject guassianBlur;

    void Awake()
    {
        self = this;
        guassianBlur.SetActive(false);
    }

    public void SetGuassianBlur(bool enable)
    {
        // Repeated calls with the current state do nothing.
        if (guassianBlur.activeSelf != enable)
        {
            guassianBlur.SetActive(enable);
        }
    }
}
