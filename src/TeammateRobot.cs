/*
 * Renders one teammate card. SetRobotId picks the robot and team, sets the seat sprite and passes
 * the id to the buff grid. Update then refreshes the card from ClientDataManager whenever more
 * than 0.1 seconds have accumulated. DoUpdate chooses between an offline look, with icons hidden
 * and blood frames at blood_0, and the online path. The online path re-enables the icons and then
 * sets avatar, level, blood, tip and background in that order, so later steps can hide what
 * UpdateOnline showed.
 */
using UnityEngine;
using UnityEngine.UI;

//Item - [TeammateRobotBlood] 基础血条
//Item - [Robot] 基础机器人
public class TeammateRobot : MonoBehaviour {

    private int m_id;
    TeamType team;
    public Image tip;
    public Image level;
    public Image idShow;
    public Image avatar;
    public Image addbuff; //维修站,烽火台
    public Image invincible; // 无敌
    public Text reliving; // 针对复活倒计时
    public Image background;
    public RobotBuffGrid buffgrid;
    public Image blood_gray;
    public Image blood_mask;
    public Image blood_slid;

    private float updateTimeSpan;
    private ClientDataManager data;

    void Start () {
        updateTimeSpan = 0;
        data = ClientDataManager.Instance;
    }

    public void SetRobotId(int _id)
    {
        m_id = _id;
        updateTimeSpan = 1f;
        string avatarName = "{0}_teammate_id_{1}";
        if (m_id >= 1 && m_id <= 5)
        {
            team = TeamType.Red;
            // Red ids 1–5 keep their number and blue ids 101–105 drop 100, so 103 gives
            // "blue_teammate_id_3". Ids outside both ranges leave the team unset and the name
            // placeholders unformatted.
            avatarName = string.Format(avatarName, "red", m_id);
        }
        if (m_id >= 101 && m_id <= 105)
        {
            team = TeamType.Blue;
            avatarName = string.Format(avatarName, "blue", m_id - 100);
        }
        idShow.sprite = SpriteManager.Get(avatarName);
        buffgrid.InitId(_id);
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
        if (data.LoginStatus != ClientDataManager.LOGIN_STATUS_LOGINED)
        {
            UpdateOffline();
            return;
        }
        // A disconnected robot is drawn offline only outside freeze, battle and battle validation.
        // During those states it stays on the online path, and UpdateTip shows the disconnect icon
        // instead.
        if (!data.robotsData[m_id].robotStatus.connState && data.GameProgressStatus != GameProgressType.FREEZE && data.GameProgressStatus != GameProgressType.BATTLE && data.GameProgressStatus != GameProgressType.BATTLE_VALIDATE)
        {
            UpdateOffline();
            return;
        }
        // UpdateOnline must come first, because UpdateLevel hides the level for sappers and
        // UpdateTip may hide the tip. If UpdateOnline ran after them, it would switch those icons
        // back on.
        UpdateOnline();
        UpdateAvatar();
        UpdateLevel();
        UpdateBlood();
        UpdateTip();
        UpdateBG();
    }

    void UpdateOffline()
    {
        if (tip.IsActive())
        {
            tip.gameObject.SetActive(false);
        }
        if (level.IsActive())
        {
            level.gameObject.SetActive(false);
        }
        if (avatar.IsActive())
        {
            avatar.gameObject.SetActive(false);
        }
        if (reliving.IsActive())
        {
            reliving.gameObject.SetActive(false);
        }
        blood_gray.sprite = SpriteManager.Get("blood_0");
        blood_mask.sprite = SpriteManager.Get("blood_0");
        // The gray and mask bars are filled completely with the blood_0 frame; blood_slid keeps
        // its last fill.
        blood_gray.fillAmount = 1;
        blood_mask.fillAmount = 1;
    }

    void UpdateOnline()
    {
        if (!tip.IsActive())
        {
            tip.gameObject.SetActive(true);
        }
        if (!level.IsActive())
        {
            level.gameObject.SetActive(true);
        }
        if (!avatar.IsActive())
        {
            avatar.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// [机器人背景] - [红蓝]
    /// </summary>
    void UpdateBG()
    {
        string spriteName = "{0}_teammate_bg";
        if (team == TeamType.Red)
        {
            spriteName = string.Format(spriteName, "red");
        }
        if (team== TeamType.Blue)
        {
            spriteName = string.Format(spriteName, "blue");
        }
        // For example, a dead red robot uses "red_teammate_bg_dead".
        if (!data.robotsData[m_id].robotStatus.survivalState)
        {
            spriteName += "_dead";
        }
        background.sprite = SpriteManager.Get(spriteName);
    }

    /// <summary>
    /// [机器人血量]
    /// </summary>
    void UpdateBlood()
    {
        int curHP = data.robotsData[m_id].curHP;
        int fixHP = data.robotsData[m_id].fixHP;
        // Integer division picks the bar frame from max HP per 50, so 500 gives blood_10 and 475
        // gives blood_9.
        int bloodNum = fixHP / 50;
        blood_gray.sprite = SpriteManager.Get("blood_{0}", bloodNum);
        blood_mask.sprite = SpriteManager.Get("blood_{0}", bloodNum);
        // The zero guard keeps the fill at 0 instead of dividing by zero; 200 of 500 fills 0.4.
        if (curHP == 0 || fixHP == 0)
        {
            blood_slid.fillAmount = 0;
        }
        else
        {
            blood_slid.fillAmount = (float)curHP / fixHP;
        }
        if (Utility.CheckBuffExist(m_id, (int)BuffCusType.BstInvincible))
        {
            // 无敌状态
            invincible.gameObject.SetActive(true);
        }
        else
        {
            invincible.gameObject.SetActive(false);
        }
        // The addbuff marker shows for either the HP-up buff or the fire-up buff.
        if (Utility.CheckBuffExist(m_id, (int)BuffCusType.BstHpUP) || Utility.CheckBuffExist(m_id, (int)BuffCusType.BstFireUp))
        { 
            addbuff.gameObject.SetActive(true);
        }
        else 
        {
            addbuff.gameObject.SetActive(false);
        }
    }

    void UpdateAvatar()
    {
        string frontName = "{0}_teammate_avatar_{1}";
        string teamName = team == TeamType.Red ? "red" : "blue";
        string robotTypeName = "soldier";
        if (data.robotsData[m_id].robotType == RobotType.HERO)
        {
            robotTypeName = "hero";
        }
        if (data.robotsData[m_id].robotType == RobotType.SAPPER)
        {
            robotTypeName = "engineer";
        }
        // Disconnected robots use the dead avatar too. "_dead" is appended before formatting, so a
        // dead blue hero gives "blue_teammate_avatar_hero_dead". Types other than hero and sapper
        // use soldier.
        if (!data.robotsData[m_id].robotStatus.survivalState || !data.robotsData[m_id].robotStatus.connState)
        {
            frontName += "_dead";
        }
        frontName = string.Format(frontName, teamName, robotTypeName);
        avatar.sprite = SpriteManager.Get(frontName);
    }
    void UpdateLevel()
    {
        //工程车无等级
        if (data.robotsData[m_id].robotType == RobotType.SAPPER)
        {
            if (level.IsActive())
            {
                level.gameObject.SetActive(false);
            }
            return;
        }
        string levelname = "teammate_level_{0}";
        if (!data.robotsData[m_id].robotStatus.survivalState)
        {
            // For example, a dead level 2 robot uses "teammate_level_2_dead"; levels other than 2
            // and 3 fall back to 1.
            levelname += "_dead";
        }
        switch (data.robotsData[m_id].level)
        {
            case 2:
                levelname = string.Format(levelname, 2);
                break;
            case 3:
                levelname = string.Format(levelname, 3);
                break;
            default:
                levelname = string.Format(levelname, 1);
                break;
        }
        level.sprite = SpriteManager.Get(levelname);
    }
    void UpdateTip()
    {
        // The tip is shown first and the revive text hidden. The checks below then pick one icon
        // or hide the tip again, in this order: disconnect, banned death, revive progress, other
        // death, extra shooter.
        tip.gameObject.SetActive(true);
        if (reliving.IsActive())
        {
            reliving.gameObject.SetActive(false);
        }
        if (!data.robotsData[m_id].robotStatus.connState)
        {
            tip.sprite = SpriteManager.Get("teammate_disconnect");
            return;
        }
        if (!data.robotsData[m_id].robotStatus.survivalState)
        {
            if (data.robotsData[m_id].robotStatus.deathSubState == (int)RobotStatusSub.DeathNormal_XJ)
            {
                tip.sprite = SpriteManager.Get("teammate_sendoff");
                return;
            }
            if (data.robotsData[m_id].robotStatus.deathSubState == (int)RobotStatusSub.WaitReviveState_SW)
            {
                if (!reliving.IsActive())
                {
                    reliving.gameObject.SetActive(true);
                }
                // Shows 1 minus remaindReviveTime as a whole percentage, so 0.25 gives "75%".
                reliving.text = string.Format("{0:F0}%", (1f - data.robotsData[m_id].remaindReviveTime) * 100);
                tip.gameObject.SetActive(false);
                return;
            }
            tip.gameObject.SetActive(false);
            return;
        }
        // A sapper with any detected shooter, or another type with more than one, gets the
        // extra-shooter tip.
        if (data.robotsData[m_id].robotType == RobotType.SAPPER && data.robotsData[m_id].robotModule.shooterDetectNum > 0)
        {
            tip.sprite = SpriteManager.Get("teammate_extshooter");
            return;
        }
        if (data.robotsData[m_id].robotType != RobotType.SAPPER && data.robotsData[m_id].robotModule.shooterDetectNum > 1)
        {
            tip.sprite = SpriteManager.Get("teammate_extshooter");
            return;
        }
        tip.gameObject.SetActive(false);
    }
}
