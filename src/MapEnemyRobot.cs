/*
 * Draws one enemy robot on the minimap from radar packets. MapItem creates seven of these and
 * gives each a number from 1 to 7 through SetRobotID. Once the client team is known, Update turns
 * that number into an enemy robot id and loads its sprites through Init. Each matching
 * RaderInfoToClient packet restarts a two-second timer, shows the marker, moves and rotates it,
 * and dims it if the robot is dead. When packets stop arriving, Update hides the marker again.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// map敌方机器人
/// </summary>
public class MapEnemyRobot : MonoBehaviour
{
    public Image id;//图标
    public Image arrowIcon;//箭头
    public Image background;//背景
    public GameObject arrow;//方向箭头
    public GameObject mapitem;
    /// <summary>
    /// Last client team seen. When ClientTeamID differs from this value, Update recomputes m_id and
    /// calls Init.
    /// </summary>
    byte teamid = 0;
    /// <summary>
    /// Robot id this marker follows. 0 means it is not resolved yet; Init and both radar handlers
    /// compare against this field.
    /// </summary>
    int m_id = 0;
    /// <summary>
    /// Number set by SetRobotID, before any team offset is added.
    /// </summary>
    int _id = 0;

    //场地大小
    Vector2 groundSize = new Vector2(5.0f, 5.0f);
    //地图填充整大小
    Vector2 mapSize = new Vector2(550.0f, 550.0f);
    //死亡的颜色
    Color deathColor = new Color(1f, 1f, 1f, 0.3f);

    private ClientDataManager data;
    /// <summary>
    /// Seconds since the last matching radar packet. Once it reaches 2, Update hides the marker
    /// every frame until a packet resets it.
    /// </summary>
    private float displaytimecount = 0.0f;

    INotifier notifier;
    // Use this for initialization
    void Start()
    {
        data = ClientDataManager.Instance;
        displaytimecount = 0;
        notifier = new Notifier(ThreadPool.MainLoop);
        notifier.AddEvent(ProtoDef.RaderInfoToClient, OnRaderInfoToClient);
        // Pulses the marker between its current scale and 1.5x, taking 0.75 s each way, with
        // infinite yoyo loops.
        mapitem.transform.DOScale(new Vector3(1.5f, 1.5f, 1.5f), 0.75f).SetLoops(-1, LoopType.Yoyo);
    }



    // Update is called once per frame
    void Update()
    {
        displaytimecount += Time.deltaTime;
        if (displaytimecount >= 2.0f)
        {
            Hide();
        }
        // While logged out, the marker is hidden and no id is resolved.
        if (data.LoginStatus == ClientDataManager.LOGIN_STATUS_LOGINED)
        {
            if (teamid != data.ClientTeamID)
            {
                teamid = data.ClientTeamID;
                // A blue client follows red robots 1–7 with the number unchanged. Any other team
                // adds 100, so number 3 becomes 103.
                if (teamid == TeamIDType.TeamBlue) //蓝方的机器人id从101开始，编号和红方一样是1-7
                {
                    m_id = _id;
                }
                else m_id = _id + 100;
                // Init chooses sprites from the m_id field set just above.
                Init(m_id);
            }
        }
        else
        {
            Hide();
        }
    }

    public void Init(int _id)
    {
        // Nothing can be drawn until Update has resolved an id.
        if (m_id == 0)
            return;

        // Team sprites come from id ranges: 1–11 is red and 101–111 is blue. An id outside both
        // ranges keeps the current sprites.
        if (m_id >= 1 && m_id <= 11)//红方
        {
            arrowIcon.sprite = SpriteManager.Get("red_map_arrow");
            background.sprite = SpriteManager.Get("red_map_robot");
        }
        if (m_id >= 101 && m_id <= 111)//蓝方
        {
            arrowIcon.sprite = SpriteManager.Get("blue_map_arrow");
            background.sprite = SpriteManager.Get("blue_map_robot");
        }
        //自
        if (m_id == data.rdata.robotID)
        {
            arrowIcon.sprite = SpriteManager.Get("self_map_arrow");
            background.sprite = SpriteManager.Get("self_map_robot");
        }

        // Ids 1–5 and 101–105 share numbered badges. 6/106 and 7/107 get team-coloured airplane
        // and guard icons. Any other id keeps its current badge.
        if (m_id == 1 || m_id == 101)
        {
            id.sprite = SpriteManager.Get("map_robot_id_1");
        }
        if (m_id == 2 || m_id == 102)
        {
            id.sprite = SpriteManager.Get("map_robot_id_2");
        }
        if (m_id == 3 || m_id == 103)
        {
            id.sprite = SpriteManager.Get("map_robot_id_3");
        }
        if (m_id == 4 || m_id == 104)
        {
            id.sprite = SpriteManager.Get("map_robot_id_4");
        }
        if (m_id == 5 || m_id == 105)
        {
            id.sprite = SpriteManager.Get("map_robot_id_5");
        }
        if (m_id == 6)
        {
            id.sprite = SpriteManager.Get("red_airplaneitem");
        }
        if (m_id == 106)
        {
            id.sprite = SpriteManager.Get("blue_airplaneitem");
        }
        if (m_id == 7)
        {
            id.sprite = SpriteManager.Get("red_guard_avatar");
        }
        if (m_id == 107)
        {
            id.sprite = SpriteManager.Get("blue_guard_avatar");
        }
    }

    //更新机器人是否存活
    private void UpdateRobotState()
    {
        // Indexes robotsData by m_id. Dead robots get deathColor (alpha 0.3) on all three images,
        // and living ones go back to white.
        if (data.robotsData[m_id].robotStatus.survivalState)
        {
            id.color = Color.white;
            arrowIcon.color = Color.white;
            background.color = Color.white;
        }
        else
        {
            id.color = deathColor;
            arrowIcon.color = deathColor;
            background.color = deathColor;
        }
    }

    //更新机器人位置
    private void UpdateRobotPos(RaderInfoToClient info)
    {
        Vector2 itemmap_size = new Vector2(560f, 560f);
        Vector2 percentpos = new Vector2(info.targetPosX / groundSize.x, info.targetPosY / groundSize.y);
        percentpos.x = Mathf.Clamp01(percentpos.x);
        percentpos.y = Mathf.Clamp01(percentpos.y);
        // Rotates the arrow about Z by the reported heading plus 180 degrees.
        arrow.transform.eulerAngles = new Vector3(0, 0, info.torwardAngle + 180);
        // Maps field metres to local UI units as x/5*560-280. For example, 2.5 gives 0, and 5
        // gives 280, which LimitPos pulls back to 275.
        Vector2 pos = new Vector2(info.targetPosX / groundSize.x * itemmap_size.x - itemmap_size.x / 2.0f, info.targetPosY / groundSize.y * itemmap_size.y - itemmap_size.y / 2.0f);
        pos = LimitPos(pos);
        transform.localPosition = pos;
    }
    private Vector2 LimitPos(Vector2 postion)
    {
        // Clamps each axis to plus or minus half of mapSize, which is ±275 with the current 550
        // size.
        if (postion.x < -mapSize.x / 2)
        {
            postion.x = -mapSize.x / 2;
        }
        if (postion.x > mapSize.x / 2)
        {
            postion.x = mapSize.x / 2;
        }
        if (postion.y < -mapSize.y / 2)
        {
            postion.y = -mapSize.y / 2;
        }
        if (postion.y > mapSize.y / 2)
        {
            postion.y = mapSize.y / 2;
        }
        return postion;
    }

    public void Hide()
    {
        // Toggles only on a change, so Update can call Hide every frame without repeated SetActive
        // calls.
        if (mapitem.activeSelf)
        {
            mapitem.SetActive(false);
        }
    }

    public void Show()
    {
        if (!mapitem.activeSelf)
        {
            mapitem.SetActive(true);
        }
    }

    public void SetTeamID(byte team)
    {
        teamid = team;
    }

    public void SetRobotID(int id)
    {
        _id = id;
    }

    /// <summary>
    /// Handler registered in Start. Packets for other robot ids are dropped here before any work is
    /// done.
    /// </summary>
    void OnRaderInfoToClient(RecvProtoEvent ev)
    {
        RaderInfoToClient info = (RaderInfoToClient)ev.proto;
        if (info.targetRobotID != m_id)
        {
            return;
        }
        RaderInfoToClient(info);
    }
    private void RaderInfoToClient(RaderInfoToClient info)
    {
        if (info.targetRobotID != m_id)
        {
            return;
        }
        // Resetting the timer keeps the marker visible for another two seconds. Show runs before
        // the position and state updates.
        displaytimecount = 0;
        Show();
        UpdateRobotPos(info);
        UpdateRobotState();

    }

    public void OnDestroy()
    {
        // Unregisters the handler added in Start, so the notifier no longer calls into this
        // destroyed component.
        notifier.RemoveEvent(ProtoDef.RaderInfoToClient, OnRaderInfoToClient);
        Debuger.LogFormat(DebugLogEnum.GAMESERVICE, "RaderInfoToClient 回调被释放");
    }
}
