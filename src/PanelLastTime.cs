/*
 * Counts seconds from Start; once latetime is reached it destroys its own GameObject if
 * autoDestroy is set, or else raises the flag that CanbeDestroy returns.
 */
using UnityEngine;

class PanelLastTime : MonoBehaviour
{
    public bool autoDestroy;

    public float latetime;
    float updateTimeSpan;

    bool canDestroy;
    // Use this for initialization
    void Start()
    {
        updateTimeSpan = 0;
        canDestroy = false;
    }

    // Update is called once per frame
    void Update()
    {
        updateTimeSpan += Time.deltaTime;
        if (updateTimeSpan >= latetime)
        {
            if (autoDestroy)
                Destroy(gameObject);
            else
                canDestroy = true;

        }
    }

    public bool CanbeDestroy()
    {
        return canDestroy;
    }
}
