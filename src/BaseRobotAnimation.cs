/*
 * Plays a repeating pulse on every child Image. After Start(count), each one-second cycle fades
 * the images from opaque toward clear while scaling them from 1 to 1.5. After count cycles the
 * images are cleared, and Stop cancels the pulse at any point.
 */
using UnityEngine;
using UnityEngine.UI;

public class BaseRobotAnimation : MonoBehaviour
{
    private Image[] imgs;

    private float tickTiming;
    private int m_count;

    // Use this for initialization
    void Start()
    {
        this.tickTiming = 1f;
        this.imgs = GetComponentsInChildren<Image>();
        foreach (Image img in imgs)
            img.color = Color.clear;
    }

    // Update is called once per frame
    void Update()
    {
        // Idle state: no cycles left and the timer at its reset value, so nothing changes until
        // Start(count) sets a count.
        if (m_count == 0 && tickTiming == 1f)
        {
            return;
        }

        tickTiming -= Time.deltaTime;
        
        if (tickTiming <= 0)
        {
            m_count--;
            tickTiming = 1f;
            // After the last cycle, the images are cleared and the component returns to idle.
            // Otherwise the next cycle begins at full opacity and normal scale.
            if (m_count == 0 && tickTiming == 1f)
            {
                foreach (Image img in imgs)
                    img.color = Color.clear;
                return;
            }
            foreach (Image img in imgs)
            {
                img.color = Color.white;
                img.rectTransform.localScale = Vector3.one;
            }
            return;
        }

        // For example, tickTiming 0.4 gives scale (1-0.4)*0.5+1 = 1.3 and alpha 0.4.
        float scale = (1f - tickTiming) * 0.5f + 1;
        foreach (Image img in imgs)
        {
            img.color = new Color(1, 1, 1, tickTiming);
            img.rectTransform.localScale = new Vector3(scale, scale, scale);
        }
    }

    public void Start(int count)
    {
        m_count = count;
    }
    public void Stop()
    {
        m_count = 0;
        tickTiming = 1;
        // imgs is filled in Start, so before then Stop only resets the counters.
        if(imgs!=null)
        foreach (Image img in imgs)
            img.color = Color.clear;
    }
}
