using UnityEngine;

/// <summary>
/// Holds the same four clip slots as AudioPlayer, with no behaviour of its own.
/// </summary>
public class BGMusic : MonoBehaviour
{
    public AudioClip Music_3min; //3:00开始游戏开始战斗
    public AudioClip Music_Game;// 1s 预热 开始 倒计时
    public AudioClip Music_Validate;// 5s 验票
    public AudioClip Music_CountDown;// 5s 倒数

    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
