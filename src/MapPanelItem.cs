/*
 * Draws the shared minimap about every 100 ms from ClientDataManager: rune state and countdown,
 * both teams' base and outpost areas, airplane, guard and outpost icons, base-hit animations and
 * icons for the own team's connected robots. OnEnable subscribes to base-hit and map-click events,
 * and OnDisable unsubscribes and clears the map. A map click for the own team shows a marker for
 * 10 seconds. When the client is not logged in, everything is hidden and the robot icons are
 * destroyed.
 */
using DG.Tweening;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 通用-地图控件
/// </summary>
public class MapPanelItem : MonoBehaviour
{
    public Image redGuard;
    public Image redOutpost;
    public Image redAirplane;
    public Image redBaseArea;
    public Image redOutpostArea;
    public Vector2 redAirplaneOnPortPos;
    public Vector2 redAirplaneOutPortPos;
    public BaseRobotAnimation redbaseAnimation;
    public Image rune;
    public Text runeCountTime;

    public Image blueGuard;
    public Image blueOutpost;
    public Image blueAirplane;
    public Image blueBaseArea;
    public Image blueOutpostArea;
    public Vector2 blueAirplaneOnPortPos;
    public Vector2 blueAirplaneOutPortPos;
    public BaseRobotAnimation bluebaseAnimation;

    int redcurhp = 0;
    int bluecurhp = 0;
    int redShield = 0;
    int blueShield = 0;
    /// <summary>
    /// Seconds left before the base animation may start again for that side; Update counts it down
    /// and floors it at zero.
    /// </summary>
    float redBaseAnimationTick = 0;
    float blueBaseAnimationTick = 0;
    /// <summary>
    /// Time since the last DoUpdate; DoUpdate resets it.
    /// </summary>
    float updateTimeSpan = 0;
    /// <summary>
    /// Field size used to scale positions into map pixels in UpdateRobotPos and
    /// SetMarkFromAirplane.
    /// </summary>
    Vector2 groundSize = new Vector2(5, 5);

    ClientDataManager data;


    public Transform robotArea;//机器人控件区域
    public GameObject prefabRobot;//机器人控件预制体
    public GameObject prefabEnemyRobot;//机器人控件预制体   敌方
    public GameObject PrefabMapMarkItem;// 地图标记
    private List<GameObject> robots;
    /// <summary>
    /// Seven enemy icons built once in Start with IDs 1 to 7 and hidden at first.
    /// </summary>
    private GameObject[] enimyrobots;

    // 响应地图点击的变量
    float lasttime;
    /// <summary>
    /// Marker countdown state: lasttime holds the seconds left while showmarker is true.
    /// </summary>
    bool showmarker = false;

    /// <summary>
    /// Created on the first OnEnable and reused, so handlers added there can be removed again on
    /// OnDisable.
    /// </summary>
    INotifier notifier;

    // Use this for initialization
    void Start()
    {
        // Start runs after OnEnable, so robots is still null if OnDisable runs first; ClearUI
        // checks for null for this case.
        this.robots = new List<GameObject>();
        this.data = ClientDataManager.Instance;
        this.enimyrobots = new GameObject[7];
        for (int i = 0; i < enimyrobots.Length; ++i)
        {
            enimyrobots[i] = Instantiate(prefabEnemyRobot, robotArea, false);
            enimyrobots[i].GetComponent<MapEnemyRobot>().SetRobotID(i + 1);
            enimyrobots[i].GetComponent<MapEnemyRobot>().Hide();
        }
    }

    /// <summary>
    /// Plays the base animation for the side that was hit without the 30-second limit used in
    /// UpdateBaseAnimation.
    /// </summary>
    private void OnUIBaseBeHit(UIBaseBeHitEvent ev)
    {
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

        // The cast and the robotid indexing are inside the try, so an unexpected message is logged
        // instead of breaking the event loop.
        try
        {
            var info = (MapClickInfoNotify)ev.proto;
            // Marks for the other team are ignored.
            if (info.teamid != data.ClientTeamID)
            {
                return;
            }
            if (info.type != 1) //1 标记， 2 信标
            {
                return;
            }
            // When isSendAll is 1 every client of the team shows the mark; otherwise only the
            // robots listed in robotid do.
            if (info.isSendAll == 1)
            {
                SetMarkFromAirplane(info);
            }
            else
            {
                var list = new List<int>();
                // Reads the first six slots and skips zero entries, so a zero in robotid never
                // matches a robot.
                for (int i = 0; i < 6; i++)
                {
                    if (info.robotid[i] != 0)
                    {
                        list.Add(info.robotid[i]);
                    }
                }
                if (list.Contains(data.rdata.robotID))
                {
                    SetMarkFromAirplane(info);
                }
            }
        }
        catch (Exception ex)
        {
            Debuger.LogError(DebugLogEnum.GAMESERVICE, $"奇怪的错误 {ex.Message} {ex.StackTrace}");
        }
    }

    /// <summary>
    /// Places the shared marker and starts its 10-second display; a later mark moves the same
    /// marker and restarts the timer.
    /// </summary>
    private void SetMarkFromAirplane(MapClickInfoNotify info)
    {
        // The timer is set before the null check, so Update's countdown runs even when no marker
        // prefab is assigned.
        lasttime = 10;
        showmarker = true;
        if (PrefabMapMarkItem == null)
        {
            return;
        }

        if (!PrefabMapMarkItem.activeSelf)
        {
            PrefabMapMarkItem.SetActive(true);
        }

        var size = new Vector2(350, 350);
        // Scales map coordinates by 350 pixels per 5 units, then shifts them by -212 and -120:
        // map_x 2.5 gives 175 - 212 = -37, and map_y 0 gives -120. Unlike robot icons, the marker
        // is not clamped.
        var _pos = new Vector2(info.map_x / groundSize.x * size.x - 212f, (info.map_y / (groundSize.y) * size.y) - 120f);
        PrefabMapMarkItem.transform.localPosition = _pos;
        PrefabMapMarkItem.GetComponent<MarkerMapItem>().SetIcon((MarkMapMode)info.mode);
        if (MarkMapMode.Other == (MarkMapMode)info.mode)
        {
            // Mode Other shows the single ASCII byte sent with the mark as the icon text.
            byte[] _data = new byte[1];
            _data[0] = info.ascii;
            var text = Encoding.ASCII.GetString(_data);
            PrefabMapMarkItem.GetComponent<MarkerMapItem>().SetIconText(text);
        }
        else
        {
            // Cleared for other modes so a letter from an earlier Other mark does not remain.
            PrefabMapMarkItem.GetComponent<MarkerMapItem>().SetIconText("");
        }
        // Shows the raw map coordinates with two decimals, such as "(2.50,0.00)".
        PrefabMapMarkItem.GetComponent<MarkerMapItem>().SetPositionText(string.Format("({0:F2},{1:F2})", info.map_x, info.map_y));

    }

    // Update is called once per frame
    void Update()
    {
        updateTimeSpan += Time.deltaTime;
        // DoUpdate resets updateTimeSpan, so the map refreshes at most about every 100 ms, not
        // every frame.
        if (updateTimeSpan > 0.100f)
        {
            DoUpdate();
        }

        // The countdown keeps running while the map is not refreshing, so the 30-second wait
        // always ends.
        if (redBaseAnimationTick > 0)
        {
            redBaseAnimationTick -= Time.deltaTime;
        }
        if (redBaseAnimationTick < 0)
        {
            redBaseAnimationTick = 0;
        }

        if (blueBaseAnimationTick > 0)
        {
            blueBaseAnimationTick -= Time.deltaTime;
        }
        if (blueBaseAnimationTick < 0)
        {
            blueBaseAnimationTick = 0;
        }

        // 接受地图标记
        if (showmarker == true)
        {
            // Returns only at the end of Update, so nothing else in this frame is skipped.
            if (PrefabMapMarkItem == null)
            {
                return;
            }
            // When the countdown reaches zero the marker is hidden and showmarker is cleared,
            // which stops this block until the next mark.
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


    /// <summary>
    /// Decodes the performance type of the first performance entry from Base64 GB2312 text and
    /// returns true only when it equals the localized "Message_performance_5" string.
    /// </summary>
    public bool IsAutoRobot()
    {
        if (UserIDConvertor.GetGB2312FromBase64(data.rdata.performance.data[0].性能类型) == LanguageManager.GetString("Message_performance_5"))
            return true;
        return false;
    }

    private void DoUpdate()
    {
        updateTimeSpan = 0;
        // When not logged in, every frame that would refresh clears the map instead.
        if (data.LoginStatus != LoginStatus.Logined)
        {
            ClearUI();
            return;
        }

        UpdateRune();
        UpdateRfidArea();

        UpdateRedStatus();
        UpdateBlueStatus();
        UpdateBaseAnimation();
        // Only the own team's robots get icons: IDs 1 to 5 for red and 101 to 105 for blue.
        if (data.ClientTeamID == TeamIDType.TeamRed)
        {
            UpdateRobot(1, 5);
        }
        if (data.ClientTeamID == TeamIDType.TeamBlue)
        {
            UpdateRobot(101, 105);
        }
    }


    private void ClearUI()
    {
        // Hiding works through a clear color, so the images stay active and later updates only
        // need to set a color again.
        rune.color = Color.clear;

        redBaseArea.color = Color.clear;
        blueBaseArea.color = Color.clear;
        redOutpostArea.color = Color.clear;
        blueOutpostArea.color = Color.clear;
        redbaseAnimation.Stop();
        bluebaseAnimation.Stop();

        redGuard.color = Color.clear;
        redOutpost.color = Color.clear;
        redAirplane.color = Color.clear;
        // Airplanes return to their on-port positions so the next login does not start from a
        // stale spot.
        redAirplane.rectTransform.localPosition = redAirplaneOnPortPos;

        blueGuard.color = Color.clear;
        blueOutpost.color = Color.clear;
        blueAirplane.color = Color.clear;
        blueAirplane.rectTransform.localPosition = blueAirplaneOnPortPos;

        runeCountTime.text = string.Empty;

        // 清空机器人
        if (robots != null)
        {
            foreach (var item in robots)
            {
                UnityEngine.Object.Destroy(item);
            }
            robots.Clear();
        }
    }

    //激活区
    private void UpdateRune()
    {
        // Made visible and cleared first, so each branch only sets what it shows; the last branch
        // hides it again.
        rune.color = Color.white;
        runeCountTime.text = string.Empty;

        if (data.redRune.state == 3 || data.redRune.state == 6)
        {
            runeCountTime.text = $"{data.redRune.time}";
            rune.sprite = SpriteManager.Get("map_island_red");
        }
        else if (data.blueRune.state == 3 || data.blueRune.state == 6)
        {
            runeCountTime.text = $"{data.blueRune.time}";
            rune.sprite = SpriteManager.Get("map_island_blue");
        }
        else
        {
            if (data.redRune.state == 1 || data.redRune.state == 2 ||
               data.blueRune.state == 1 || data.blueRune.state == 2 ||
               data.redRune.state == 4 || data.redRune.state == 5 ||
               data.blueRune.state == 4 || data.blueRune.state == 5
                )
            {
                rune.sprite = SpriteManager.Get("map_island_active");
            }
            else
            {
                if (data.redRune.availble_countdown != 0)
                {
                    rune.sprite = SpriteManager.Get("map_island_counting");
                    runeCountTime.text = $"{data.redRune.availble_countdown}";
                }
                else if (data.blueRune.availble_countdown != 0)
                {
                    rune.sprite = SpriteManager.Get("map_island_counting");
                    runeCountTime.text = $"{data.blueRune.availble_countdown}";
                }
                else
                {
                    rune.color = Color.clear;
                }
            }
        }
    }

    //特殊区域
    private void UpdateRfidArea()
    {
        // Nothing changes until baseArea arrives; after that index 0 drives the red areas and
        // index 1 the blue ones.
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
    /// Counts connected robots in the ID range from min to max, and rebuilds the icons only when
    /// that number differs from the number of icons shown.
    /// </summary>
    private void UpdateRobot(int min, int max)
    {
        int count = 0;
        // The bounds are inclusive, so 1 to 5 checks five robots.
        for (int i = min; i <= max; ++i)
        {
            if (data.robotsData[i].robotStatus.connState)
            {
                count += 1;
            }
        }
        if (robots.Count != count)
        {
            this.CreateRobot(min, max);
        }
    }

    /// <summary>
    /// Destroys every existing icon and builds one per connected robot in the range; MapRobot.Init
    /// gets the robot ID to set its sprites.
    /// </summary>
    private void CreateRobot(int min, int max)
    {
        foreach (var item in robots)
        {
            Destroy(item);
        }
        this.robots.Clear();

        for (int i = min; i <= max; ++i)
        {
            if (this.data.robotsData[i].robotStatus.connState)
            {
                GameObject go = Instantiate(prefabRobot, robotArea, false);
                go.GetComponent<MapRobot>().Init(i);
                this.robots.Add(go);
            }
        }
    }

    /// <summary>
    /// Starts a side's base animation when its outpost is no longer alive and its base HP or shield
    /// drops. It only does so for the client's own team while the game is running, and at most once
    /// every 30 seconds.
    /// </summary>
    private void UpdateBaseAnimation()
    {
        if (!data.robotsData[RobotUserID.ROBOT_REDOUTPOST].robotStatus.survivalState)
        {
            int curHp = data.robotsData[RobotUserID.ROBOT_REDBASE].curHP;
            // The stored values start at zero, so the first reading with HP above zero counts as a
            // change but not a drop and is only recorded.
            if (redcurhp != curHp || redShield != data.baseShield.redShield)
            {
                if (redcurhp > curHp || redShield > data.baseShield.redShield) // 血量减少或装甲值减少
                {
                    if (redBaseAnimationTick == 0 && data.ClientTeamID == TeamIDType.TeamRed && data.GameProgressStatus == GameStatus.Gaming)
                    {
                        // Blocks a new start until Update has counted this back down to zero.
                        redBaseAnimationTick = 30.0f;
                        redbaseAnimation.Start(5);
                    }
                }
                // Recorded for every change, including increases, so the next drop is measured
                // from the latest values.
                redcurhp = curHp;
                redShield = data.baseShield.redShield;
            }
        }

        if (!data.robotsData[RobotUserID.ROBOT_BLUEOUTPOST].robotStatus.survivalState)
        {
            int curHp = data.robotsData[RobotUserID.ROBOT_BLUEBASE].curHP;
            if (bluecurhp != curHp || blueShield != data.baseShield.blueShield)
            {
                if (bluecurhp > curHp || blueShield > data.baseShield.blueShield) // 血量减少或装甲值减少
                {
                    if (blueBaseAnimationTick == 0 && data.ClientTeamID == TeamIDType.TeamBlue && data.GameProgressStatus == GameStatus.Gaming)
                    {
                        blueBaseAnimationTick = 30.0f;
                        bluebaseAnimation.Start(5);
                    }
                }
                bluecurhp = curHp;
                blueShield = data.baseShield.blueShield;
            }
        }

    }

    /// <summary>
    /// The red airplane icon is shown and positioned only for red clients; guard and outpost colors
    /// update for both teams.
    /// </summary>
    private void UpdateRedStatus()
    {
        if (data.ClientTeamID == TeamIDType.TeamRed)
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
        // Same colour rule for each icon: clear when not connected, 30% alpha when connected but
        // not alive, white otherwise.
        if (!data.robotsData[RobotUserID.ROBOT_REDAIRPLANE].robotStatus.connState)
        {
            redAirplane.color = Color.clear;
        }
        else
        {
            if (!data.robotsData[RobotUserID.ROBOT_REDAIRPLANE].robotStatus.survivalState)
            {
                redAirplane.color = new Color(1, 1, 1, 0.3f);
            }
            else
            {
                redAirplane.color = Color.white;
            }
        }

        if (!data.robotsData[RobotUserID.ROBOT_REDGUARD].robotStatus.connState)
        {
            redGuard.color = Color.clear;
        }
        else
        {
            if (!data.robotsData[RobotUserID.ROBOT_REDGUARD].robotStatus.survivalState)
            {
                redGuard.color = new Color(1, 1, 1, 0.3f);
            }
            else
            {
                redGuard.color = Color.white;
            }
        }

        if (!data.robotsData[RobotUserID.ROBOT_REDOUTPOST].robotStatus.connState)
        {
            redOutpost.color = Color.clear;
        }
        else
        {
            if (!data.robotsData[RobotUserID.ROBOT_REDOUTPOST].robotStatus.survivalState)
            {
                redOutpost.color = new Color(1, 1, 1, 0.3f);
            }
            else
            {
                redOutpost.color = Color.white;
            }
        }
    }

    /// <summary>
    /// Same as UpdateRedStatus for blue: the airplane appears only for blue clients.
    /// </summary>
    private void UpdateBlueStatus()
    {
        if (data.ClientTeamID == TeamIDType.TeamBlue)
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
        else
        {
            if (!data.robotsData[RobotUserID.ROBOT_BLUEAIRPLANE].robotStatus.survivalState)
            {
                blueAirplane.color = new Color(1, 1, 1, 0.3f);
            }
            else
            {
                blueAirplane.color = Color.white;
            }
        }
        if (!data.robotsData[RobotUserID.ROBOT_BLUEGUARD].robotStatus.connState)
        {
            blueGuard.color = Color.clear;
        }
        else
        {
            if (!data.robotsData[RobotUserID.ROBOT_BLUEGUARD].robotStatus.survivalState)
            {
                blueGuard.color = new Color(1, 1, 1, 0.3f);
            }
            else
            {
                blueGuard.color = Color.white;
            }
        }
        if (!data.robotsData[RobotUserID.ROBOT_BLUEOUTPOST].robotStatus.connState)
        {
            blueOutpost.color = Color.clear;
        }
        else
        {
            if (!data.robotsData[RobotUserID.ROBOT_BLUEOUTPOST].robotStatus.survivalState)
            {
                blueOutpost.color = new Color(1, 1, 1, 0.3f);
            }
            else
            {
                blueOutpost.color = Color.white;
            }
        }
    }

    /// <summary>
    /// Removes the base-hit handler again on destruction; the removal in OnDisable also covers map
    /// clicks.
    /// </summary>
    public void OnDestroy()
    {
        if (notifier != null)
        {
            notifier.RemoveEvent((int)EventType.UIBaseBeHit, OnUIBaseBeHit);
        }
        Debuger.LogFormat(DebugLogEnum.GAMESERVICE, "OnMapClickInfo 回调被释放");
    }

    /// <summary>
    /// Scales a robot's field position into map pixels with 424 by 240 over groundSize, shifted by
    /// -212 and -120, then clamps it. With the 5 by 5 field, x = 2.5 gives 212 - 212 = 0, and x = 5
    /// gives 212, clamped to 200.
    /// </summary>
    private void UpdateRobotPos(int robot_id, Image img)
    {
        Vector4 pos = data.robotsData[robot_id].position;
        var size = new Vector2(424, 240);
        Vector2 rpos = new Vector2(pos.x / groundSize.x, pos.y / groundSize.y);
        rpos.x = Mathf.Clamp01(rpos.x);
        rpos.y = Mathf.Clamp01(rpos.y);
        Vector2 _pos = new Vector2((pos.x / (groundSize.x) * size.x - 212f), (pos.y / (groundSize.y) * size.y) - 120f);
        _pos = LimitPos(_pos);
        img.rectTransform.localPosition = _pos;
    }
    /// <summary>
    /// Keeps icons inside the map: x in -200 to 200 and y in -106 to 107.
    /// </summary>
    private Vector2 LimitPos(Vector2 postion)
    {
        if (postion.x < -200)
            postion.x = -200;
        if (postion.x > 200)
            postion.x = 200;
        if (postion.y < -106)
            postion.y = -106;
        if (postion.y > 107)
            postion.y = 107;
        return postion;
    }
    /// <summary>
    /// Clears the map first so nothing stale is shown when the panel is enabled again; OnEnable
    /// then adds both handlers again.
    /// </summary>
    public void OnDisable()
    {
        ClearUI();
        if (notifier != null)
        {
            notifier.RemoveEvent((int)EventType.UIBaseBeHit, OnUIBaseBeHit);
            notifier.RemoveEvent(ProtoDef.MapClickInfo, OnMapClickInfo);
        }
    }
    public void OnEnable()
    {
        if (notifier == null)
        {
            notifier = new Notifier(ThreadPool.MainLoop);
        }
        notifier.AddEvent((int)EventType.UIBaseBeHit, OnUIBaseBeHit);
        notifier.AddEvent(ProtoDef.MapClickInfo, OnMapClickInfo);

    }
}
