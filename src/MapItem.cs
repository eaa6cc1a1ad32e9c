/*
 * Drives the minimap overlay. It shows the exchange-station rune state, the buff-point markers,
 * the airplanes, guards and outposts of both teams, the client's own connected robots, one-off
 * airplane map marks, and base-hit animations. Start registers two notifier handlers and creates
 * seven MapEnemyRobot markers. Update throttles a full refresh through DoUpdate to roughly every
 * 0.1 s, and separately counts down the base-animation cooldowns and the ten-second mark lifetime.
 * DoUpdate clears everything while logged out. Otherwise it refreshes the rune, buff areas, team
 * status, base animation and own-robot markers in that order, all from the shared
 * ClientDataManager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class MapItem : MonoBehaviour
{
    /// <summary>
    /// Field size used to scale world x/y onto the 424x240 map, for both robot positions and
    /// airplane marks.
    /// </summary>
    Vector2 groundSize = new Vector2(28.0f, 15.0f);
    //红色机器人信息
    public Image redGuard;  //哨兵信息
    public Image redOutpost;  //前哨基地信息
    public Image redAirplane; //飞机信息
    public Image redBaseArea;//基地增益点的标识
    public Image redOutpostArea;//前哨站增益点的标识
    /// <summary>
    /// Per-team airplane on-port and out-port positions set in the scene.
    /// </summary>
    public Vector2 redAirplaneOnPortPos;//红方飞机在基地的位置
    public Vector2 redAirplaneOutPortPos;//红方飞机在飞机场的位置
    public BaseRobotAnimation redbaseAnimation;//红方基地动画

    //工程的标志
    public Image rune;//兑换站标志
    public Text runeCountTime;//兑换站读条时间

    //蓝色机侍人信息
    public Image blueGuard;  //哨兵信息
    public Image blueOutpost;  //前哨基地信息
    public Image blueAirplane;//飞机信息
    public Image blueBaseArea;//基地增益点的标识
    public Image blueOutpostArea;//前哨站增益点的标识
    public Vector2 blueAirplaneOnPortPos;//蓝方飞机在基地的位置
    public Vector2 blueAirplaneOutPortPos;///蓝方飞机在飞机场的位置
    public BaseRobotAnimation bluebaseAnimation;//蓝方基地动画


    //记录上一次的血量当血量变化的时候，判断增益点,并且开始血条计时
    int redcurhp = 0;
    int bluecurhp = 0;

    /// <summary>
    /// Last seen base shields, compared with the same drop rule as HP.
    /// </summary>
    int redShield = 0;
    int blueShield = 0;

    /// <summary>
    /// Cooldown seconds for each base animation. Update counts them down and pins them at exactly
    /// 0, which UpdateBaseAnimation tests for.
    /// </summary>
    float redBaseAnimationTick = 0f;
    float blueBaseAnimationTick = 0f;

    /// <summary>
    /// Time since the last DoUpdate. DoUpdate resets it to 0.
    /// </summary>
    float updateTimeSpan = 0;

    ClientDataManager data;




    //机器人地图小车
    public Transform robotArea;
    public GameObject prefabRobot;
    /// <summary>
    /// Markers for the client's own connected robots. CreateRobot rebuilds this list, and ClearUI
    /// empties it.
    /// </summary>
    private List<GameObject> robots;
    public GameObject prefabEnemyRobot;
    /// <summary>
    /// Seven enemy markers, numbered 1 to 7. Each resolves its own team offset.
    /// </summary>
    GameObject[] enimyrobots;
    public GameObject PrefabMapMarkItem; //机器人飞机上发送的标记信息

    INotifier notifier;
    // Use this for initialization
    void Start()
    {
        robots = new List<GameObject>();
        data = ClientDataManager.Instance;
        notifier = new Notifier(ThreadPool.MainLoop);
        notifier.AddEvent(ProtoDef.MapClickInfo, OnMapClickInfo);
        notifier.AddEvent(505, new Action<UIBaseBeHitEvent>(OnUIBaseBeHit));
        enimyrobots = new GameObject[7];
        for (int i = 0; i < enimyrobots.Length; i++)
        {
            // Instantiated under robotArea with worldPositionStays false, so the prefab's local
            // layout is kept.
            enimyrobots[i] = Instantiate(prefabEnemyRobot, robotArea, false);
            // i+1 gives numbers 1–7, which MapEnemyRobot turns into red ids 1–7 or blue ids
            // 101–107.
            enimyrobots[i].GetComponent<MapEnemyRobot>().SetRobotID(i + 1);
        }
    }

    private void OnUIBaseBeHit(UIBaseBeHitEvent ev)
    {
        // Any team value other than red plays the blue base animation.
        if (ev.teamid == TeamIDType.TeamRed)
        {
            redbaseAnimation.Start(5);
        }
        else
        {
            bluebaseAnimation.Start(5);
        }
    }



    private void OnMapClickInfo(RecvProtoEvent ev)
    {
        try
        {
            MapClickInfoNotify info = (MapClickInfoNotify)ev.proto;
            //判断自己是否是对应队伍的用户,如果是对应队伍才解包
            if (info.teamid != data.ClientTeamID)
            {
                return;
            }

            if (info.type != 1) //只有飞机发来的标记才处理
            {
                return;
            }

            // A broadcast mark is shown to every robot of the team. A targeted mark is shown only
            // if the client's robot id appears among the six id slots.
            if (info.isSendAll == 1)//是否群发
            {
                SetMarkFromAirplane(info);
            }
            else
            {
                List<int> ids = new List<int>();
                for (int i = 0; i < 6; i++)
                {
                    // Zero slots are skipped. If robotid has fewer than six entries, the index
                    // exception goes to the catch below and is logged.
                    if (info.robotid[i] != 0)
                    {
                        ids.Add(info.robotid[i]);
                    }
                }
                if (ids.Contains(data.rdata.robotID))
                {
                    SetMarkFromAirplane(info);
                }
            }
        }
        catch (Exception e)
        {
            Debuger.LogError(DebugLogEnum.GAMESERVICE, string.Format("奇怪的错误 {0} {1}", e.Message, e.StackTrace));
        }
    }

    /// <summary>
    /// Remaining seconds the airplane mark stays visible, counted down in Update.
    /// </summary>
    float lasttime = 0.0f;
    bool showmarker = false;
    /// <summary>
    /// 对应机器人的标记
    /// </summary>
    /// <param name="info"></param>
    private void SetMarkFromAirplane(MapClickInfoNotify info)
    {
        // The timer is armed before the null check, so Update still runs it out even without a
        // mark object.
        lasttime = 10;
        showmarker = true;
        if (PrefabMapMarkItem == null)
        {
            return;
        }
        if (PrefabMapMarkItem.activeSelf == false)
        {
            PrefabMapMarkItem.SetActive(true);
        }
        Vector2 itemmap_size = new Vector2(424f, 240f);
        // Maps field metres to local units as x/28*424-212 and y/15*240-120. For example, (14,
        // 7.5) lands at (0, 0). Unlike robot icons, this position is not clamped.
        Vector2 pos = new Vector2(info.map_x / groundSize.x * itemmap_size.x - itemmap_size.x / 2.0f, info.map_y / groundSize.y * itemmap_size.y - itemmap_size.y / 2.0f);
        PrefabMapMarkItem.transform.localPosition = pos;

        PrefabMapMarkItem.GetComponent<MarkerMapItem>().SetIcon((MarkMapMode)info.mode);
        // Mode 5 shows the single transmitted byte as a one-character ASCII label. Every other
        // mode clears the label.
        if (5 == info.mode)
        {
            byte[] bytes = new byte[1] { info.ascii };
            string str = System.Text.Encoding.ASCII.GetString(bytes);
            PrefabMapMarkItem.GetComponent<MarkerMapItem>().SetIconText(str);
        }
        else
        {
            PrefabMapMarkItem.GetComponent<MarkerMapItem>().SetIconText("");
        }
        // The label shows the field coordinates rounded to two decimals.
        PrefabMapMarkItem.GetComponent<MarkerMapItem>().SetPositionText(string.Format("({0:F2},{1:F2})", info.map_x, info.map_y));
    }


    // Update is called once per frame
    void Update()
    {
        updateTimeSpan += Time.deltaTime;
        // The 0.1 s threshold is only checked here. DoUpdate resets the counter, so refreshes
        // happen every 0.1 s or a little later.
        if (updateTimeSpan > 0.1f)
        {
            DoUpdate();
        }

        if (redBaseAnimationTick > 0f)
        {
            redBaseAnimationTick -= Time.deltaTime;
        }

        // Pinning the cooldown to exactly 0 lets the equality test in UpdateBaseAnimation fire
        // again after the cooldown expires.
        if (redBaseAnimationTick < 0f)
        {
            redBaseAnimationTick = 0f;
        }

        if (blueBaseAnimationTick > 0f)
        {
            blueBaseAnimationTick -= Time.deltaTime;
        }

        if (blueBaseAnimationTick < 0f)
        {
            blueBaseAnimationTick = 0f;
        }


        if (showmarker)
        {
            if (PrefabMapMarkItem == null)
            {
                return;
            }
            // After ten seconds the mark is hidden and showmarker is turned off until the next
            // SetMarkFromAirplane.
            if (lasttime > 0)
            {
                lasttime -= Time.deltaTime;
                if (lasttime <= 0)
                {
                    showmarker = false;
                    lasttime = 0;
                    if (PrefabMapMarkItem.activeSelf)
                    {
                        PrefabMapMarkItem.SetActive(false);
                    }
                }
            }
        }
    }

    private void DoUpdate()
    {
        updateTimeSpan = 0;
        // While logged out, every indicator is cleared and own-robot markers are destroyed, and no
        // data is read.
        if (data.LoginStatus != ClientDataManager.LOGIN_STATUS_LOGINED)
        {
            ClearUI();
            return;
        }

        UpdateRune();
        UpdateRfidArea();
        UpdateRedStatus();
        UpdateBlueStatus();
        UpdateBaseAnimation();
        // Own-robot markers cover ids 1–5 for red and 101–105 for blue. Any other team value
        // leaves the current list unchanged.
        if (data.ClientTeamID == TeamIDType.TeamRed)
        {
            UpdateRobot(1, 5);
        }
        if (data.ClientTeamID == TeamIDType.TeamBlue)
        {
            UpdateRobot(101, 105);
        }
    }

    #region 更新ui

    private void ClearUI()
    {
        //增益区域
        rune.color = Color.clear;//符文
        redBaseArea.color = Color.clear;//红方增益点
        blueBaseArea.color = Color.clear;//蓝方增益点
        redOutpostArea.color = Color.clear;//红方增益点
        blueOutpostArea.color = Color.clear;//蓝方增益点

        redbaseAnimation.Stop();
        bluebaseAnimation.Stop();


        //红蓝飞机
        redGuard.color = Color.clear;   //红色哨兵图标
        redOutpost.color = Color.clear;   //红色前哨基地图标
        redAirplane.color = Color.clear;   //红色飞机

        blueGuard.color = Color.clear; //蓝色哨兵图标
        blueOutpost.color = Color.clear; //蓝色前哨基地图标
        blueAirplane.color = Color.clear; //蓝色飞机

        runeCountTime.text = string.Empty;

        // Destroying and clearing the list forces CreateRobot to rebuild after logging in again,
        // because the count then differs.
        foreach (var item in robots)
        {
            Destroy(item);
        }
        robots.Clear();

    }

    /// <summary>
    /// Picks one rune display by priority. Red state 3 or 6 comes first, then blue 3 or 6, then any
    /// state 1, 2, 4 or 5, then the red countdown, then the blue countdown. If none applies, the
    /// icon is cleared. For example, red state 1 with blue state 3 shows the blue sprite and blue
    /// time.
    /// </summary>
    private void UpdateRune()
    {
        rune.color = Color.white;
        runeCountTime.text = string.Empty;

        if (data.redRune.state == 3 || data.redRune.state == 6)
        {
            runeCountTime.text = data.redRune.time.ToString();
            rune.sprite = SpriteManager.Get("map_island_red");
            return;
        }
        if (data.blueRune.state == 3 || data.blueRune.state == 6)
        {
            runeCountTime.text = data.blueRune.time.ToString();
            rune.sprite = SpriteManager.Get("map_island_blue");
            return;
        }
        if (data.redRune.state == 1 || data.redRune.state == 2
            || data.blueRune.state == 1 || data.blueRune.state == 2
            || data.redRune.state == 4 || data.redRune.state == 5
            || data.blueRune.state == 4 || data.blueRune.state == 5
            )
        {
            rune.sprite = SpriteManager.Get("map_island_active");
            return;
        }
        if (data.redRune.availble_countdown != 0)
        {
            rune.sprite = SpriteManager.Get("map_island_counting");
            runeCountTime.text = data.redRune.availble_countdown.ToString();
            return;
        }
        if (data.blueRune.availble_countdown != 0)
        {
            rune.sprite = SpriteManager.Get("map_island_counting");
            runeCountTime.text = data.blueRune.availble_countdown.ToString();
            return;
        }
        rune.color = Color.clear;
    }

    private void UpdateRfidArea()
    {
        // Index 0 is red and index 1 is blue. While baseArea is null, the four markers keep their
        // previous colours.
        if (data.rfidSync.baseArea != null)
        {
            if (data.rfidSync.baseArea[0].enable)
            {
                redBaseArea.color = Color.white;
            }
            else
            {
                redBaseArea.color = Color.clear;
            }

            if (data.rfidSync.outpostArea[0].enable)
            {
                redOutpostArea.color = Color.white;
            }
            else
            {
                redOutpostArea.color = Color.clear;
            }

            if (data.rfidSync.baseArea[1].enable)
            {
                blueBaseArea.color = Color.white;
            }
            else
            {
                blueBaseArea.color = Color.clear;
            }

            if (data.rfidSync.outpostArea[1].enable)
            {
                blueOutpostArea.color = Color.white;
            }
            else
            {
                blueOutpostArea.color = Color.clear;
            }

        }



    }

    /// <summary>
    /// Counts connected robots in the inclusive id range. Only that count is compared with the
    /// marker list, so a rebuild happens when the number of connected robots changes.
    /// </summary>
    private void UpdateRobot(int min, int max)
    {
        int robotsOnline = 0;
        for (int i = min; i <= max; i++)
        {
            if (data.robotsData[i].robotStatus.connState)
            {
                robotsOnline++;
            }
        }

        if (robots.Count != robotsOnline)
        {
            CreateRobot(min, max);
        }
    }

    /// <summary>
    /// 根据在线状态实例化机器人
    /// </summary>
    private void CreateRobot(int min, int max)
    {
        // Rebuilds from scratch, so each connected id gets exactly one marker, passed to
        // MapRobot.Init.
        foreach (var item in robots)
        {
            Destroy(item);
        }
        robots.Clear();
        for (int i = min; i <= max; i++)
        {
            if (data.robotsData[i].robotStatus.connState)
            {
                GameObject go = Instantiate(prefabRobot, robotArea, false);
                go.GetComponent<MapRobot>().Init(i);
                robots.Add(go);
            }
        }
    }

    private void UpdateBaseAnimation()
    {
        // Base hits are tracked only after that team's outpost is no longer alive.
        if (!data.robotsData[RobotUserID.ROBOT_REDOUTPOST].robotStatus.survivalState)
        {
            int hp = data.robotsData[RobotUserID.ROBOT_REDBASE].curHP;
            // Any change in HP or shield updates the stored values. Only a drop can start the
            // animation.
            if (redcurhp != hp || redShield != data.baseShield.redShield)
            {
                if (redcurhp > hp || redShield > data.baseShield.redShield)
                {
                    // The animation plays only for the client's own team, during BATTLE, and when
                    // no cooldown is running. It then blocks repeats for 30 seconds.
                    if (redBaseAnimationTick == 0f && data.ClientTeamID == TeamIDType.TeamRed && data.GameProgressStatus == GameProgressType.BATTLE)
                    {
                        redBaseAnimationTick = 30f;
                        redbaseAnimation.Start(5);
                    }
                }

                redcurhp = hp;
                redShield = data.baseShield.redShield;
            }
        }

        if (!data.robotsData[RobotUserID.ROBOT_BLUEOUTPOST].robotStatus.survivalState)
        {
            int hp = data.robotsData[RobotUserID.ROBOT_BLUEBASE].curHP;
            if (bluecurhp != hp || blueShield != data.baseShield.blueShield)
            {
                if (bluecurhp > hp || blueShield > data.baseShield.blueShield)
                {
                    if (blueBaseAnimationTick == 0f && data.ClientTeamID == TeamIDType.TeamBlue && data.GameProgressStatus == GameProgressType.BATTLE)
                    {
                        blueBaseAnimationTick = 30f;
                        bluebaseAnimation.Start(5);
                    }
                }
                bluecurhp = hp;
                blueShield = data.baseShield.blueShield;
            }
        }
    }
    private void UpdateRedStatus()
    {
        //更新红色飞机位置
        if (data.ClientTeamID == TeamIDType.TeamRed)//红色飞机
        {
            if (!redAirplane.gameObject.activeSelf)
            {
                redAirplane.gameObject.SetActive(true);
            }
            UpdateRobotPos(RobotUserID.ROBOT_REDAIRPLANE, redAirplane);
        }
        else
        {
            if (redAirplane.gameObject.activeSelf)
            {
                redAirplane.gameObject.SetActive(false);
            }
        }
        // Icon colour follows status: clear when not connected, 0.3 alpha when connected but dead,
        // and white otherwise. The same rule applies to the guard and outpost.
        if (!data.robotsData[RobotUserID.ROBOT_REDAIRPLANE].robotStatus.connState)
        {
            redAirplane.color = Color.clear;
        }
        else if (!data.robotsData[RobotUserID.ROBOT_REDAIRPLANE].robotStatus.survivalState)
        {
            redAirplane.color = new Color(1, 1, 1, 0.3f);
        }
        else
        {
            redAirplane.color = Color.white;
        }

        if (!data.robotsData[RobotUserID.ROBOT_REDGUARD].robotStatus.connState)
        {
            redGuard.color = Color.clear;
        }
        else if (!data.robotsData[RobotUserID.ROBOT_REDGUARD].robotStatus.survivalState)
        {
            redGuard.color = new Color(1, 1, 1, 0.3f);
        }
        else
        {
            redGuard.color = Color.white;
        }


        if (!data.robotsData[RobotUserID.ROBOT_REDOUTPOST].robotStatus.connState)
        {
            redOutpost.color = Color.clear;
        }
        else if (!data.robotsData[RobotUserID.ROBOT_REDOUTPOST].robotStatus.survivalState)
        {
            redOutpost.color = new Color(1, 1, 1, 0.3f);
        }
        else
        {
            redOutpost.color = Color.white;
        }


    }

    private void UpdateBlueStatus()
    {
        //更新蓝色飞机位置
        if (data.ClientTeamID == TeamIDType.TeamBlue)//蓝色飞机
        {
            if (!blueAirplane.gameObject.activeSelf)
            {
                blueAirplane.gameObject.SetActive(true);
            }
            UpdateRobotPos(RobotUserID.ROBOT_BLUEAIRPLANE, blueAirplane);
        }
        else
        {
            if (blueAirplane.gameObject.activeSelf)
            {
                blueAirplane.gameObject.SetActive(false);
            }
        }
        if (!data.robotsData[RobotUserID.ROBOT_BLUEAIRPLANE].robotStatus.connState)
        {
            blueAirplane.color = Color.clear;
        }
        else if (!data.robotsData[RobotUserID.ROBOT_BLUEAIRPLANE].robotStatus.survivalState)
        {
            blueAirplane.color = new Color(1, 1, 1, 0.3f);
        }
        else
        {
            blueAirplane.color = Color.white;
        }


        if (!data.robotsData[RobotUserID.ROBOT_BLUEGUARD].robotStatus.connState)
        {
            blueGuard.color = Color.clear;
        }
        else if (!data.robotsData[RobotUserID.ROBOT_BLUEGUARD].robotStatus.survivalState)
        {
            blueGuard.color = new Color(1, 1, 1, 0.3f);
        }
        else
        {
            blueGuard.color = Color.white;
        }


        if (!data.robotsData[RobotUserID.ROBOT_BLUEOUTPOST].robotStatus.connState)
        {
            blueOutpost.color = Color.clear;
        }
        else if (!data.robotsData[RobotUserID.ROBOT_BLUEOUTPOST].robotStatus.survivalState)
        {
            blueOutpost.color = new Color(1, 1, 1, 0.3f);
        }
        else
        {
            blueOutpost.color = Color.white;
        }

    }




    #endregion

    public void OnDestroy()
    {
        // notifier is null if Start never ran, so handler removal is skipped in that case.
        if (notifier != null)
        {
            notifier.RemoveEvent(ProtoDef.MapClickInfo, OnMapClickInfo);
            notifier.RemoveEvent(505, new Action<UIBaseBeHitEvent>(OnUIBaseBeHit));
        }
        Debuger.LogFormat(DebugLogEnum.GAMESERVICE, "OnMapClickInfo 回调被释放");
    }

    /// <summary>
    /// Reads x/y of the robot's Vector4 position and maps it as x/28*424-212 and y/15*240-120. For
    /// example, x=28 gives 212, which LimitPos clamps to 200, and y=0 gives -120, which LimitPos
    /// raises to -106.
    /// </summary>
    private void UpdateRobotPos(int robot_id, Image img)
    {
        Vector2 itemmap_size = new Vector2(424f, 240f);
        Vector4 postion = data.robotsData[robot_id].position;
        Vector2 percentpos = new Vector2(postion.x / groundSize.x, postion.y / groundSize.y);
        percentpos.x = Mathf.Clamp01(percentpos.x);
        percentpos.y = Mathf.Clamp01(percentpos.y);
        Vector2 pos = new Vector2(postion.x / groundSize.x * itemmap_size.x - itemmap_size.x / 2.0f, postion.y / groundSize.y * itemmap_size.y - itemmap_size.y / 2.0f);

        pos = LimitPos(pos);
        img.rectTransform.localPosition = pos;
    }

    //地图填充大小
    private Vector2 LimitPos(Vector2 postion)
    {
        // Clamps icon positions to x in -200..200 and y in -106..107, inside the 424x240 map area.
        if (postion.x < -200f)
        {
            postion.x = -200f;
        }

        if (postion.x > 200f)
        {
            postion.x = 200f;
        }

        if (postion.y < -106)
        {
            postion.y = -106f;
        }

        if (postion.y > 107f)
        {
            postion.y = 107f;
        }

        return postion;
    }
}
