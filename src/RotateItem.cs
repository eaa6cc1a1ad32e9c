/*
 * Spins its transform about the z axis every frame at speed degrees per second; direction picks
 * the sign.
 */
using UnityEngine;

public class RotateItem : MonoBehaviour
{
   public float speed;
    public bool direction;// 1是顺时针转 0是逆时针转
    // Use this for initialization
    void Update()
    {
        if (direction)
        {
            transform.Rotate(new Vector3(0, 0, Time.deltaTime * (-speed)));
        }
        else
        {
            transform.Rotate(new Vector3(0, 0, Time.deltaTime * (speed)));
        }
    }

}
