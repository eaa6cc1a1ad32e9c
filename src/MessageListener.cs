/*
 * Reacts to hit notifications during the Fight stage. A bullet, missile or golf hit on the
 * client's own base raises an alert in that team's colour, an alarm sound and a UIBaseBeHitEvent.
 * This happens at most once per 30 seconds, as tracked by updateHitSpan, and not while the base
 * holds the HP-deduction immunity buff. Missile hits on either base or outpost are announced in
 * the attacking side's colour. Update advances timers only while logged in and, after a side's
 * outpost falls, copies that side's base HP and shield into fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageListener : MonoBehaviour
{
    int redShield;
    int redCurBasehp;
    float redShowBaseLogTiming;

    int blueShield;
    int blueCurBasehp;
    float blueShowBaseLogTiming;

    Notifier notifier;
    float updateTimeSpan;
    ClientDataManager data;
    float updateHitSpan;

    void Start()
    {
        // Starts above 30 so the first qualifying hit alerts at once: Mathf.Floor(30.1) is 30,
        // which passes the >= 30 check.
        this.updateHitSpan = 30.1f;
        this.data = ClientDataManager.Instance;
        this.notifier = new Notifier (ThreadPool.MainLoop);

        this.notifier.AddEvent(ProtoDef.HitNotify, OnHitNofity);
    }

    // Update is called once per frame
    void Update()
    {
        // Nothing below advances before login, so the alert cooldown also pauses then.
        if (this.data.LoginStatus != ClientDataManager.LOGIN_STATUS_LOGINED)
            return;
        // Each timer counts down to zero, and any overshoot is clamped so it never stays negative.
        if (redShowBaseLogTiming > 0)
        {
            redShowBaseLogTiming -= Time.deltaTime;
        }
        if (redShowBaseLogTiming < 0)
        {
            redShowBaseLogTiming = 0;
        }

        if (blueShowBaseLogTiming > 0)
        {
            blueShowBaseLogTiming -= Time.deltaTime;
        }
        if (blueShowBaseLogTiming < 0)
        {
            blueShowBaseLogTiming = 0;
        }


        // Grows only while its floor is below 30, so it stops just past 30 until OnHitNofity
        // resets it to 0.
        if (Mathf.Floor(updateHitSpan) < 30.0) {
            updateHitSpan += Time.deltaTime;
        }

        updateTimeSpan += Time.deltaTime;

        // DoUpdate runs on any frame where the accumulated time exceeds 0.1 s.
        if (updateTimeSpan > 0.1f)
        {
            DoUpdate();
        }
    }

    void DoUpdate()
    {
        // Base HP and shield are copied only once the side's outpost is no longer surviving, and
        // only when either value differs from the stored copy.
        if (!this.data.robotsData [RobotUserID.ROBOT_REDOUTPOST].robotStatus.survivalState) { //红方前哨站死后
            if (redCurBasehp != this.data.robotsData[RobotUserID.ROBOT_REDBASE].curHP || redShield != this.data.baseShield.redShield)
            {
                this.redShield = this.data.baseShield.redShield;
                this.redCurBasehp = this.data.robotsData[RobotUserID.ROBOT_REDBASE].curHP;
            }
        }

        if (!this.data.robotsData [RobotUserID.ROBOT_BLUEOUTPOST].robotStatus.survivalState) { //蓝方前哨站死后
            if (blueCurBasehp != this.data.robotsData[RobotUserID.ROBOT_BLUEBASE].curHP || blueShield != this.data.baseShield.blueShield)
            {
                this.blueShield = this.data.baseShield.blueShield;
                this.blueCurBasehp = this.data.robotsData[RobotUserID.ROBOT_BLUEBASE].curHP;
            }
        }
    }

    void OnHitNofity (RecvProtoEvent ev) {
        HitNotify hitNotify = (HitNotify)ev.proto;
        // Hits outside the Fight stage, and hit types other than the three listed, are ignored
        // before any other check.
        if (this.data.GameProgressStatus != (int)GameProgress_e.Fight)
            return;

        if (hitNotify.onHitType != HitType.HIT_BULLET && hitNotify.onHitType != HitType.HIT_MISSILE && hitNotify.onHitType != HitType.HIT_GOLF )
            return;

        if (hitNotify.robotId == RobotUserID.ROBOT_REDBASE || hitNotify.robotId == RobotUserID.ROBOT_BLUEBASE) {
            if ( Mathf.Floor(updateHitSpan) >= 30.0) { //30秒内不重复报警
                if (this.data.ClientTeamID == TeamIDType.TeamRed && hitNotify.robotId == RobotUserID.ROBOT_REDBASE) {
                    // The immunity buff suppresses the alert and leaves the cooldown untouched, so
                    // a hit after the buff ends alerts at once.
                    if (!Utility.CheckBuffExist(RobotUserID.ROBOT_REDBASE,(byte)BuffType.IMMUNITY_BASE_HP_DEDUCTION) ) {
                        updateHitSpan = 0.0f;
                        MessageCenter.ShowMiddleRed(LanguageManager.GetString("Message_BaseBeAttack"));
                        AudioManager.GetInstance ().PlayByName ( "7-1警报声", false);

                        this.notifier.SendEvent ( new UIBaseBeHitEvent (TeamIDType.TeamRed));
                    }

                } else if (this.data.ClientTeamID == TeamIDType.TeamBlue && hitNotify.robotId == RobotUserID.ROBOT_BLUEBASE) {
                    if (!Utility.CheckBuffExist(RobotUserID.ROBOT_BLUEBASE,(byte)BuffType.IMMUNITY_BASE_HP_DEDUCTION) ) {
                        updateHitSpan = 0.0f;
                        MessageCenter.ShowMiddleBlue(LanguageManager.GetString("Message_BaseBeAttack"));
                        AudioManager.GetInstance ().PlayByName ( "7-1警报声", false);

                        this.notifier.SendEvent ( new UIBaseBeHitEvent (TeamIDType.TeamBlue));
                    }
                }
            }

        }

        //导弹击打基地和前哨站
        if (hitNotify.onHitType == HitType.HIT_MISSILE) {
            // Missile announcements ignore the 30-second cooldown and can fire alongside the base
            // alert above. They use the opposite colour of the structure hit: a red structure hit
            // is shown as a blue message.
            if (hitNotify.robotId == RobotUserID.ROBOT_REDBASE || hitNotify.robotId == RobotUserID.ROBOT_REDOUTPOST ||  hitNotify.robotId == RobotUserID.ROBOT_BLUEBASE || hitNotify.robotId == RobotUserID.ROBOT_BLUEOUTPOST) {
                if (hitNotify.robotId == RobotUserID.ROBOT_REDBASE) {
                    MessageCenter.ShowMiddleBlue(LanguageManager.GetString("MessageCenter_BlueMissileHitRedBase"));
                }

                if (hitNotify.robotId == RobotUserID.ROBOT_REDOUTPOST) {
                    MessageCenter.ShowMiddleBlue(LanguageManager.GetString("MessageCenter_BlueMissileHitRedOutpost"));
                }

                if (hitNotify.robotId == RobotUserID.ROBOT_BLUEBASE) {
                    MessageCenter.ShowMiddleRed(LanguageManager.GetString("MessageCenter_RedMissileHitBlueBase"));
                }

                if (hitNotify.robotId == RobotUserID.ROBOT_BLUEOUTPOST) {
                    MessageCenter.ShowMiddleRed(LanguageManager.GetString("MessageCenter_RedMissileHitBlueOutpost"));
                }

                AudioManager.GetInstance ().PlayByName ( "missile", false);
            }
        }
    }
}
