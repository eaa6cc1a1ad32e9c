/*
 * Keeps the red and blue teammate grids in step with game progress. Start builds TeammateRobot
 * entries for ids 1, 3, 4, 5 and 101, 103, 104, 105, then listens for the first-sync and progress
 * acknowledgements. During battle or freeze the grids are rebuilt with connected robots only. On
 * returning to free, prepare or self-check, the full set is restored once.
 */
using System.Collections.Generic;
using UnityEngine;

// 机甲大师，头顶队友信息
public class TeammateItem : MonoBehaviour {
    public Transform redGrid;
    public Transform blueGrid;
    public GameObject redRobot;
    public GameObject blueRobot;

    Notifier notifier;
    ClientDataManager data;

    private List<GameObject> redRobots;
    private List<GameObject> blueRobots;
    /// <summary>
    /// True while the grids hold every robot regardless of connection; this lets the pre-battle
    /// states skip a rebuild when nothing was filtered out.
    /// </summary>
    private bool displayAllRobot = true;

    void Start()
    {
        data = ClientDataManager.Instance;
        redRobots = new List<GameObject>();
        blueRobots = new List<GameObject>();
        notifier = new Notifier(ThreadPool.MainLoop);
        notifier.AddEvent(ProtoDef.CurGameProgressAck, OnCurGameProgress);
        notifier.AddEvent(ProtoDef.FirstSyncAck, OnFirstSync);
        CreateRedTeammates(false);
        CreateBlueTeammates(false);
        displayAllRobot = true;
    }

    private void OnFirstSync(RecvProtoEvent ev)
    {
        // The first sync carries progress in its own payload, while the later acknowledgement is
        // read back from ClientDataManager.
        FirstSync fs = (FirstSync)ev.proto;
        OnProgressChange(fs.battleFirstData.progress);
    }

    private void OnCurGameProgress(RecvProtoEvent ev)
    {
        OnProgressChange(data.GameProgressStatus);
    }

    public void OnProgressChange(int progress)
    {
        switch (progress)
        {
            case GameProgressType.FREE:
            case GameProgressType.PREPARE:
            case GameProgressType.SELFCHECK:
                {
                    // Rebuilds only after a filtered battle list, so repeated pre-battle
                    // acknowledgements leave the grid alone.
                    if (displayAllRobot == false)
                    {
                        displayAllRobot = true;
                        CreateRedTeammates(false);
                        CreateBlueTeammates(false);
                    }
                }
                break;
            case GameProgressType.BATTLE:
            case GameProgressType.FREEZE:
                {
                    // Every battle or freeze acknowledgement rebuilds, so the list drops robots
                    // that disconnected since the last one.
                    displayAllRobot = false;
                    CreateRedTeammates(true);
                    CreateBlueTeammates(true);
                }
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// 添加其他TeammateRobot到满足条件的集合中
    /// </summary>
    /// <param name="passDisconnect">是否跳过断开连接的机器人</param>
    void CreateRedTeammates(bool passDisconnect)
    {
        foreach (var vRed in redRobots)
        {
            Destroy(vRed);
        }
        redRobots.Clear();
        // Counts down, so entries are added in the order 5, 4, 3, 1. Id 2 never gets an entry,
        // which gives at most four per side.
        for (int robotId = 5; robotId >= 1; --robotId)
        {
            if (robotId == 2)
            {
                continue;
            }
            if (passDisconnect && !data.robotsData[robotId].robotStatus.connState)
            {
                continue; //跳过断开连接的机器人
            }
            GameObject go = Instantiate(redRobot, redGrid, false);
            go.GetComponent<TeammateRobot>().SetRobotId(robotId);
            redRobots.Add(go);
        }
    }

    /// <summary>
    /// 添加其他TeammateRobot到满足条件的集合中
    /// </summary>
    /// <param name="passDisconnect">是否跳过断开连接的机器人</param>
    void CreateBlueTeammates(bool passDisconnect)
    {
        foreach (var vBlue in blueRobots)
        {
            Destroy(vBlue);
        }
        blueRobots.Clear();
        // Same layout as red: 105, 104, 103, 101, with 102 left out.
        for (int robotId = 105; robotId >= 101; --robotId)
        {
            if (robotId == 102)
            {
                continue;
            }
            if (passDisconnect && !data.robotsData[robotId].robotStatus.connState)
            {
                continue;
            }
            GameObject go = Instantiate(blueRobot, blueGrid, false);
            go.GetComponent<TeammateRobot>().SetRobotId(robotId);
            blueRobots.Add(go);
        }
    }
}
