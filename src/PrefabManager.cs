/*
 * Loads the first- and third-person camera prefabs from Resources into static fields, which stay
 * null until Load runs, or if a prefab is missing.
 */
using System.Dynamic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Application = UnityEngine.Application;

public static class PrefabManager
{
    private static string prefabFSPCamaraPath = "FPS_Camera";
    private static string prefabTSPCamaraPath = "TPS_Camera";
    
    public static GameObject prefabFSPCamara;//第一人称
    public static GameObject prefabTSPCamara;
    
    public static void Load()
    {
        prefabFSPCamara = Resources.Load(prefabFSPCamaraPath) as GameObject;
        prefabTSPCamara = Resources.Load(prefabTSPCamaraPath) as GameObject;
    }
}
