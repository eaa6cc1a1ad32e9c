/*
 * Refreshes the crosshair HUD about ten times a second from ClientDataManager: rate-of-fire
 * values, bullet counts, heat bars, an overheat mask and the gun sight. DoUpdate picks the
 * offline, no-shooter, single-shooter or double-shooter display from the login status and the
 * detected shooter count. Each display first calls a layout method that switches widgets on or
 * off, then fills in the values. A speed above its limit turns red, and heat above its limit turns
 * on the overheat image and the main canvas blur. HitNotify messages for this client's robot flash
 * the matching entry of attackeds.
 */
using UnityEngine;
using UnityEngine.UI;

public class Crosshair : MonoBehaviour
{
    public Text leftLabel;
    public Text leftValue;
    public Text rightLabel;
    public Text rightValue;
    public Text bulletLabel;
    public Text bulletNum;
    public Text leftbulletLabel;
    public Text leftbulletNum;
    public Image corss;
    public Image background;
    public Image overheat;
    public Image singleSlid;
    public Image doubleSlidleft;
    public Image doubleSlidright;
    public GameObject singleHeat;
    public GameObject doubleHeat;
    /// <summary>
    /// One hint per armor number; OnHitNotify indexes this array directly with the armor number
    /// from the message.
    /// </summary>
    public AttackedTipShow[] attackeds;

    /// <summary>
    /// Last rate-of-fire values seen for the first and second shooter; the value colours are
    /// recomputed only when these change.
    /// </summary>
    private float m_leftSpeed = 0;
    private float m_rightSpeed = 0;
    /// <summary>
    /// Created in Start to route HitNotify messages to OnHitNotify.
    /// </summary>
    private Notifier notifier;
    private float updateTimeSpan = 0f;//更新时间间隔记录

    private ClientDataManager data;
    /// <summary>
    /// Starts at -1; it is set to 0 when offline, to 3 when a speed exceeds its limit and to 2 on
    /// overheat.
    /// </summary>
    private float showMaskTiming = -1;
    void Start ()
    {
        data = ClientDataManager.Instance;
        showMaskTiming = -1;
        notifier = new Notifier(ThreadPool.MainLoop);        
        notifier.AddEvent(ProtoDef.HitNotify, OnHitNotify);
    }

    void Update ()
    {  

        updateTimeSpan += Time.deltaTime;
        // DoUpdate resets the timer, so the HUD refreshes only after more than 0.1 s has built up,
        // which at 60 fps is roughly every sixth or seventh frame.
        if (updateTimeSpan > 0.1f)
        {
            DoUpdate();
        }        
    }

    void DoUpdate()
    {
        updateTimeSpan = 0f;//置零更新时间间隔
        //离线
        if (data.LoginStatus != LoginStatus.CONNECTED)
        {
            UpdateOffline();
        }
        else
        { 
            //在线,则判断发射机构数量
			byte count = data.rdata.robotModule.shooterDetectNum;
			// A count other than 0, 1 or 2 matches no branch and leaves the display as it was.
			if (count == 0)//无发射机构

            {

                UpdateNoShooter();

            }

            if (count == 1)//一个发射机构

            {

                UpdateSingleShooter();

            }

            if (count == 2)//两个发射机构

            {
                UpdateDoubleShooter();

            }

        }
        //准心开关
        if (data.setGunSight && !corss.gameObject.activeSelf)
        {
            corss.gameObject.SetActive(true);
        }
        if (!data.setGunSight && corss.gameObject.activeSelf)
        {
            corss.gameObject.SetActive(false);
        }
    }

    void CheckShootSpeed()
    {
       
    }

    /// <summary>
    /// Uses the single-shooter layout, then zeroes the values and hides the left column and the
    /// overheat image; bulletLabel stays visible next to a 0 count.
    /// </summary>
    void UpdateOffline()
    {
            SingleShooterType();
            showMaskTiming = 0;
            rightValue.text = "0";
            bulletNum.text = "0";
            leftbulletNum.text = "0";
            rightLabel.text = LanguageManager.GetString("ShootPanel_Agency1RateFire");
            singleSlid.fillAmount = 0;
            overheat.gameObject.SetActive(false);
            leftLabel.gameObject.SetActive(false);
            leftValue.gameObject.SetActive(false);
            singleHeat.gameObject.SetActive(true);
            doubleHeat.gameObject.SetActive(false);
            leftbulletLabel.gameObject.SetActive(false);
            leftbulletNum.gameObject.SetActive(false);
            background.sprite = SpriteManager.Get("crosshair_bg_single");
     
    }

    /// <summary>
    /// 无任何发射机构时的ui设置
    /// </summary>
    void UpdateNoShooter()
    {
        NoShooterType();
    }

    /// <summary>
    /// 单发射机构的UI设置
    /// </summary>
    void UpdateSingleShooter()
    {
        SingleShooterType();
        float speed;
        // For an airplane the bullet text is filled from its team's airplane status, then the
        // count and label are hidden. SingleShooterType turns them back on at every refresh, so
        // they are hidden again each time.
        if (data.rdata.robotType == RobotType.AIRPLANE)//飞机
        {
            if (data.ClientTeamID == TeamIDType.TeamRed)
            {
                bulletNum.text = data.redAirplaneStatus.curbullet  + "/" + data.redAirplaneStatus.maxbullet ;
            }
            else if (data.ClientTeamID == TeamIDType.TeamBlue)
            {
                bulletNum.text = data.blueAirplaneStatus.curbullet  + "/" + data.blueAirplaneStatus.maxbullet ;
            }

            if (bulletNum.gameObject.activeSelf)
            {
                bulletNum.gameObject.SetActive(false);
            }
            if (bulletLabel.gameObject.activeSelf)
            {
                bulletLabel.gameObject.SetActive(false);
            }
            speed = data.rdata.smallSpeed;
            if (m_leftSpeed != speed)
            {
                m_leftSpeed = speed;
                // For an airplane the speed turns red above a fixed 30 instead of a limit taken
                // from the data.
                if (m_leftSpeed > 30)
                {
                    rightValue.color = Color.red;
                }
                else
                {
                    rightValue.color = Color.white;
                }
            }
            rightLabel.text = LanguageManager.GetString("ShootPanel_Agency1RateFire");
            rightValue.text = string.Format("{0:F1}", speed);
            background.sprite = SpriteManager.Get("crosshair_bg_single");
        }
        else//非飞机
        {
            if (!bulletNum.gameObject.activeSelf)
            {
                bulletNum.gameObject.SetActive(true);
            }

            if (!bulletLabel.gameObject.activeSelf)
            {
                bulletLabel.gameObject.SetActive(true);
            }

            float speed1 = 0f;
            float max = 0f;
            float cur = 0f;
            float fixHeat = 0f;

            if (data.rdata.robotType == RobotType.HERO)//英雄
            {
                int id = data.ClientTeamID;
                if (id == TeamIDType.TeamRed || id == TeamIDType.TeamBlue)
                {
                    // A hero shows golfSum over bigFrequence, with a negative bigFrequence shown
                    // as 0.
                    bulletNum.text = data.rdata.golfSum + "/" + (data.rdata.bigFrequence < 0 ? 0 : data.rdata.bigFrequence);
                }
            }
            else
            {
                int id = data.ClientTeamID;
                if (id == TeamIDType.TeamRed || id == TeamIDType.TeamBlue)
                {

                    // When the first performance entry, decoded from Base64 as GB2312, equals the
                    // localized Message_performance_5 text, only the fired count is shown.
                    // Otherwise the fired count is shown over smallFrequence, with a negative
                    // value shown as 0.
                    if (data.rdata.performance.data != null && UserIDConvertor.GetGB2312FromBase64(data.rdata.performance.data[0].性能类型) == LanguageManager.GetString("Message_performance_5"))
                    {
                        int sumbullet = (data.teamInfos[id - 1].SmallBulletQuotaNum < 500 ? data.teamInfos[id - 1].SmallBulletQuotaNum : 500);
                        int quota = 500 - data.rdata.small_shooter1_sum;
                        sumbullet = (sumbullet < quota ? sumbullet : quota);
                        sumbullet = (sumbullet < data.teamInfos[id - 1].coinNum ? sumbullet : data.teamInfos[id - 1].coinNum);
                        if (sumbullet < 0)
                        {
                            sumbullet = 0;
                        }
                        bulletNum.text = data.rdata.small_shooter1_sum.ToString();
                    }
                    else
                    {
                        if (data.rdata.smallFrequence < 0)
                        {
                            bulletNum.text = data.rdata.small_shooter1_sum + "/" + (0);
                        }
                        else
                        {
                            bulletNum.text = data.rdata.small_shooter1_sum + "/" + (data.rdata.smallFrequence);
                        }
                    }
                }
            }

            // Heroes show the big projectile's speed and heat; every other robot type shows the
            // small one's.
            if (data.rdata.robotType == RobotType.HERO)//英雄的射速，显示大弹丸射速
            {
                speed1 = data.rdata.bigSpeed;
                max = data.rdata.bigFixSpeed;
                cur = data.rdata.bigCurHeat;
                fixHeat = data.rdata.bigFixHeat;
            }
            else
            {
                speed1 = data.rdata.smallSpeed;
                max = data.rdata.smallFixSpeed;
                cur = data.rdata.smallCurHeat;
                fixHeat = data.rdata.smallFixHeat;
            }
            rightLabel.text = LanguageManager.GetString("ShootPanel_Agency1RateFire");
            rightValue.text = string.Format("{0:F1}", speed1);
            background.sprite = SpriteManager.Get("crosshair_bg_single");

            // A new speed above max turns the value red and sets showMaskTiming to 3. The check
            // below sets it back to white at every refresh while the speed is at or under max.
            if (m_leftSpeed != speed1)
            {
                m_leftSpeed = speed1;
                if (m_leftSpeed > max)
                {

                    showMaskTiming = 3f;
                    rightValue.color = Color.red;
                }
                else
                {
                    rightValue.color = Color.white;
                }
            }
            if (m_leftSpeed <= max)
            {
                rightValue.color = Color.white;
            }
            // Fill is cur / fixHeat: white up to half, yellow up to three quarters, red above.
            // Example: fixHeat 240 and cur 150 give fill 0.625 and yellow, since 150 > 120 and 150
            // <= 180. With fixHeat 0 the bar keeps its last state.
            if (fixHeat != 0)
            {
                singleSlid.fillAmount = cur / fixHeat;
                if (cur <= fixHeat / 2)
                {
                    singleSlid.sprite = SpriteManager.Get("crosshair_slid_circle_white");
                }
                else if (cur > fixHeat / 2 && cur <= fixHeat * 0.75)
                {
                    singleSlid.sprite = SpriteManager.Get("crosshair_slid_circle_yellow");
                }
                else
                {
                    singleSlid.sprite = SpriteManager.Get("crosshair_slid_circle_red");
                }
            }


            // Heat over the limit turns on the canvas blur and the overheat image; with fixHeat 0,
            // any positive heat counts as over.
            if (cur > fixHeat)
            {
                showMaskTiming = 2f;
                MainCanvas.self.SetGuassianBlur(true);
                if (!overheat.IsActive())
                {
                    overheat.gameObject.SetActive(true);
                }
            }
            else
            {
                MainCanvas.self.SetGuassianBlur(false);
                if (overheat.IsActive())
                {
                    overheat.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// 双发射机构的UI设置
    /// </summary>
    void UpdateDoubleShooter()
    {
        DoubleShooterType();
        float speed1 = 0f;
        float speed2 = 0f;
        float max = 0f;
        float fix1 = 0f;
        float max2 = 0f;
        float fix2 = 0f;
        float cur = 0f;
        float cur2 = 0f;

        // The left side is shooter 1, which is the big projectile for heroes, and the right side
        // is shooter 2. Both texts are set only for the red or blue team ID.
        if (data.rdata.robotType == RobotType.HERO)//英雄
        {
            int id = data.ClientTeamID;
            if (id == TeamIDType.TeamRed || id == TeamIDType.TeamBlue)
            {
                leftbulletNum.text = data.rdata.golfSum + "/" + data.rdata.bigFrequence;
                bulletNum.text = data.rdata.small_shooter2_sum + "/" + data.rdata.smallFrequence2;
            }
        }
        else
        {
            int id = data.ClientTeamID;
            if (id == TeamIDType.TeamRed || id == TeamIDType.TeamBlue)
            {
                // Same performance-type check as for a single shooter; when it matches, only the
                // fired counts are shown.
                if (data.rdata.performance.data != null && UserIDConvertor.GetGB2312FromBase64(data.rdata.performance.data[0].性能类型) == LanguageManager.GetString("Message_performance_5"))
                {
                    int sumbullet = (data.teamInfos[id - 1].SmallBulletQuotaNum < 500 ? data.teamInfos[id - 1].SmallBulletQuotaNum : 500);
                    int quota = 500 - data.rdata.small_shooter1_sum;
                    sumbullet = (sumbullet < quota ? sumbullet : quota);
                    sumbullet = (sumbullet < data.teamInfos[id - 1].coinNum ? sumbullet : data.teamInfos[id - 1].coinNum);
                    if (sumbullet < 0)
                    {
                        sumbullet = 0;
                    }
                    leftbulletNum.text = data.rdata.small_shooter1_sum.ToString();
                    bulletNum.text = data.rdata.small_shooter2_sum.ToString();
                }
                else
                {
                    // A negative SmallBulletAvailableNum shows both limits as 0. Otherwise each
                    // side shows its own shooter's frequency.
                    if (data.teamInfos[id - 1].SmallBulletAvailableNum < 0)
                    {
                        leftbulletNum.text = data.rdata.small_shooter1_sum + "/" + (0);
                        bulletNum.text = data.rdata.small_shooter2_sum + "/" + (0);
                    }
                    else
                    {
                        leftbulletNum.text = data.rdata.small_shooter1_sum + "/" + (data.rdata.smallFrequence);
                        bulletNum.text = data.rdata.small_shooter2_sum + "/" + (data.rdata.smallFrequence2);
                    }
                }
            }
        }

        // Only heroes and infantry fill these values. Any other type keeps all zeros, so both bars
        // get fill 0, and because cur 0 is not above 0 there is no overheat.
        if (data.rdata.robotType == RobotType.HERO)//英雄的射速数据
        {
            speed1 = data.rdata.bigSpeed;
            max = data.rdata.bigFixSpeed;
            cur = data.rdata.bigCurHeat;
            fix1 = data.rdata.bigFixHeat;

            speed2 = data.rdata.smallSpeed2;
            max2 = data.rdata.smallFixSpeed2;
            cur2 = data.rdata.smallCurHeat2;
            fix2 = data.rdata.smallFixHeat2;
        }
        if (data.rdata.robotType == RobotType.INFANTRY) {
            speed1 = data.rdata.smallSpeed;
            max = data.rdata.smallFixSpeed;
            cur = data.rdata.smallCurHeat;
            fix1 = data.rdata.smallFixHeat;

            speed2 = data.rdata.smallSpeed2;
            max2 = data.rdata.smallFixSpeed2;
            cur2 = data.rdata.smallCurHeat2;
            fix2 = data.rdata.smallFixHeat2;
        }

        leftLabel.text = LanguageManager.GetString("ShootPanel_Agency1RateFire");
        leftValue.text = string.Format("{0:F1}", speed1);

        rightLabel.text = LanguageManager.GetString("ShootPanel_Agency2RateFire");
        rightValue.text = string.Format("{0:F1}", speed2);
        background.sprite = SpriteManager.Get("crosshair_bg_double");


        // Each side keeps its own last speed; a change above that side's limit turns it red and
        // sets showMaskTiming to 3.
        if (m_leftSpeed != speed1)
        {
            m_leftSpeed = speed1;
            if (m_leftSpeed > max)
            {
                showMaskTiming = 3f;
                leftValue.color = Color.red;
            }
            else
            {
                leftValue.color = Color.white;
            }
        }

        if (m_leftSpeed <= max)
        {
            leftValue.color = Color.white;
        }

        if (m_rightSpeed != speed2)
        {
            m_rightSpeed = speed2;
            if (m_rightSpeed > max2)
            {
                showMaskTiming = 3f;
                rightValue.color = Color.red;
            }
            else
            {
                rightValue.color = Color.white;
            }
        }
        // The right side goes back to white only when strictly below max2, so a speed exactly at
        // max2 keeps the colour set at its last change.
        if (m_rightSpeed < max2)
        {
            rightValue.color = Color.white;
        }

        // Same white, yellow and red thresholds as the single bar, but a zero limit empties the
        // bar instead of leaving it unchanged.
        if (fix1 != 0)
        {
            doubleSlidleft.fillAmount = cur / fix1;
            if (cur <= fix1 / 2)
            {
                doubleSlidleft.sprite = SpriteManager.Get("crosshair_slid_double_white_left");
            }
            else if (cur > fix1 / 2 && cur <= fix1 * 0.75)
            {
                doubleSlidleft.sprite = SpriteManager.Get("crosshair_slid_double_yellow_left");
            }
            else
            {
                doubleSlidleft.sprite = SpriteManager.Get("crosshair_slid_double_red_left");
            }
        }
        else
        {
            doubleSlidleft.fillAmount = 0;
        }
        if (fix2 != 0)
        {
            doubleSlidright.fillAmount = cur2 / fix2;
            if (cur2 <= fix2 / 2)
            {
                doubleSlidright.sprite = SpriteManager.Get("crosshair_slid_double_white_right");
            }
            else if (cur2 > fix2 / 2 && cur2 <= fix2 * 0.75)
            {
                doubleSlidright.sprite = SpriteManager.Get("crosshair_slid_double_yellow_right");
            }
            else
            {
                doubleSlidright.sprite = SpriteManager.Get("crosshair_slid_double_red_right");
            }
        }
        else
        {
            doubleSlidright.fillAmount = 0;
        }


        // Either shooter over its heat limit turns on the shared overheat image and the blur.
        if (cur > fix1 || cur2 > fix2)
        {
            showMaskTiming = 2f;
            MainCanvas.self.SetGuassianBlur(true);
            if (!overheat.IsActive())
            {
                overheat.gameObject.SetActive(true);
            }
        }
        else
        {
            MainCanvas.self.SetGuassianBlur(false);
            if (overheat.IsActive())
            {
                overheat.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Ignores hits on other robots and armor numbers outside attackeds, so the index from the
    /// message stays within the array.
    /// </summary>
    void OnHitNotify(RecvProtoEvent ev)
    {
        HitNotify proto = (HitNotify)ev.proto;
        if (data.rdata.robotID != proto.robotId) return;
        if (proto.armorNumber < 0 || proto.armorNumber >= attackeds.Length) return;
        attackeds[proto.armorNumber].Show();
    }

    /// <summary>
    /// Hides every readout, the background and both heat bars. Each SetActive is guarded so only
    /// widgets whose state differs are touched, and the cross itself is left to the gun-sight
    /// toggle in DoUpdate.
    /// </summary>
    void NoShooterType()
    {
        if (background.IsActive())
        {
            background.gameObject.SetActive(false);
        }

        if (leftLabel.IsActive())
        {
            leftLabel.gameObject.SetActive(false);
        }

        if (leftValue.IsActive())
        {
            leftValue.gameObject.SetActive(false);
        }

        if (rightLabel.IsActive())
        {
            rightLabel.gameObject.SetActive(false);
        }

        if (rightValue.IsActive())
        {
            rightValue.gameObject.SetActive(false);
        }

        if (bulletLabel.IsActive())
        {
            bulletLabel.gameObject.SetActive(false);
        }

        if (bulletNum.IsActive())
        {
            bulletNum.gameObject.SetActive(false);
        }

        if (leftbulletLabel.IsActive())
        {
            leftbulletLabel.gameObject.SetActive(false);
        }
        if (leftbulletNum.IsActive())
        {
            leftbulletNum.gameObject.SetActive(false);
        }

        if (overheat.IsActive())
        {
            overheat.gameObject.SetActive(false);
        }

        if (singleHeat.activeSelf)
        {
            singleHeat.SetActive(false);
        }
        if (doubleHeat.activeSelf)
        {
            doubleHeat.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the background, the right label and value, the single heat bar and the bullet count.
    /// Hides the left column, the left bullet count and the double heat bar.
    /// </summary>
    void SingleShooterType()
    {
        if (!background.IsActive())
        {
            background.gameObject.SetActive(true);
        }

        if (leftLabel.IsActive())
        {
            leftLabel.gameObject.SetActive(false);
        }

        if (leftValue.IsActive())
        {
            leftValue.gameObject.SetActive(false);
        }

        if (!rightLabel.IsActive())
        {
            rightLabel.gameObject.SetActive(true);
        }

        if (!rightValue.IsActive())
        {
            rightValue.gameObject.SetActive(true);
        }

        if (!singleHeat.activeSelf)
        {
            singleHeat.SetActive(true);
        }
        if (doubleHeat.activeSelf)
        {
            doubleHeat.SetActive(false);
        }

        if (!bulletLabel.IsActive())
        {
            bulletLabel.gameObject.SetActive(true);
        }

        if (!bulletNum.IsActive())
        {
            bulletNum.gameObject.SetActive(true);
        }

        if (leftbulletLabel.IsActive())
        {
            leftbulletLabel.gameObject.SetActive(false);
        }
        if (leftbulletNum.IsActive())
        {
            leftbulletNum.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows both label and value pairs, both bullet counts and the double heat bar, and hides the
    /// single heat bar; the overheat image is left to the update methods.
    /// </summary>
    void DoubleShooterType()
    {
        if (!background.IsActive())
        {
            background.gameObject.SetActive(true);
        }

        if (!leftLabel.IsActive())
        {
            leftLabel.gameObject.SetActive(true);
        }

        if (!leftValue.IsActive())
        {
            leftValue.gameObject.SetActive(true);
        }

        if (!rightLabel.IsActive())
        {
            rightLabel.gameObject.SetActive(true);
        }

        if (!rightValue.IsActive())
        {
            rightValue.gameObject.SetActive(true);
        }

        if (singleHeat.activeSelf)
        {
            singleHeat.SetActive(false);
        }
        if (!doubleHeat.activeSelf)
        {
            doubleHeat.SetActive(true);
        }
        if (!bulletLabel.IsActive())
        {
            bulletLabel.gameObject.SetActive(true);
        }

        if (!bulletNum.IsActive())
        {
            bulletNum.gameObject.SetActive(true);
        }

        if (!leftbulletLabel.IsActive())
        {
            leftbulletLabel.gameObject.SetActive(true);
        }
        if (!leftbulletNum.IsActive())
        {
            leftbulletNum.gameObject.SetActive(true);
        }
    }
}
