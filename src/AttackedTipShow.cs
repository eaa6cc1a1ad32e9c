/*
 * Flashes an image for a while. Start hides it, and Show makes it visible and starts a countdown
 * of showTime seconds. Update hides the image again once the countdown reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class AttackedTipShow : MonoBehaviour
{
    public float showTime;

    Image image;
    bool showing = false;

    float showTiming = 0;

    // Use this for initialization
    void Start()
    {
        image = this.transform.GetComponent<Image>();
        this.image.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (showing)
        {
            this.showTiming -= Time.deltaTime;
            if (showTiming <= 0)
            {
                showTiming = 0;
                showing = false;
                this.image.gameObject.SetActive(false);
            }
        }
    }

    public void Show()
    {
        this.showing = true;
        // Calling Show while already visible restarts the countdown from showTime rather than
        // adding to it.
        this.showTiming = showTime;
        this.image.gameObject.SetActive(true);
    }
}
