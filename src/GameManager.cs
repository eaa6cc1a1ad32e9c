/*
 * Boots the client from one scene object. Awake loads the general and video configs, touches the
 * three manager singletons, starts the UI network, video serial port and student PC serial
 * threads, and builds the UI hierarchy. Worker threads reach the main thread by posting to
 * ThreadPool.MainLoop, and Update dispatches everything queued there each frame. OnApplicationQuit
 * stops those threads.
 */
using System.IO;
using Messager;
using UnityEngine;

/// <summary>
/// 场景根节点：加载配置，启动工作线程，搭建场景，每帧在主线程分发 MainLoop 上的事件，退出时结束工作线程
/// </summary>
public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; being static, the last GameManager to wake overwrites it.
    /// </summary>
    public static GameManager Instance;

    /// <summary>
    /// False while a panel that frees the cursor is open, so robot input is not read.
    /// </summary>
    public bool bReadUserInput = true;

    void Awake()
    {
        Instance = this;
        ConfigManager.Instance.LoadConfig();
        string config = Path.Combine(Application.streamingAssetsPath, "Config");
        VideoConfig.Instance.LoadConfig(Path.Combine(config, "VideoConfig.csv"));
        VideoConfig.Instance.LoadConfigData(Path.Combine(config, "VideoConfigData.csv"));
        VideoConfig.Instance.SetCurrentChannel();

        // 首次访问时注册主线程上的事件
        _ = UINetManager.Instance;
        _ = VideoSerialPortManager.Instance;
        _ = SerialPortManager.Instance;
        ThreadPool.Start(new UINetThread(ThreadPool.UINetLoop));
        ThreadPool.Start(new VideoSerialPortThread(ThreadPool.VideoPortLoop));
        ThreadPool.Start(new SerialPortThread(ThreadPool.StudentPCLoop));
        CreateScene();
    }

    /// <summary>
    /// 场景中由美术摆放、没有代码创建的物体
    /// </summary>
    private void CreateScene()
    {
        GameObject canvas = new GameObject("MainCanvas");
        canvas.AddComponent<MainCanvas>();
        new GameObject("BattlePanel").transform.SetParent(canvas.transform, false);
        // Find returns the first child with that name, so child names under the canvas must stay
        // unique.
        canvas.transform.Find("BattlePanel").gameObject.AddComponent<BattlePanel>();

        GameObject mapItem = new GameObject("MapItem");
        // While inactive, MapItem's Awake and OnEnable wait until activation below, so they see
        // the prefabs and map parts already set.
        mapItem.SetActive(false);
        mapItem.transform.SetParent(canvas.transform, false);
        MapItem map = mapItem.AddComponent<MapItem>();
        map.prefabRobot = UIWidgetFactory.Instance.MapRobotTemplate();
        map.prefabEnemyRobot = UIWidgetFactory.Instance.MapEnemyRobotTemplate();
        UIWidgetFactory.Instance.BuildMapParts(map.redbaseAnimation, map.bluebaseAnimation, map.PrefabMapMarkItem);
        new GameObject("MapTeamItem").transform.SetParent(mapItem.transform, false);
        mapItem.transform.Find("MapTeamItem").gameObject.AddComponent<MapTeamItem>();
        mapItem.SetActive(true);

        // One item per team, named from the enum, giving RedAirplaneItem and BlueAirplaneItem.
        foreach (TeamType team in new TeamType[] { TeamType.Red, TeamType.Blue })
        {
            GameObject airplane = new GameObject(team + "AirplaneItem");
            // The same deferral lets AirplaneItem's Awake see team already assigned.
            airplane.SetActive(false);
            airplane.transform.SetParent(canvas.transform, false);
            airplane.AddComponent<AirplaneItem>().team = team;
            airplane.SetActive(true);
        }
        new GameObject("SkillUpItem").transform.SetParent(canvas.transform, false);
        canvas.transform.Find("SkillUpItem").gameObject.AddComponent<SkillUpItem>();

        // These objects are scene roots, not children of the canvas.
        new GameObject("AudioPlayer").AddComponent<AudioPlayer>();
        new GameObject("MessageListener").AddComponent<MessageListener>();
        new GameObject("RMVideoRecoder").AddComponent<RMVideoRecoder>();
        new GameObject("RobotInput").AddComponent<RobotInput>();
        new GameObject("CustomUICanvas").AddComponent<CustomUICtl>();
    }

    void Update()
    {
        BaseEvent ev = ThreadPool.MainLoop.GetEvent();
        // Loops until GetEvent returns null, so events that handlers post during this loop are
        // dispatched in the same frame.
        while (ev != null)
        {
            // Handlers run synchronously; EventLoop logs a handler's exception and goes on, so the
            // drain continues.
            ThreadPool.MainLoop.SendEvent(ev);
            ev = ThreadPool.MainLoop.GetEvent();
        }
    }

    void OnApplicationQuit()
    {
        ThreadPool.Stop();
    }
}
