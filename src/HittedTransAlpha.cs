/*
 * Animates an Image's alpha, held as current on a 0 to 100 scale and moving at speed per second.
 * On reaching 100 it turns to fading out, and on falling below 0 it destroys its own GameObject,
 * so each marker plays only once. Start and OnDestroy log the marker's lifetime.
 */
using UnityEngine;
using UnityEngine.UI;

public class HittedTransAlpha : MonoBehaviour {


    public bool running;
    public float speed;
    public Image component;
    bool addAlpha = true;
    /// <summary>
    /// Starting just above zero and rising means a marker whose running flag is set in the
    /// Inspector fades in first.
    /// </summary>
    float current = 0.0001f;
	// Use this for initialization
	void Start () {
        Debuger.Log(DebugLogEnum.GAMESERVICE, "受击|超速 marker");
    }

    // Update is called once per frame
    void Update()
    {
        if (!running || component == null)
            return;

        if (addAlpha)
        {
            current += Time.deltaTime * speed;
        }
        else
        {
            current -= Time.deltaTime * speed;
        }

        if (current > 100)
        {
            current = 100;
            addAlpha = false;
        }

        if (current < 0)
        {
            current = 0;
            addAlpha = true;
            // Destroy takes effect at the end of the frame, so the alpha write below still runs
            // once.
            Destroy(this.gameObject);

        }

        Color color = component.color;
        color.a = current / 100;
        component.color = color;
    }


    /// <summary>
    /// 开始闪现1～0的渐隐闪动
    /// </summary>
    public void Begin()
    {
        StartByOne();
    }

    public void Continue()
    {
        running = true;
    }

    /// <summary>
    /// 由完全显示到隐藏
    /// </summary>
    public void StartByOne()
    {
        if (component == null)
        {
            return;
        }
        current = 100;
        running = true;
        addAlpha = false;
    }
    /// <summary>
    /// 由隐藏状态到完全显示
    /// </summary>
    public void StartByZero()
    {
        if (component == null)
        {
            return;
        }
        // From zero it fades in, then fades out, and is then destroyed in the same way as after
        // StartByOne.
        current = 0;
        running = true;
        addAlpha = true;
    }

    public void Stop()
    {
        running = false;
    }

    public void StopAndFull()
    {
        Stop();
        SetFullAlpha();
    }

    public void StopAndEmpty()
    {
        Stop();
        SetEmptyAlpha();
    }

    public void SetFullAlpha()
    {
        Color color = component.color;
        color.a = 1;
        component.color = color;
    }

    public void SetEmptyAlpha()
    {
        if (component!=null) {
            var color = component.color;
            color.a = 0;
            component.color = color;
        }
    }

    public bool IsRunning()
    {
        return running;
    }

    public void SetSpeed(float _speed)
    {
        this.speed = _speed;
    }

    public void OnDestroy()
    {
        Debuger.Log(DebugLogEnum.GAMESERVICE, "受击|超速 marker销毁");
    }
}
