/*
 * Draws the local robot's status bar from ClientDataManager's robot data. Update accumulates frame
 * time, and from 0.1 seconds on, DoUpdate resets the timer, points the buff grid at the current
 * robot and redraws. When not logged in, UpdateOffline shows an empty team avatar and zeroed bars
 * and hides the id, bullet and tip elements. Once logged in, UpdateOnline refreshes the avatar,
 * level and experience, health bar, and power and buffer readouts, then the tip icon, bullet
 * count, id and team-coloured health sprites. Sprite names are built from a red or blue team
 * prefix.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatusbarItem : MonoBehaviour
{
    public Image avatar;
    public Image level;
    public Image exp;
    public Image expbg;
    public Text id;
    public Image idborder;
    public Text bullets;
    public Image bulletIcon;
    public Text bloodValue1;
    public Text bloodValue3;
    public Image blood;
    public Image addbuff;
    public Image bloodbg;
    public Image engry;
    public Image tip;
    public Text engryValue;
    public Text cacheValue;
    public TransAlpha lowBloodEffect;
    public RobotBuffGrid buffgrid;

    ClientDataManager data;

    public Color red;
    public Color green;

    /// <summary>
    /// Time since the last redraw; DoUpdate zeroes it, so the bar redraws about every 0.1 seconds
    /// rather than every frame.
    /// </summary>
    private float updateTimeSpan;

    void Start()
    {
        data = ClientDataManager.Instance;
        buffgrid.InitId(data.rdata.robotID);
    }

    void Update()
    {
        updateTimeSpan += Time.deltaTime;
        if(updateTimeSpan >= 0.1f)
        {
            DoUpdate();
        }
    }

    void DoUpdate()
    {
        updateTimeSpan = 0;
        // Called on every redraw as well as in Start, so the buff grid follows a change of robot
        // ID.
        buffgrid.InitId(data.rdata.robotID);
        if (data.LoginStatus != ClientDataManager.LOGIN_STATUS_LOGINED)
        {
            UpdateOffline();
        }
        else
        {
            UpdateOnline();
        }
    }

    void UpdateOffline()
    {
        // Only red and blue teams get an empty avatar; for any other team value the previous
        // sprite stays.
        if(data.ClientTeamID == TeamIDType.TeamRed)
        {
            avatar.sprite = SpriteManager.Get("red_statusbar_avatar_empty");
        }
        if (data.ClientTeamID == TeamIDType.TeamBlue)
        {
            avatar.sprite = SpriteManager.Get("blue_statusbar_avatar_empty");
        }

        // Zero sizes hide the health and power fills without disabling their objects.
        blood.rectTransform.sizeDelta = Vector2.zero;
        engry.rectTransform.sizeDelta = Vector2.zero;
        expbg.gameObject.SetActive(false);
        level.gameObject.SetActive(false);
        addbuff.gameObject.SetActive(false);
        exp.fillAmount = 0;
        bullets.text = "0";
        engryValue.text = "0 kW";
        cacheValue.text = "0 J";
        engry.color = UnityEngine.Color.white;
        cacheValue.color = UnityEngine.Color.white;
        id.gameObject.SetActive(false);
        tip.gameObject.SetActive(false);
        bullets.gameObject.SetActive(false);
        idborder.gameObject.SetActive(false);
        bulletIcon.gameObject.SetActive(false);
    }

    void UpdateOnline()
    {
        UpdateAvatar();
        UpdateLevelExp();
        UpdateBlood();
        UpdateEngry();
        UpdateOthers();
    }


    /// <summary>
    /// Builds the sprite name from team and robot type. Types other than hero, infantry and sapper
    /// fall back to infantry, so a red sapper gives "red_statusbar_avatar_enginner" and a blue
    /// robot of another type gives "blue_statusbar_avatar_infantry".
    /// </summary>
    void UpdateAvatar()
    {
        string fix1 = "";
        string fix2 = "";
        if (data.ClientTeamID == TeamIDType.TeamRed)
        {
            fix1 = "red";
        }
        if (data.ClientTeamID == TeamIDType.TeamBlue)
        {
            fix1 = "blue";
        }
        if (data.rdata.robotType == RobotType.HERO)
        {
            fix2 = "hero";
        }
        if (data.rdata.robotType == RobotType.INFANTRY)
        {
            fix2 = "infantry";
        }
        if (data.rdata.robotType == RobotType.SAPPER)
        {
            fix2 = "enginner";
        }
        if(fix2 == "")
        {
            fix2 = "infantry";
        }

        string name = string.Format("{0}_statusbar_avatar_{1}", fix1, fix2);

        avatar.sprite = SpriteManager.Get(name);
    }

    void UpdateLevelExp()
    {
        // Only hero and infantry robots show level and experience; other types have these three
        // images hidden.
        if(data.rdata.robotType == RobotType.HERO || data.rdata.robotType == RobotType.INFANTRY)
        {
            // Activation changes only when needed, so redraws do not call SetActive each time.
            if(!exp.IsActive())
            {
                exp.gameObject.SetActive(true);
            }
            if (!expbg.IsActive())
            {
                expbg.gameObject.SetActive(true);
            }
            if (!level.IsActive())
            {
                level.gameObject.SetActive(true);
            }
            string fix1 = "";
            string fix2 = "";
            if (data.ClientTeamID == TeamIDType.TeamRed)
            {
                fix1 = "red";
            }
            if (data.ClientTeamID == TeamIDType.TeamBlue)
            {
                fix1 = "blue";
            }
            // A level outside 1 to 3 leaves the suffix empty, giving a name ending in
            // "_statusbar_level_".
            if (data.rdata.level == 1)
            {
                fix2 = "1";
            }
            if (data.rdata.level == 2)
            {
                fix2 = "2";
            }
            if (data.rdata.level == 3)
            {
                fix2 = "3";
            }
            string name = string.Format("{0}_statusbar_level_{1}", fix1, fix2);
            string name2 = string.Format("{0}_statusbar_expbar_bg", fix1);

            level.sprite = SpriteManager.Get(name);
            expbg.sprite = SpriteManager.Get(name2);

            // At level 3 the experience bar is shown full; below that, its fill is exp divided by
            // levelUpExp.
            if (data.rdata.level != 3)
            {
                exp.fillAmount = data.rdata.exp / data.rdata.levelUpExp;
            }
            else
            {
                exp.fillAmount = 1;
            }
        }
        else
        {
            if (exp.IsActive())
            {
                exp.gameObject.SetActive(false);
            }
            if (expbg.IsActive())
            {
                expbg.gameObject.SetActive(false);
            }
            if (level.IsActive())
            {
                level.gameObject.SetActive(false);
            }
        }
    }

    void UpdateBlood()
    {
        bloodValue1.text = data.rdata.curHP.ToString();
        bloodValue3.text = data.rdata.fixHP.ToString();
        if(data.rdata.robotStatus.survivalState)
        {
            if (data.rdata.curHP != data.rdata.fixHP)
            {
                // The cast keeps the ratio fractional: 150 of 200 HP gives 0.75 of the 380-pixel
                // bar, a width of 285. The buff overlay is sized to match.
                float v = (float)data.rdata.curHP / data.rdata.fixHP * 380f;
                blood.rectTransform.sizeDelta = new Vector2(v, 64);
                addbuff.rectTransform.sizeDelta = new Vector2(v, 64);
            }
            else
            {
                blood.rectTransform.sizeDelta = new Vector2(380, 64);
                addbuff.rectTransform.sizeDelta = new Vector2(380, 64);
            }
        }
        else
        {
            // A destroyed robot shows an empty health bar; the overlay keeps its previous size.
            blood.rectTransform.sizeDelta = Vector2.zero;
        }
    }

    void UpdateEngry()
    {
        // Both readouts keep one decimal, so 39.456 shows as "39.5 W".
        engryValue.text = string.Format("{0:F1} W", data.rdata.curPower);
        cacheValue.text = string.Format("{0:F1} J", data.rdata.cachePower);
        // Power above the robot's limit turns the reading red.
        if(data.rdata.curPower > data.rdata.fixPower)
        {
            engryValue.color = UnityEngine.Color.red;
        }
        else
        {
            engryValue.color = UnityEngine.Color.white;
        }

        // Sappers get white readouts and the power image at its sprite's native size, since
        // SetNativeSize replaces the 300 by 30 just set; the threshold bar below is skipped.
        if (data.rdata.robotType == RobotType.SAPPER)
        {
            engry.color = UnityEngine.Color.white;
            cacheValue.color = UnityEngine.Color.white;
            engryValue.color = UnityEngine.Color.white;
            engry.rectTransform.sizeDelta = new Vector2(300, 30);
            engry.SetNativeSize();
            return;
        }

        // With a positive unrecoverable threshold, the bar is 300 pixels wide at full scale and
        // reads as two bands.
        if (data.rdata.fixCachePowerUnrecoverableThreshold > 0) 
        {
            if(data.rdata.cachePower > data.rdata.fixCachePowerRecoverableThreshold)
            {
               
                // Above the recoverable threshold, the bar shows where the buffer sits between the
                // two thresholds. With thresholds 60 and 250 and a buffer of 155, v is 95 / 190 =
                // 0.5, a width of 150, drawn green.
                float v = (data.rdata.cachePower - data.rdata.fixCachePowerRecoverableThreshold) / (data.rdata.fixCachePowerUnrecoverableThreshold - data.rdata.fixCachePowerRecoverableThreshold);
                engry.rectTransform.sizeDelta =  new Vector2(v * 300f, 30f);
                engry.color = green;
                cacheValue.color = green;
            }
            else if(data.rdata.cachePower <= data.rdata.fixCachePowerRecoverableThreshold)
            {
                // At or below the recoverable threshold, the bar is the buffer's share of that
                // threshold. Above 60 pixels, a fifth of the width, it is white, otherwise red; a
                // buffer of 10 against 60 gives 50 pixels and red.
                float v = data.rdata.cachePower / data.rdata.fixCachePowerRecoverableThreshold;
                engry.rectTransform.sizeDelta =  new Vector2(v * 300f, 30f);
                if (engry.rectTransform.sizeDelta.x > 60)
                {
                    engry.color = UnityEngine.Color.white;
                    cacheValue.color = UnityEngine.Color.white;
                }
                else
                {
                    engry.color = red;
                    cacheValue.color = red;
                }
            }
        }
        else
        {
            // Without a positive unrecoverable threshold, only the colours are reset; the bar
            // keeps its last size.
            engry.color = UnityEngine.Color.white;
            cacheValue.color = UnityEngine.Color.white;
        }
    }

    void UpdateOthers()
    {
        id.gameObject.SetActive(true);
        idborder.gameObject.SetActive(true);
        bullets.gameObject.SetActive(true);
        bulletIcon.gameObject.SetActive(true);
        tip.gameObject.SetActive(true);
        // The tip icon shows disconnection first, then a warning credit of 2 or less in red, then
        // 5 or less in yellow. Above 5, with a connection, the icon is hidden.
        if(!data.rdata.robotStatus.connState)
        {
            tip.sprite = SpriteManager.Get("teammate_disconnect");
        }
        else if(data.rdata.warningCredit <= 2)
        {
            tip.sprite = SpriteManager.Get("statusbar_warning_red");
        }
        else if(data.rdata.warningCredit <= 5)
        {
            tip.sprite = SpriteManager.Get("statusbar_warning_yellow");
        }
        else
        {
            tip.gameObject.SetActive(false);
        }

        if (data.ClientTeamID == TeamIDType.TeamRed)
        {
            // Red reads supply status slot 1 and blue reads slot 3; 50 or fewer usable bullets
            // turn the count red.
            bullets.text = data.supplyStatus[1].usableBullets + "";
            if(data.supplyStatus[1].usableBullets <= 50)
            {
                bullets.color = UnityEngine.Color.red;
            }
            else
            {
                bullets.color = UnityEngine.Color.white;
            }
            id.text = data.rdata.robotID + "";
            idborder.sprite = SpriteManager.Get("red_statusbar_id_border");
            bloodbg.sprite = SpriteManager.Get("red_statusbar_blood_background");
            addbuff.sprite = SpriteManager.Get("red_statusbar_blood_slid_addbuff");
            // Below 20% of maximum HP (for example under 40 of 200), the low-health sprite is
            // shown. The effect is started only if not already running, so it does not restart on
            // each redraw.
            if(data.rdata.curHP < data.rdata.fixHP * 0.2f )
            {
                blood.sprite = SpriteManager.Get("red_statusbar_blood_slid_low");
                if(!lowBloodEffect.running)
                {
                    lowBloodEffect.StartByOne();
                }
            }
            else
            {
                blood.sprite = SpriteManager.Get("red_statusbar_blood_slid");
                if(lowBloodEffect.running)
                {
                    lowBloodEffect.StopAndFull();
                }
            }
        }
        if (data.ClientTeamID == TeamIDType.TeamBlue)
        {
            bullets.text = data.supplyStatus[3].usableBullets + "";
            if (data.supplyStatus[3].usableBullets <= 50)
            {
                bullets.color = UnityEngine.Color.red;
            }
            else
            {
                bullets.color = UnityEngine.Color.white;
            }
            // Blue robot IDs are shown counted from 101, so ID 103 displays as 3; red IDs are
            // shown as they are.
            id.text = (data.rdata.robotID - 101 + 1) + "";
            idborder.sprite = SpriteManager.Get("blue_statusbar_id_border");
            bloodbg.sprite = SpriteManager.Get("blue_statusbar_blood_background");
            addbuff.sprite = SpriteManager.Get("blue_statusbar_blood_slid_addbuff");
            if (data.rdata.curHP < data.rdata.fixHP * 0.2f)
            {
                blood.sprite = SpriteManager.Get("blue_statusbar_blood_slid_low");
                if (!lowBloodEffect.running)
                {
                    lowBloodEffect.StartByOne();
                }
            }
            else
            {
                blood.sprite = SpriteManager.Get("blue_statusbar_blood_slid");
                if (lowBloodEffect.running)
                {
                    lowBloodEffect.StopAndFull();
                }
            }
        }

        // The extra health overlay is shown while buff 8 or buff 9 is on this robot.
        if(Utility.CheckBuffExist(data.rdata.robotID, 8) ||
            Utility.CheckBuffExist(data.rdata.robotID, 9))
        {
            addbuff.gameObject.SetActive(true);
        }
        else
        {
            addbuff.gameObject.SetActive(false);
        }
    }
}
