using System;
using System.IO;
using System.Text;
using UnityEngine;

public class NasConfig : MonoBehaviour
{
    public string NasPath;

    private static NasConfig m_instance;

    public static NasConfig Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new GameObject("NasConfig").AddComponent<NasConfig>();
            }

            return m_instance;
        }
    }

    private void Awake()
    {
        // Loading runs when Instance adds the component, so a missing file throws there.
        LoadConfig();
    }

    public void LoadConfig()
    {
        string nasConfigPath = Path.Combine(Application.streamingAssetsPath,
            "Config/RecordToNas.txt");
        if (!File.Exists(nasConfigPath))
        {
            throw new Exception("RecordToNas.txtt does not exist");
        }
        // The whole file becomes the path, less a trailing newline or spaces.
        NasPath = File.ReadAllText(nasConfigPath, Encoding.GetEncoding("gb2312")).TrimEnd();
    }
}
