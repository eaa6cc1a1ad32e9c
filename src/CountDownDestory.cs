/*
 * Destroys its own GameObject tick seconds after its Start runs.
 */
using UnityEngine;

public class CountDownDestory : MonoBehaviour
{
    public float tick = 0;
    void Start()
    {
        GameObject.Destroy(gameObject, tick);
    }
}
