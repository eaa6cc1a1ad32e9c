using UnityEngine;

/// <summary>
/// 场景根节点：加载配置，启动工作线程，每帧在主线程分发 MainLoop 上的事件，退出时结束工作线程
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager Instance;

    /// <summary>
    /// False while a panel that frees the cursor is open, so robot input is not read.
    /// </summary>
    public bool bReadUserInput = true;

    void Awake()
    {
        Instance = this;
        ConfigManager.Instance.LoadConfig();
        // 首次访问时注册主线程上的连接事件
        UINetManager net = UINetManager.Instance;
        ThreadPool.Start(new UINetThread(ThreadPool.UINetLoop));
    }

    void Update()
    {
        BaseEvent ev = ThreadPool.MainLoop.GetEvent();
        while (ev != null)
        {
            ThreadPool.MainLoop.SendEvent(ev);
            ev = ThreadPool.MainLoop.GetEvent();
        }
    }

    void OnApplicationQuit()
    {
        ThreadPool.Stop();
    }
}
