/*
 * Loads the bullet prefab once from a Resources path, in the private constructor that runs on the
 * first Instance access, and keeps it in prefBullet.
 */
using UnityEngine;
public class PrefabConfig
{
    private static PrefabConfig instance;
    public static PrefabConfig Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new PrefabConfig();
            }
            return instance;
        }
    }

    private const string prefPath_Bullet = "prefabBulletGen1";
    public GameObject prefBullet;

    private PrefabConfig()
    {
        prefBullet = Resources.Load<GameObject>(prefPath_Bullet);
    }
}
