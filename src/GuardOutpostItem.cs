/*
 * Shows one guard or outpost robot's card, taking health, ammunition and status from robotsData at
 * robotId. Start picks the team from the id, and Update calls DoUpdate, which checks the index and
 * entry and then runs the blood and bullet updates followed by the guard and outpost updates. Each
 * of those last two returns unless the robot type matches, so only one restyles the card. Both
 * choose a state (dead, invincible for a guard while its own outpost lives, low health, or normal)
 * and start or stop the low-health blink. CheckOtherState then overrides the avatar for connection
 * states.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuardOutpostItem : MonoBehaviour
{
    public int robotId;

    public Text bloodValue;
    public Image avatar;
    public Image bloodSlid;
    public Image bloodbg;
    public Image bg;
    public Image border;
    public Image bulletImg;
    public Text bullet;
    public Material gray_effect;
    public TransAlpha lowBloodEffect;
    private GameObject guard;
    private float updateTimeSpan;
    private ClientDataManager data;
    /// <summary>
    /// Set to "red" or "blue" from robotId and passed with the "{0}" sprite name templates to
    /// SpriteManager.Get. It stays null for any other id.
    /// </summary>
    private string teamType;
    // Use this for initialization
    void Start()
    {
        data = ClientDataManager.Instance;

        if (robotId == RobotUserID.ROBOT_REDGUARD || robotId == RobotUserID.ROBOT_REDOUTPOST)
            teamType = "red";
        if (robotId == RobotUserID.ROBOT_BLUEGUARD || robotId == RobotUserID.ROBOT_BLUEOUTPOST)
            teamType = "blue";
    }

    // Update is called once per frame
    void Update()
    {
        updateTimeSpan += Time.deltaTime;
        // DoUpdate is called on any frame where the accumulated frame time is at least 0.1 s.
        if (updateTimeSpan >= 0.1f)
        {
            DoUpdate();
        }
    }

    private void DoUpdate()
    {

        // robotId must index robotsData and its entry must be present, because every helper below
        // reads robotsData[robotId] without further checks.
        if (robotId < 0 || robotId >= data.robotsData.Length)
        {
            return;
        }


        if (data.robotsData[robotId] == null)
        {
            return;
        }


        UpdateBlood();
        UpdateBullet();

        UpdateGuardLogic();
        UpdateOutpostLogic();


    }

    /// <summary>
    /// 血量、血条更新
    /// </summary>
    private void UpdateBlood()
    {
        int curValue = data.robotsData[robotId].curHP;
        int fixValue = data.robotsData[robotId].fixHP;

        // When current or maximum health is zero, an abnormal unit keeps a full bar with clear
        // text, so the abnormal bar sprite chosen later is fully visible. Otherwise the bar
        // empties and shows a gray "0".
        if (fixValue == 0 || curValue == 0)
        {

            if (CheckAbnormalState())
            {
                bloodSlid.fillAmount = 1;
                bloodValue.color = Color.clear;
            }
            else
            {
                bloodSlid.fillAmount = 0;
                bloodValue.color = Color.gray;
                bloodValue.text = "0";
            }
        }
        else
        {
            bloodValue.text = "" + curValue;
            bloodValue.color = Color.white;
            // Ratios below 0.1 are raised so a barely alive unit stays visible: 30 of 600 gives
            // 0.05, which is drawn as 0.1.
            float tmpValue = (float)curValue / fixValue;
            bloodSlid.fillAmount = tmpValue > 0.1f || tmpValue == 0 ? tmpValue : 0.1f;

        }

    }

    private void UpdateBullet()
    {
        if (bullet == null)
        {
            return;
        }
        // Only guards count as abnormal here, and only when they have not joined; outposts never
        // show "-".
        bool abnormal = (robotId == RobotUserID.ROBOT_REDGUARD || robotId == RobotUserID.ROBOT_BLUEGUARD) ? !data.robotsData[robotId].robotStatus.joinState : false;
        int bulletSum = data.robotsData[robotId].bulletSum;
        // Remaining shots are 500 minus bulletSum, floored at 0: 120 used shows "380" and 520 used
        // shows "0".
        bullet.text = abnormal ? "-" : "" + (bulletSum >= 500 ? 0 : 500 - bulletSum);

        if (data.robotsData[robotId].bulletSum >= 500 || !data.robotsData[robotId].robotStatus.survivalState || abnormal)
        {
            bullet.color = Color.gray;
            bulletImg.sprite = SpriteManager.Get("wingman_bullet_dark");
        }
        else
        {

            bullet.color = Color.white;
            bulletImg.sprite = SpriteManager.Get("wingman_bullet_light");
        }
    }


    /// <summary>
    /// 守卫逻辑更新
    /// </summary>
    private void UpdateGuardLogic()
    {
        if (data.robotsData[robotId].robotType != RobotType.GUARD)
        {
            return;
        }
        string bg_name = "{0}_wingman_bg"; //bg.sprite
        string bulletBgName = "{0}_wingman_bullet";
        string avatar_name = "{0}_guard_avatar";
        string bloodbg_name = "{0}_wingman_blood_bg"; //bloodbg.sprite
        string blood_name = "{0}_wingman_blood";       //bloodSlid.sprite

        if (!data.robotsData[robotId].robotStatus.survivalState) //is dead 
        {

            bg_name += "_dead";
            if (CheckAbnormalState())
            {
                blood_name += "_abnormal";
            }
            else
            {
                blood_name += "_normal";
            }
            if (lowBloodEffect.running) lowBloodEffect.StopAndFull();
        }
        else if ((robotId == RobotUserID.ROBOT_REDGUARD && data.robotsData[RobotUserID.ROBOT_REDOUTPOST].robotStatus.survivalState) ||
                    (robotId == RobotUserID.ROBOT_BLUEGUARD && data.robotsData[RobotUserID.ROBOT_BLUEOUTPOST].robotStatus.survivalState))
        {

            bg_name += "_invincible";
            blood_name += "_invincible";
            if (lowBloodEffect.running) lowBloodEffect.StopAndFull();
        }
        else if ((data.robotsData[robotId].curHP * 5 <= data.robotsData[robotId].fixHP) && data.robotsData[robotId].curHP != 0)
        {

            blood_name += "_low";
            if (!lowBloodEffect.running) lowBloodEffect.StartByOne();
        }
        else
        {
            blood_name += "_normal";
            if (lowBloodEffect.running) lowBloodEffect.StopAndFull();
        }

        CheckOtherState(robotId, ref avatar_name);
        bg.sprite = SpriteManager.Get(bg_name, teamType);
        border.sprite = SpriteManager.Get(bulletBgName, teamType);
        avatar.sprite = SpriteManager.Get(avatar_name, teamType);
        bloodbg.sprite = SpriteManager.Get(bloodbg_name, teamType);
        bloodSlid.sprite = SpriteManager.Get(blood_name, teamType);
    }


    /// <summary>
    /// 前哨战逻辑更新
    /// </summary>
    private void UpdateOutpostLogic()
    {
        if (data.robotsData[robotId].robotType != RobotType.OUTPOST)
        {
            return;
        }

        string blood_name = "{0}_wingman_blood";
        string bg_name = "{0}_wingman_bg";
        string avatar_name = "{0}_outpost_avatar";


        if (!data.robotsData[robotId].robotStatus.survivalState) //is dead
        {

            bg_name += "_dead";
            if (CheckAbnormalState())
            {
                blood_name += "_abnormal";
            }
            else
            {
                blood_name += "_normal";
            }

            if (lowBloodEffect.running) lowBloodEffect.StopAndFull();
        }
        else if ((data.robotsData[robotId].curHP * 5 <= data.robotsData[robotId].fixHP) && data.robotsData[robotId].curHP != 0)
        {

            blood_name += "_low";
            if (!lowBloodEffect.running) lowBloodEffect.StartByOne();
        }
        else
        {
            blood_name += "_normal";
            if (lowBloodEffect.running) lowBloodEffect.StopAndFull();
        }

        // Unlike the guard path, the outpost path leaves the border and the bar background sprites
        // unchanged.
        CheckOtherState(robotId, ref avatar_name);
        bg.sprite = SpriteManager.Get(bg_name, teamType);
        avatar.sprite = SpriteManager.Get(avatar_name, teamType);
        bloodSlid.sprite = SpriteManager.Get(blood_name, teamType);
    }

    /// <summary>
    /// Puts gray_effect on the background, border, avatar and bullet text, or passes null to return
    /// them to the default material.
    /// </summary>
    private void SetGrayEffect(bool enable)
    {
        if (enable)
        {
            bg.material = gray_effect;
            border.material = gray_effect;
            avatar.material = gray_effect;
            if (bullet != null) bullet.material = gray_effect;
        }
        else
        {
            bg.material = null;
            border.material = null;
            avatar.material = null;
            if (bullet != null) bullet.material = null;
        }
    }

    private bool CheckAbnormalState()
    {
        bool join = data.robotsData[robotId].robotStatus.joinState;
        bool conn = data.robotsData[robotId].robotStatus.connState;
        bool survive = data.robotsData[robotId].robotStatus.survivalState;
        // Death sub-state 8 counts as abnormal only for a robot that is also dead.
        bool sub = data.robotsData[robotId].robotStatus.deathSubState == 8 ? true : false;

        if (!join || !conn || (!survive && sub))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    private void CheckOtherState(int id, ref string avatar)
    {
        // States are checked in priority order, so a disconnected robot shows "offline" even if it
        // has also not joined.
        string state = "";
        if (!data.robotsData[id].robotStatus.connState) {
            state = "offline";
        } else if (!data.robotsData[id].robotStatus.joinState) {
            state = "nologin";
        } else if (!data.robotsData[id].robotStatus.survivalState && data.robotsData[id].robotStatus.deathSubState == 8) {
            state = "sendoff";
        }

        if (state != "") {
            // The whole template is replaced, so the resulting avatar name no longer contains
            // "{0}" for the team.
            avatar = state;
        }
    }
}
