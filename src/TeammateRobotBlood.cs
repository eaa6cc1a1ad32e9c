/*
 * Draws a robot's HP as a row of segment images found among its children. Each refresh sets every
 * segment to zero width, then gives whole segments their native size and the next one a partial
 * width. All segments are tinted green under an HP or fire buff, otherwise red or blue by team.
 * Init sets the robot id and team, and blue bars fill from the opposite end.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// [机甲大师] 机器人血量 渲染
/// </summary>
public class TeammateRobotBlood : MonoBehaviour
{

    private int m_id;
    TeamType team;

    private float updateTimeSpan;           // 更新时间
    private ClientDataManager data;
    private Image[] bloodArr;
    private bool bBlueInit = false;
    public Color red;                       // 颜色
    public Color blue;                      // 颜色
    public Color green;                     // 颜色

    void Start()
    {
        bBlueInit = false;
        updateTimeSpan = 0;
        data = ClientDataManager.Instance;
        bloodArr = transform.GetComponentsInChildren<Image>();
    }

    public void Init(int id)
    {
        m_id = id;
        if (m_id >= (int)GameObjLayer.RedBegin && m_id <= (int)GameObjLayer.RedEnd)
        {
            team = TeamType.Red;
        }
        if (m_id >= (int)GameObjLayer.BlueBegin && m_id <= (int)GameObjLayer.BlueEnd)
        {
            team = TeamType.Blue;
        }
    }

    void Update()
    {
        updateTimeSpan += Time.deltaTime;
        if (updateTimeSpan > 0.1f)
        {
            DoUpdate();
        }
    }
    
    void DoUpdate()
    {
        // Reversed once, guarded by bBlueInit, so blue bars fill from the other end; reversing on
        // every refresh would flip the direction each time.
        if (!bBlueInit && m_id >= (int)GameObjLayer.BlueBegin && m_id <= (int)GameObjLayer.BlueEnd)
        {
            //栅格填充方式

            List<Image> rev = new List<Image>(bloodArr);
            rev.Reverse();
            bloodArr = rev.ToArray();
            bBlueInit = true;
        }
        updateTimeSpan = 0;
        if (data == null)
        {
            data = ClientDataManager.Instance;
        }
        // Ids outside robotsData, or ids with no entry, leave the bar as it was.
        if (m_id <= 0 || m_id >= data.robotsData.Length || data.robotsData[m_id] == null)
        {
            return;
        }
        for (int i = 0; i < bloodArr.Length; i++)
        {
            bloodArr[i].rectTransform.sizeDelta = Vector2.zero;
        }
        int cur = data.robotsData[m_id].curHP;
        int fix = data.robotsData[m_id].fixHP;

        // Zero HP returns with every segment already at zero width and skips the color step.
        if(cur == 0 || fix == 0)
        {
            return;
        }

        // For example, 375 of 500 HP over 10 segments gives 7.5: seven segments at native size and
        // the eighth at half its width.
        float amount = (float)cur / fix * bloodArr.Length;
        int intValue = (int)Math.Floor(amount);
        float floatValue = amount - intValue;
        int i2 = 0;
        for (; i2 < intValue; i2++)
        {
            // Current HP above max makes amount exceed the segment count; this stops the loop, and
            // the partial step below is skipped.
            if (i2 >= bloodArr.Length)
            {
                break;
            }
            bloodArr[i2].SetNativeSize();
        }
        if (i2 < bloodArr.Length)
        {
            bloodArr[i2].SetNativeSize();
            Vector2 vec = bloodArr[i2].rectTransform.sizeDelta;
            vec.x = vec.x * floatValue;
            bloodArr[i2].rectTransform.sizeDelta = vec;
           
        }

        // 血条颜色
        if (Utility.CheckBuffExist(m_id, (int)BuffCusType.BstHpUP) || Utility.CheckBuffExist(m_id, (int)BuffCusType.BstFireUp))
        {
            foreach (var v in bloodArr)
            {
                v.color = green;
            }
            return;
        }

        if (team == TeamType.Red)
        {
            foreach (var v in bloodArr)
            {
                v.color = red;
            }
            return;
        }
        if (team == TeamType.Blue)
        {
            foreach (var v in bloodArr)
            {
               v.color = blue;
            }
            return;
        }
    }
}
