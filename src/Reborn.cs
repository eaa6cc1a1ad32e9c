using UnityEngine;
using UnityEngine.UI;

public class Reborn : MonoBehaviour
{
    public Image forehpbar;
    // Use this for initialization
    void Start()
    {
        // The bar starts empty. Only x is used as the fill, and y stays at 0.8.
        forehpbar.transform.localScale = new Vector3(0, 0.8f, 1);
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Only the width changes. The height is kept at 0.8, as in Start.
    /// </summary>
    public void SetScale(float x_scale)
    {
        forehpbar.transform.localScale = new Vector3(x_scale, 0.8f, 1);
    }
}
