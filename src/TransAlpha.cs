/*
 * Pulses an Image's alpha between 0 and 1 while running. current moves between 0 and 100 at speed
 * units per second, reverses at either end and is written out as alpha current/100. The start
 * methods set the starting point and direction; the stop methods freeze the pulse and can pin the
 * alpha.
 */
using UnityEngine;
using UnityEngine.UI;

public class TransAlpha : MonoBehaviour{

    public bool running;
    public float speed;
    private bool addAlpha;
    /// <summary>
    /// Ranges from 0 to 100; with speed 200, one full fade out and back in takes one second.
    /// </summary>
    private float current;
    Image component;
    void Start()
    {
        component = transform.GetComponent<Image>();
        Debuger.Log(DebugLogEnum.GAMESERVICE, "{0}其他类型marker新建", gameObject.name);
        // Start sets full alpha but leaves current at 0 and rising, so a pulse that runs without a
        // StartBy call begins from transparent.
        addAlpha = true;
        if (component != null)
        {
            Color _color = component.color;
            _color.a = 1.0f;
            component.color = _color;
        }
        Debuger.Log(DebugLogEnum.GAMESERVICE, "{0}其他类型marker新建", gameObject.name);
    }

    void Update()
    {
        if (!running || component == null)
        {
            return;
        }
        if (addAlpha)
        {
            current += Time.deltaTime * speed;
        }
        else
        {
            current -= Time.deltaTime * speed;
        }
        // Overshoot is clamped and the direction flipped, which gives a ping-pong rather than a
        // wrap-around.
        if (current > 100.0f)
        {
            current = 100.0f;
            addAlpha = false;
        }
        if (current < 0.0f)
        {
            current = 0.0f;
            addAlpha = true;
        }
        Color _color = component.color;
        _color.a = current / 100.0f;
        component.color = _color;
    }

    public void Begin()
    {
        StartByOne();
    }
    public void Continue()
    {
        // Resumes from the current value and direction without resetting them.
        running = true;
    }
    public void StartByOne()
    {
        if (component == null)
        {
            return;
        }

        // Starts opaque and fading out; StartByZero does the reverse.
        current = 100.0f;
        running = true;
        addAlpha = false;
        Debuger.Log(DebugLogEnum.GAMESERVICE, "StartByOne", gameObject.name);
    }

    public void StartByZero()
    {
        if (component == null)
        {
            return;
        }
        current = 0.0f;
        running = true;
        addAlpha = true;
        Debuger.Log(DebugLogEnum.GAMESERVICE, "StartByZero", gameObject.name);
    }

    public void Stop()
    {
        // Alpha stays at its last value; StopAndFull or StopAndEmpty pin it instead.
        running = false;
        Debuger.Log(DebugLogEnum.GAMESERVICE, "Stop", gameObject.name);
    }

    public void StopAndFull()
    {
        Stop();
        SetFullAlpha();
        Debuger.Log(DebugLogEnum.GAMESERVICE, "StopAndFull", gameObject.name);
    }

    public void StopAndEmpty()
    {
        Stop();
        SetEmptyAlpha();
        Debuger.Log(DebugLogEnum.GAMESERVICE, "StopAndEmpty", gameObject.name);
    }

    public void SetFullAlpha()
    {
        Color _color = component.color;
        _color.a = 1.0f;
        component.color = _color;
        Debuger.Log(DebugLogEnum.GAMESERVICE, "SetFullAlpha", gameObject.name);
    }

    public void SetEmptyAlpha()
    {
        if (component != null)
        {
            Color _color = component.color;
            _color.a = 0.0f;
            component.color = _color;
        }
        Debuger.Log(DebugLogEnum.GAMESERVICE, "SetEmptyAlpha", gameObject.name);
    }

    public bool IsRunning()
    {
        return running;
    }

    public void SetSpeed(float _speed)
    {
        speed = _speed;
    }

    public void OnDestroy()
    {
        Debuger.Log(DebugLogEnum.GAMESERVICE, "其他类型marker销毁");
    }
}
