/*
 * Moves the loader image's fill back and forth between empty and full by speed each frame, using
 * fillClockwise as the direction flag, so the rate depends on the frame rate.
 */
using UnityEngine;
using UnityEngine.UI;
public class SiloLoading : MonoBehaviour
{
    public float speed;
    public Image loader;
    // Use this for initialization
    void Start()
    {
        loader.fillAmount = 1;
    }

    // Update is called once per frame
    void Update()
    {
        if (loader.fillClockwise)
        {
            loader.fillAmount += speed;
            if (loader.fillAmount >= 1)
            {
                loader.fillClockwise = false;
            }
        }
        else
        {
            loader.fillAmount -= speed;
            if (loader.fillAmount <= 0)
            {
                loader.fillClockwise = true;
            }
        }
    }
}
