/*
 * Keeps a grid of buff icons in step with the buff slots of the robot chosen through InitId. Start
 * prepares the list, and Update calls DoUpdate about every 0.1 s. DoUpdate empties the grid unless
 * the client is logged in and the id is nonzero; otherwise UpdateBuff compares the slots in
 * ClientDataManager with bufflist. A new buff id gets a RobotBuffItem built from the buffItem
 * prefab under grid, a known id gets its remaining time, and an item whose id has left the slots
 * is destroyed. GetBuffIcon supplies each icon and also decides which ids appear at all.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RobotBuffGrid : MonoBehaviour
{
    int m_id;
    public Transform grid;
    public GameObject buffItem;

    /// <summary>
    /// Items carried over from pass to pass; the extra item spawned for id 23 is never stored here.
    /// </summary>
    List<RobotBuffItem> bufflist;
    float updateTimeSpan;

    ClientDataManager data;
    // Use this for initialization
    void Start()
    {
        updateTimeSpan = 0;
        data = ClientDataManager.Instance;
        bufflist = new List<RobotBuffItem>();
    }

   /// <summary>
   /// Until an id other than 0 is set, every DoUpdate empties the grid.
   /// </summary>
   public  void InitId(int _id)
    {
        m_id = _id;
    }

    // Update is called once per frame
    void Update()
    {
        updateTimeSpan += Time.deltaTime;
        if (updateTimeSpan > 0.1f)
            DoUpdate();
    }

    void DoUpdate()
    {
        updateTimeSpan = 0;
        if (data.LoginStatus != ClientDataManager.LOGIN_STATUS_LOGINED || m_id == 0)
        {
            DestroyAllBuff();
            return;
        }
        UpdateBuff();
    }

    void DestroyAllBuff()
    {
        if (bufflist.Count > 0)
        {
            foreach (var buff in bufflist)
            {
                Destroy(buff.gameObject);
            }
            bufflist.Clear();
        }
    }

    void UpdateBuff()
    {
        // robotsData is indexed with m_id, so the id must be a valid index or key there.
        BuffItem[] slots = data.robotsData[m_id].buffSlots;
        List<RobotBuffItem> insertlist = new List<RobotBuffItem>();

        foreach (BuffItem s in slots)
        {
            if (s.buffId != 0)
            {
                Sprite sp = GetBuffIcon(s.buffId);
                // Ids whose icon lookup returns null, such as 31 or any unlisted id, are never
                // shown.
                if (sp == null)
                    continue;
                bool found = false;
                RobotBuffItem existing = null;
                foreach (RobotBuffItem b in bufflist)
                {
                    if (b.id == s.buffId)
                    {
                        found = true;
                        existing = b;
                        break;
                    }
                }
                if (!found)
                {
                    // New items go into insertlist and join bufflist only after the loop, so two
                    // slots with the same new id in one pass each create an item.
                    RobotBuffItem sslot = Instantiate(buffItem, grid, false).GetComponent<RobotBuffItem>();
                    sslot.Init(s.buffId, s.cdTime, sp);
                    insertlist.Add(sslot);
                    if(s.buffId==23)
                    {
                        // This extra item starts with id 255 and a time of 1; RobotBuffItem
                        // destroys it one second later by itself, so it is never tracked or
                        // removed here.
                        Instantiate(buffItem, grid, false).GetComponent<RobotBuffItem>().Init(255,1,null);
                    }
                }
                else
                {
                    existing.SetTime(s.cdTime);
                }
            }
        }

        foreach (var item in insertlist)
        {
            bufflist.Add(item);
        }


        // Removals are gathered first and applied afterwards, because removing from bufflist while
        // enumerating it would throw.
        List<RobotBuffItem> deletelist = new List<RobotBuffItem>();
        foreach (var buffItem in bufflist)
        {
            bool canBeDestroy = true;
            foreach (var slot in slots)
            {
                if(slot.buffId == buffItem.id)//表示还存在buff
                {
                    canBeDestroy = false;
                    break;
                }
            }
            if(canBeDestroy)
            {
                deletelist.Add(buffItem);
            }
        }
        foreach (var item in deletelist)
        {
            bufflist.Remove(item);
            Destroy(item.gameObject);
        }
    }

    /// <summary>
    /// Maps a buff id to its icon sprite; several ids share one sprite, and 3, 36 and 37 all use
    /// the same one.
    /// </summary>
    Sprite GetBuffIcon(int id)
    {
        switch (id)
        {
            case 1:
                return SpriteManager.Get("buff_2020_addhp_5");
            case 2:
                return SpriteManager.Get("buff_2020_addhp_2");
            case 3:
            case RobotBuffItem.BuffMode.BloodPackUseBeforeBuff://使用血量补充前的buff
            case RobotBuffItem.BuffMode.BloodPackUseIngBuff://使用血量补充中的buff
                return SpriteManager.Get("buff_2020_addhp_10");
            case 5:
                return SpriteManager.Get("buff_2020_shield_100");
            case 8:
                return SpriteManager.Get("buff_2020_rune_small");
            case 9:
                return SpriteManager.Get("buff_2020_rune_big");
            case 10:
                return SpriteManager.Get("buff_2020_cool_3");
            case 11:
                return SpriteManager.Get("buff_2020_cool_5");
            case 13:
                return SpriteManager.Get("buff_2020_shield_100");
            case 14:
                return SpriteManager.Get("buff_2020_shield_50");
            case 15:
                return SpriteManager.Get("buff_2020_shield_100");
            case 23:
                return SpriteManager.Get("buff_2020_cool_3");
            case 24:
                return SpriteManager.Get("buff_2020_shield_50");
            case 28:
                return SpriteManager.Get("buff_2020_shield_50");
            case 29:
                return SpriteManager.Get("buff_2020_fly_cyan");
            case 31:
                return null;
            case 32:
                return SpriteManager.Get("buff_2020_42");
	        case 34:
                return SpriteManager.Get("buff_2020_cool_2");
            default:
                // An unlisted id logs this warning on every pass while it stays in a slot, because
                // UpdateBuff asks again each time.
                Debuger.LogWarning(DebugLogEnum.GAMESERVICE, "未能找到该buff id："+id);
                return null;
        }
    }
}
