/*
 * Shows the client team's airplane, guard and outpost icons, refreshing about every 100 ms from
 * ClientDataManager. It chooses the red or blue robot IDs from the client's team, and moves this
 * whole item to the team airplane's map position. When the client is not logged in, all three
 * icons are cleared.
 */
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 通用-地图控件
/// </summary>
public class MapTeamItem : MonoBehaviour
{
    public Image airplane;
    public Image guard;
    public Image outpost;
    public Vector2 airplaneOnPortPos;
    public Vector2 airplaneOutPortPos;

    /// <summary>
    /// Time since the last DoUpdate; DoUpdate resets it to zero.
    /// </summary>
    float updateTimeSpan = 0;
    ClientDataManager data;
    /// <summary>
    /// Field size that UpdateRobotPos scales positions by.
    /// </summary>
    Vector2 groundSize = new Vector2(28, 15);
    
    // Use this for initialization
    void Start()
    {
        this.data = ClientDataManager.Instance;
    }

    // Update is called once per frame
    void Update()
    {
        updateTimeSpan += Time.deltaTime;
        // DoUpdate resets updateTimeSpan, so the refresh runs at most about every 100 ms.
        if (updateTimeSpan > 0.100f)
        {
            DoUpdate();
        }

    }

    private void DoUpdate()
    {
        updateTimeSpan = 0;
        // When not logged in, each refresh hides the icons and stops there.
        if (data.LoginStatus != LoginStatus.Logined)
        {
            ClearUI();
            return;
        }
        // Neither branch runs if the team is not red or blue, so the icons keep their last state.
        if (data.ClientTeamID == TeamIDType.TeamRed)
        {
            UpdateRedInfo();
        }
        if (data.ClientTeamID == TeamIDType.TeamBlue)
        {
            UpdateBlueInfo();
        }
    }


    /// <summary>
    /// Hides the icons with a clear color and leaves the item where it was last placed.
    /// </summary>
    private void ClearUI()
    {
        guard.color = Color.clear;
        outpost.color = Color.clear;
        airplane.color = Color.clear;
    }

    /// <summary>
    /// Places the item at the red airplane, then colors each icon: clear when not connected, 30%
    /// alpha when connected but not alive, white when alive.
    /// </summary>
    private void UpdateRedInfo()
    {
        UpdateRobotPos(RobotUserID.ROBOT_REDAIRPLANE);
        if (!data.robotsData[RobotUserID.ROBOT_REDAIRPLANE].robotStatus.connState)
        {
            airplane.color = Color.clear;
        }
        else
        {
            if (!data.robotsData[RobotUserID.ROBOT_REDAIRPLANE].robotStatus.survivalState)
            {
                airplane.color = new Color(1, 1, 1, 0.3f);
            }
            else
            {
                airplane.color = Color.white;
            }
        }

        if (!data.robotsData[RobotUserID.ROBOT_REDGUARD].robotStatus.connState)
        {
            guard.color = Color.clear;
        }
        else
        {
            if (!data.robotsData[RobotUserID.ROBOT_REDGUARD].robotStatus.survivalState)
            {
                guard.color = new Color(1, 1, 1, 0.3f);
            }
            else
            {
                guard.color = Color.white;
            }
        }

        if (!data.robotsData[RobotUserID.ROBOT_REDOUTPOST].robotStatus.connState)
        {
            outpost.color = Color.clear;
        }
        else
        {
            if (!data.robotsData[RobotUserID.ROBOT_REDOUTPOST].robotStatus.survivalState)
            {
                outpost.color = new Color(1, 1, 1, 0.3f);
            }
            else
            {
                outpost.color = Color.white;
            }
        }
    }

    /// <summary>
    /// Same as UpdateRedInfo with the blue robot IDs.
    /// </summary>
    private void UpdateBlueInfo()
    {
        UpdateRobotPos(RobotUserID.ROBOT_BLUEAIRPLANE);

        if (!data.robotsData[RobotUserID.ROBOT_BLUEAIRPLANE].robotStatus.connState)
        {
            airplane.color = Color.clear;
        }
        else
        {
            if (!data.robotsData[RobotUserID.ROBOT_BLUEAIRPLANE].robotStatus.survivalState)
            {
                airplane.color = new Color(1, 1, 1, 0.3f);
            }
            else
            {
                airplane.color = Color.white;
            }
        }
        if (!data.robotsData[RobotUserID.ROBOT_BLUEGUARD].robotStatus.connState)
        {
            guard.color = Color.clear;
        }
        else
        {
            if (!data.robotsData[RobotUserID.ROBOT_BLUEGUARD].robotStatus.survivalState)
            {
                guard.color = new Color(1, 1, 1, 0.3f);
            }
            else
            {
                guard.color = Color.white;
            }
        }

        if (!data.robotsData[RobotUserID.ROBOT_BLUEOUTPOST].robotStatus.connState)
        {
            outpost.color = Color.clear;
        }
        else
        {
            if (!data.robotsData[RobotUserID.ROBOT_BLUEOUTPOST].robotStatus.survivalState)
            {
                outpost.color = new Color(1, 1, 1, 0.3f);
            }
            else
            {
                outpost.color = Color.white;
            }
        }
    }

    /// <summary>
    /// Moves this item's own transform, not a single icon, so all three icons follow the airplane's
    /// position.
    /// </summary>
    private void UpdateRobotPos(int robot_id)
    {
        Vector4 pos = data.robotsData[robot_id].position;
        var size = new Vector2(424, 240);
        Vector2 rpos = new Vector2(pos.x / groundSize.x, pos.y / groundSize.y);
        rpos.x = Mathf.Clamp01(rpos.x);
        rpos.y = Mathf.Clamp01(rpos.y);
        // Maps the 28 by 15 field onto 424 by 240 pixels minus 212 and 120: position (28, 15)
        // gives (212, 120), which LimitPos clamps to (200, 107).
        Vector2 _pos = new Vector2((pos.x / (groundSize.x) * size.x - 212f), (pos.y / (groundSize.y) * size.y) - 120f);
        _pos = LimitPos(_pos);
        this.transform.localPosition = _pos;
    }
    /// <summary>
    /// Keeps the item within x from -200 to 200 and y from -106 to 107.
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
}
