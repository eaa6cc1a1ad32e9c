/*
 * Fades the attached Graphic from opaque to clear, count times in a row. Each fade takes 100/speed
 * seconds, so speed 50 gives 2 s. It then stops fully transparent, and Show restarts it at opaque
 * white.
 */
using UnityEngine;
using UnityEngine.UI;

public class HideMask : MonoBehaviour {


    public bool running;
    public float speed;
    public int count;
    int m_count;
    float current;
    private Graphic component;
    // Use this for initialization
    void Start () {
        current = 100f;
        m_count = count;
        component = transform.GetComponent<Graphic>();
    }
	
	// Update is called once per frame
	void Update () {
        if (!running || component == null)
        {
            return;
        }

        current -= Time.deltaTime * speed;
        if (current < 0)

        {
            m_count--;
            // Each pass below zero uses up one repeat and restarts at full alpha.
            current = 100f;
        }
        Color color = component.color;
        color.a = current / 100f;
        component.color = color;

        if (m_count <= 0)
        {
            m_count = 0;
            running = false;
            component.color = new Color(1, 1, 1, 0);
        }
	}

    public void Show()
    {
        current = 100f;
        running = true;
        m_count = count;        
        component.color = Color.white;
    }
}
