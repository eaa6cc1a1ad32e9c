using System;
using System.IO;
using System.Text;

public class ConfigManager
{
    public string ServerIP;
    public string MulticastGroup;
    public string MulticastInterface;
    static ConfigManager m_instance;
    public static ConfigManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new ConfigManager();
            }
            return m_instance;
        }
    }

    /// <summary>
    /// Throws if the file is missing. Otherwise the whole file, decoded as GB2312, becomes ServerIP
    /// as is, so any trailing newline or spaces stay in the address. Multicast.txt holds the UDP
    /// multicast group on its first line and the address of the local interface that joins it on
    /// its second.
    /// </summary>
    public void LoadConfig()
    {
        
        Debuger.Log(DebugLogEnum.GAMESERVICE, ("Load SERVER IP"));
        var path = Path.Combine(UnityEngine.Application.streamingAssetsPath, "Config/ServerIP.txt");


        if (!File.Exists(path))
        {
            throw new Exception("ServerIP.txt does not exist");
        }

        ServerIP = File.ReadAllText(path, Encoding.GetEncoding("gb2312"));
        string[] multicast = File.ReadAllLines(Path.Combine(UnityEngine.Application.streamingAssetsPath, "Config/Multicast.txt"));
        MulticastGroup = multicast[0];
        MulticastInterface = multicast[1];

        Debuger.Log(DebugLogEnum.GAMESERVICE, string.Format("serverip {0}", ServerIP));
    }
}
