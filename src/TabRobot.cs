/*
 * Drives one robot row in the tab panel. After InitId sets which robotsData entry it shows, it
 * refreshes every 0.1 seconds or so. Each refresh sets the HP bar and value, the attack, heat,
 * cooldown and reward figures, a status tip, the seat-number and avatar sprites, the localized
 * type name and a level icon. While not logged in the numeric fields are zeroed, but the icons are
 * still recomputed from the stored robot data.
 */
using UnityEngine;
using UnityEngine.UI;

//Item - [Robot] 头顶机器人
public class TabRobot : MonoBehaviour
{
    /*
     *  id - 机器人编号
     *  avatar - 机器人图片
     *  level - 机器人等级
     *  tip - 机器人 [掉线|禁赛|死亡|无]
     *  robotName - 机器人名称
     *  blood - 机器人血条
     *  bloodValue - 机器人血量值
     *  skill_power - 机器人 攻击力
     *  skill_heat -  机器人 热量限制
     *  skill_speed - 机器人 冷却
     *  reward -  机器人 奖励值
     */
    TeamType team;
    private int m_id;
    public Image id;
    public Image avatar;
    public Image level;
    public Image tip;
    public Text robotName;
    public Image blood;
    public Text bloodValue;
    public Text skill_power;
    public Text skill_heat;
    public Text skill_speed;
    public Text reward;

    private string teamLabel;
    private float updateTimeSpan;
    private ClientDataManager data;
    
    /// <summary>
    /// Must run before the first Update, because data stays null until it is set here; TabItem
    /// calls it right after Instantiate.
    /// </summary>
    public void InitId(int _id)
    {
        m_id = _id;
        updateTimeSpan = 0;
        data = ClientDataManager.Instance;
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
        updateTimeSpan = 0;
        if (data.LoginStatus != ClientDataManager.LOGIN_STATUS_LOGINED)
        {
            // There is no return here, so the tip, id, avatar and level icons below still update
            // from the cached robot data.
            ClearData();
        }
        else
        {
            int curHP = data.robotsData[m_id].curHP;
            int fixHP = data.robotsData[m_id].fixHP;
            // Guards the division; for example, curHP 300 and fixHP 500 give a fill of 0.6.
            if (curHP == 0 || fixHP == 0)
            {
                blood.fillAmount = 0;
            }
            else
            {
                blood.fillAmount = (float)curHP / fixHP;
            }
            bloodValue.text = curHP + " / " + fixHP;
            skill_power.text = data.robotsData[m_id].fixPower + "";
            reward.text = data.robotsData[m_id].expOffer + "";
            // Hero robots show the big heat and speed values and every other type shows the small
            // ones; sappers are then overwritten with dashes below.
            skill_heat.text = data.robotsData[m_id].robotType == RobotType.HERO ? data.robotsData[m_id].bigFixHeat + "" : data.robotsData[m_id].smallFixHeat + "";
            skill_speed.text = data.robotsData[m_id].robotType == RobotType.HERO ? data.robotsData[m_id].bigFixSpeed + "" : data.robotsData[m_id].smallFixSpeed + "";
            // 工程机器人 热量上限 和 冷却, 攻击力无数据
            if (data.robotsData[m_id].robotType == RobotType.SAPPER)
            {
                skill_power.text = "-";
                skill_heat.text = "-";
                skill_speed.text = "-";
            }          
        }

        tip.gameObject.SetActive(true);
        // Tip priority: offline first, then the DeathNormal_XJ death sub-state shown as banned,
        // then dead. A connected, living robot shows no tip.
        if (!data.robotsData[m_id].robotStatus.connState)
        {
            tip.sprite = SpriteManager.Get("validate_offline");
        }
        else if(data.robotsData[m_id].robotStatus.deathSubState == (int)RobotStatusSub.DeathNormal_XJ)
        {
            tip.sprite = SpriteManager.Get("validate_ban");
        }
        else if (!data.robotsData[m_id].robotStatus.survivalState)
        {
            tip.sprite = SpriteManager.Get("validate_dead");
        }
        else
        {
            tip.gameObject.SetActive(false);
        }

        int logicSidx = 0;
        if (m_id >= (int)GameObjLayer.RedBegin && m_id <= (int)GameObjLayer.RedEnd)
        {
            logicSidx = m_id;
            teamLabel = "red";
            team = TeamType.Red;
        }
        if (m_id >= (int)GameObjLayer.BlueBegin && m_id <= (int)GameObjLayer.BlueEnd)
        {
            teamLabel = "blue";
            team = TeamType.Blue;
            // Blue ids map to a 1-based seat, so BlueBegin becomes 1 and BlueBegin+2 becomes 3,
            // while red ids are used as they are. Seat 3 on blue then loads "blue_tab_id_3".
            logicSidx = m_id - (int)GameObjLayer.BlueBegin + 1;
        }
        id.sprite = SpriteManager.Get(string.Format("{0}_tab_id_{1}", teamLabel, logicSidx));
        string robotTypeLabel; // hero | sapper | guard | infantry
        if (data.robotsData[m_id].robotType == RobotType.HERO)
        {
            robotTypeLabel = "hero";
        }
        else if (data.robotsData[m_id].robotType == RobotType.SAPPER)
        {
            robotTypeLabel = "sapper";
        }
        else if (data.robotsData[m_id].robotType == RobotType.GUARD)
        {
            robotTypeLabel = "guard";
        }
        else
        {
            robotTypeLabel = "infantry";
        }
        // For example, a dead red hero uses "red_tab_hero_dead"; any type not matched above falls
        // back to infantry.
        string posterName = string.Format("{0}_tab_{1}", teamLabel, robotTypeLabel);
        if (!data.robotsData[m_id].robotStatus.survivalState)
        {
            posterName += "_dead";
        }
        avatar.sprite = SpriteManager.Get(posterName);

        if (data.robotsData[m_id].robotType == RobotType.HERO)
        {
            robotName.text = LanguageManager.GetString("Robot_Hero");
            level.gameObject.SetActive(true);
        }
        else if (data.robotsData[m_id].robotType == RobotType.SAPPER)
        {
            robotName.text = LanguageManager.GetString("Robot_Engineer");
            // Sappers have no level icon; heroes and all other types show it.
            level.gameObject.SetActive(false);
        }
        else
        {
            robotName.text = LanguageManager.GetString("Robot_Standard");
            level.gameObject.SetActive(true);
        }
        if (data.robotsData[m_id].level == 3)
        {
            level.sprite = SpriteManager.Get("tab_level_3");
        }
        else if (data.robotsData[m_id].level == 2)
        {
            level.sprite = SpriteManager.Get("tab_level_2");
        }
        else
        {
            // Any level other than 2 or 3, including 0, shows the level 1 icon.
            level.sprite = SpriteManager.Get("tab_level_1");
        }
    }

    /// <summary>
    /// 没有连接视为机器人数据丢失，将 频道中机器人的数据重置
    /// </summary>
    void ClearData()
    {
        // Only the numbers are cleared; the name, avatar and icons keep their last sprites.
        blood.fillAmount = 0;
        bloodValue.text = "0";
        skill_heat.text = "0";
        skill_power.text = "0";
        skill_speed.text = "0";
        reward.text = "0";
    }
}
