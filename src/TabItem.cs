/*
 * Shows the red and blue team summary in the tab panel: total HP, total damage and silo missile
 * hits for each team, plus a grid of TabRobot rows for each side. OnEnable gets the shared
 * ClientDataManager and rebuilds the robot grids based on game progress. Update then refreshes the
 * team texts once at least 0.1 seconds have passed, and shows zeros while not logged in. Each
 * robot row refreshes itself.
 */
using UnityEngine;
using UnityEngine.UI;

//[TabItem] 头顶信息
public class TabItem : MonoBehaviour
{
    public Text red_silo;
    public Text red_totalHurt;
    public Text red_totalBlood;

    public GameObject red_robot;
    public Transform red_robotGrid;


    public Text blue_silo;
    public Text blue_totalHurt;
    public Text blue_totalBlood;

    public GameObject blue_robot;
    public Transform blue_robotGrid;

    /// <summary>
    /// Seconds accumulated since the last refresh; DoUpdate sets it back to zero.
    /// </summary>
    private float updateTimeSpan;

    private ClientDataManager data;

    private Notifier notifier;
    void Start()
    {
    }
    
    /// <summary>
    /// 每0.1秒更新一次
    /// </summary>
    void Update()
    {
        updateTimeSpan += Time.deltaTime;
        if (updateTimeSpan > 0.1f)
        {
            DoUpdate();
        }
    }

    void OnEnable()
    {
        if (data == null)
        {
            // Fetched here because OnEnable runs before any Update, and both the switch below and
            // DoUpdate read it.
            data = ClientDataManager.Instance;
        }
        // Before the match starts, the grids keep all ten entries and are rebuilt only if either
        // side lacks exactly five children. In any other progress state they are always rebuilt
        // with only the robots that have joined.
        switch (data.GameProgressStatus)
        {
            case GameProgressType.FREE:
            case GameProgressType.PREPARE:
            case 0:
                //数量不足时重新创建全部机器人
                if (red_robotGrid.transform.childCount != 5 || blue_robotGrid.transform.childCount != 5)
                {
                    CreateTabRobots();
                }
                break;
            default:
                //只创建已加入的机器人
                CreateTabRobots(true);
                break;
        }
    }

    /// <summary>
    /// 创建机器人（聊天面板/悬浮框）
    /// </summary>
    void CreateTabRobots(bool ignoreJoinState = false)
    {
        int count = red_robotGrid.transform.childCount;
        while (count > 0)
        {
            Destroy(red_robotGrid.transform.GetChild(--count).gameObject);
        }
        int count2 = blue_robotGrid.transform.childCount;
        while (count2 > 0)
        {
            Destroy(blue_robotGrid.transform.GetChild(--count2).gameObject);
        }
        for (int logicSIdx = 1; logicSIdx <= 5; ++logicSIdx)
        {
            // A robot is skipped only when filtering is requested and it has not joined; with
            // ignoreJoinState false, every id from 1–5 and 101–105 gets an entry.
            if ((!data.robotsData[logicSIdx].robotStatus.joinState) && ignoreJoinState)
            {
                continue;
            }
            // InitId is called right after Instantiate and before the row's first Update, so the
            // row has its id and data source before it refreshes.
            Instantiate(red_robot, red_robotGrid, false).GetComponent<TabRobot>().InitId(logicSIdx);
        }
        for (int logicSIdx = 101; logicSIdx <= 105; ++logicSIdx)
        {
            if ((!data.robotsData[logicSIdx].robotStatus.joinState) && ignoreJoinState)
            {
                continue;
            }
            Instantiate(blue_robot, blue_robotGrid, false).GetComponent<TabRobot>().InitId(logicSIdx);
        }
    }

    /// <summary>
    /// 更新数据
    /// </summary>
    void DoUpdate()
    {
        // Resetting to zero rather than subtracting makes each interval at least 0.1 seconds.
        updateTimeSpan = 0;
        if (data.LoginStatus != ClientDataManager.LOGIN_STATUS_LOGINED)
        {
            ClearData();
            return;
        }
        if (data.teamInfos[0] != null)
        {
            red_totalBlood.text = data.teamInfos[0].totalHP + "";
            red_totalHurt.text = data.teamInfos[0].totalHurt + ""; 
        }
        if(data.siloData.silotDevStatus != null)
        {
            // Index 0 is red and index 1 is blue; a hit count of 2 shows as "2 | 4".
            red_silo.text = data.siloData.silotDevStatus[0].missile_hit_count + " | 4";
            blue_silo.text = data.siloData.silotDevStatus[1].missile_hit_count + " | 4";
        }
        if (data.teamInfos[1] != null)
        {
            blue_totalBlood.text = data.teamInfos[1].totalHP + ""; 
            blue_totalHurt.text = data.teamInfos[1].totalHurt + "";
        }
    }

    void ClearData()
    {
        red_silo.text = "0 | 0";
        red_totalHurt.text = "0";
        red_totalBlood.text = "0";
        blue_silo.text = "0 | 0";
        blue_totalHurt.text = "0";
        blue_totalBlood.text = "0";
    }
}
