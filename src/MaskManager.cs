/*
 * Drives the full-screen status masks of the robot client's HUD from the shared ClientDataManager
 * state and from server notices. Start registers handlers for over-limit, warning, hit and
 * kick-off messages, and Update throttles polling into DoUpdate and shows queued own-team warnings
 * one at a time. DoUpdate clears everything outside battle, then picks masks by survival state in
 * a fixed priority, so lower-priority masks are destroyed or skipped while a higher one shows.
 * Each mask is a GameObject built by UIWidgetFactory and kept in a field, and a non-null field
 * means the mask is on screen.
 */
using Proto;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MaskManager : MonoBehaviour
{
    ///mask
    private GameObject death;
    private GameObject reborn;
    private GameObject serverkill;
    private GameObject lowblood;
    private GameObject overheat;//热量上限
    private GameObject overpower;//功率上限
    private GameObject overspeed;//底盘超速
    private GameObject moduleoffline;//模块离线提示
    private GameObject hitEffect;//受击效果

    //warning mask
    GameObject warning_1 = null;
    GameObject warning_2 = null;
    GameObject warning_3 = null;
    //事件监听
    Notifier notifier;
    //数据管理
    float updateTimeSpan = 0;

    ClientDataManager data;

    /// <summary>
    /// Gray overlay. It is on while the robot is dead in battle, except for the POSITION type, and
    /// off otherwise.
    /// </summary>
    public UnityEngine.UI.Image grayShader;
    
    /// <summary>
    /// Created only by an admin kick-off notice. DoUpdate removes it whenever the client is not
    /// logged in or the game is not in self-check.
    /// </summary>
    GameObject kickoff = null;

    //发射机构未开启的提示
    GameObject shooter_power_off = null;

    void Start()
    {
        updateTimeSpan = 0;
        data = ClientDataManager.Instance;
        // Handlers are registered on a Notifier bound to ThreadPool.MainLoop, and OnDestroy calls
        // Clear on it.
        notifier = new Notifier(ThreadPool.MainLoop);
        notifier.AddEvent(ProtoDef.OverLimit, OnOverLimit);
        notifier.AddEvent(ProtoDef.WarningAck, OnWarningEvent);
        notifier.AddEvent(ProtoDef.HitNotify, OnHitNotify);
		notifier.AddEvent(ProtoDef.KickOffRobotNotify, OnKickOffRobotNotify);

        // Unity runs Start before the first Update, so Update never sees this queue as null.
        warning_queue = new Queue<WarningNotify>();
    }

    // Update is called once per frame
    void Update()
    {
        updateTimeSpan += Time.deltaTime;
        // At 60 frames per second each frame adds about 0.0167 s, so DoUpdate runs on the seventh
        // frame (about 0.117 s). That is roughly ten polls a second.
        if (updateTimeSpan > 0.1f)
        {
            DoUpdate();
        }

        //2021年显示两个警告。
        if (warning_queue.Count > 0 && warning_3 == null && warning_1 == null)
        {
            // The next warning is dequeued only when neither the level-three nor the level-one
            // mask exists, which happens after the current one times out and destroys itself.
            // Level-two masks are not checked here.
            var p = warning_queue.Dequeue();
            WarningAtSelfTeam2021(p.type, p.robotID, p);
        }
    }

    private void DoUpdate()
    {
        updateTimeSpan = 0;

        // Outside a logged-in self-check the kick-off mask is removed. Its field is left as is and
        // reads null once the object is destroyed.
        if (data.LoginStatus != ClientDataManager.LOGIN_STATUS_LOGINED || data.GameProgressStatus != GameProgressType.SELFCHECK)
        {
            if (kickoff != null)
            {
                GameObject.Destroy(kickoff);
            }
        }

        // The shooter power-off tip follows the BuffPowerOff buff on this robot in every game
        // phase. It is handled before the battle check below, which can return early.
        if (Utility.CheckBuffExist(data.rdata.robotID, (int)BUFF.BuffPowerOff))
        {
            if (shooter_power_off == null)
            {
                shooter_power_off = UIWidgetFactory.Instance.ShooterPowerOffTip();
            }
        }
        else
        {
            GameObject.Destroy(shooter_power_off);
            shooter_power_off = null;
        }

        // Outside a logged-in battle, every mask and the gray overlay are cleared and nothing else
        // is evaluated this tick.
        if (data.LoginStatus != ClientDataManager.LOGIN_STATUS_LOGINED || data.GameProgressStatus != GameProgressType.BATTLE)
        {

            DestroyAllMask();

            if (grayShader.IsActive())
            {
                grayShader.gameObject.SetActive(false);
            }
            
            return;
        }

        // Alive: death masks go away, then masks are chosen by priority, each step returning once
        // its mask applies. The order is active warning, low health, hit flash, overheat,
        // over-power, module offline. Over-speed is not polled here and only appears through
        // OnOverLimit.
        if (data.rdata.robotStatus.survivalState == true)
        {
            DestroyDeathMask();

            if (grayShader.IsActive())
            {
                grayShader.gameObject.SetActive(false);
            }

            if (warning_1 != null || warning_2 != null || warning_3 != null)
            {
                return;
            }

            CheckLowBlood();
            if (IsLowBlood())
            {
                return;
            }
            if (IsHittedEffect())   
            {
                return;
            }

            CheckOverHeat();
            if (IsOverHeat())
            {
                return;
            }

            CheckOverPower();
            if (IsOverPower())
            {
                return;
            }

            CheckModuleOffline();
            IsModuleOffline();
        }
        else //robot死亡
        {
            // Dead: alive masks go away and the priority becomes active warning, system kill,
            // revive countdown, then the plain death mask. The plain death mask is shown only
            // while joinState is true.
            DestroyAliveMask();

            if (data.rdata.robotType != (int)ROBOTTYPE.POSITION && !grayShader.IsActive())
            {
                grayShader.gameObject.SetActive(true);
            }

            if (warning_1 != null || warning_2 != null || warning_3 != null)
            {
                return;
            }

            CheckServerKill();
            if (serverkill != null)
            {
                return;
            }

            CheckReborn();
            if (reborn != null)
            {
                return;
            }

            if (death == null && data.rdata.robotStatus.joinState)
            {
                death = UIWidgetFactory.Instance.CreateDeath();
            }
        }
    }

    //System kill
    private void CheckServerKill()
    {

        // A system kill replaces the death and revive masks. Any other death sub-state removes
        // only the server-kill mask and leaves CheckReborn and DoUpdate to pick the next one.
        if (data.rdata.robotStatus.deathSubState == (int)DEATHSTATE.DeathSystemKill)
        {
            if (serverkill == null)
            {
                serverkill = UIWidgetFactory.Instance.CreateServerKill();
            }
            if (death != null)
            {
                Destroy(death);
            }
            if (reborn != null)
            {
                Destroy(reborn);
            }
        }
        else
        {
            if (serverkill != null)
            {
                Destroy(serverkill);
            }
        }
        
    }


    //重生状态
    private void CheckReborn()
    {
        if (data.rdata.robotStatus.deathSubState == (int)DEATHSTATE.DeathRevire)
        {
            if (reborn == null)
            {
                reborn = UIWidgetFactory.Instance.CreateReborn();
            }
            if (death != null)
            {
                Destroy(death);
            }
            // The scale is 1 minus remaindReviveTime, so 0.25 remaining gives 0.75. It is set on
            // every DoUpdate tick, so the mask follows the countdown.
            reborn.GetComponent<Reborn>().SetScale(1.0f - data.rdata.remaindReviveTime);

        }
        else
        {

            if (reborn != null)
            {
                Destroy(reborn);
            }
        }
        
        
    }
    //收到被击打通知，1.被击打特效 2. 关闭其他所有状态灯的特效
    void OnHitNotify(RecvProtoEvent ev)
    {
        Debuger.Log(DebugLogEnum.GAMESERVICE, "收到击打信息");
        // The local name data hides the ClientDataManager field, which is why the robot check
        // below reads ClientDataManager.Instance directly.
        HitNotify data = ev.proto as HitNotify;

        // Hits on other robots are ignored.
        if (ClientDataManager.Instance.rdata.robotID != data.robotId)
        {
            return;
        }

        //2021年在警告显示时不会显示受击特效，防止把受击特效显示到警告上去
        if (warning_1 != null || warning_2 != null || warning_3 != null)
        {
            return;
        }
        //防止多次重叠
        if (lowblood != null || hitEffect != null)
        {
            return;
        }

        // Flashes never stack, because one is refused while low health or a previous flash is
        // shown. The flash removes the overheat, over-power, over-speed and module-offline masks.
        // While it exists, DoUpdate returns at IsHittedEffect, so those masks are not recreated.
        // Low health outranks the flash and destroys it.
        hitEffect = UIWidgetFactory.Instance.CreateHitEffectMask(this.gameObject.transform);

        //其他mask消失
        if (overheat != null)
        {
            Destroy(overheat);
        }
        if (overpower != null)
        {
            Destroy(overpower);
        }
        if (overspeed != null)
        {
            Destroy(overspeed);
        }
        if (moduleoffline != null)
        {
            Destroy(moduleoffline);
        }

        Debuger.Log(DebugLogEnum.BLINK, "test on hit ");

    }

    void OnKickOffRobotNotify(RecvProtoEvent ev)
    {
        KickOffRobotNotify kick = (KickOffRobotNotify)ev.proto;
        // Only the admin kick-off reason shows a mask, and at most one exists at a time. Other
        // reasons are ignored.
        if (kick.reason == (int)KickOffRobotNotify.MessageReason.AdminKickoff)
        {
            if (kickoff == null)
            {
                kickoff = UIWidgetFactory.Instance.CreateKickOff();
            }
        }
    }

    void OnOverLimit(RecvProtoEvent ev)
    {
        // POSITION robots get no over-limit masks.
        if (data.rdata.robotType == (int)ROBOTTYPE.POSITION)
        {
            return;
        }
        OverLimitNotify overLimit = ev.proto as OverLimitNotify;

        // Only the over-speed type is handled. A mask is created per notice unless a warning or an
        // existing over-speed mask is shown. Nothing here removes it later; CheckOverHeat,
        // CheckOverPower, CheckLowBlood, a hit notice or DestroyAliveMask does.
        if (overLimit.type == (int)OVERLIMITTYPE.OverSpeed)
        {
            if (warning_1 != null || warning_2 != null || warning_3 != null)
            {
                return;
            }

            if (overspeed != null)
            {
                return;
            }

            overspeed = UIWidgetFactory.Instance.CreateOverSpeedMask(this.gameObject.transform);

            //速度过快时，关掉模块离线特效
            if (moduleoffline != null)
            {
                Destroy(moduleoffline);
            }
            Debuger.Log(DebugLogEnum.BLINK, "test over speed ");

        }
    }
    



    //检查模块离线
    void CheckModuleOffline()
    {
        if (data.rdata.robotType == (int)ROBOTTYPE.POSITION)
        {
            return;
        }
        // The mask is created once while any module reads offline and removed when all read
        // online.
        if (IsModuleOffline())
        {
            if (moduleoffline == null)
            {
                moduleoffline = UIWidgetFactory.Instance.CreateModuleOfflineMask(this.gameObject.transform);
                Debuger.Log(DebugLogEnum.BLINK, "test moudle offline ");
            }
        }
        else
        {

            if (moduleoffline != null)
            {
                Destroy(moduleoffline);
                moduleoffline = null;
            }
        }
    }

    //检查射击超热量
    void CheckOverHeat()
    {
        if (data.rdata.robotType == (int)ROBOTTYPE.POSITION)
        {
            return;
        }
        // Overheat outranks over-power, over-speed and module offline, so those are removed while
        // it holds.
        if (IsOverHeat())
        {

            if (overheat == null)
            {
                overheat = UIWidgetFactory.Instance.CreateOverHeatMask(this.gameObject.transform);
            }
            //其他mask消失
            if (overpower != null)
            {
                Destroy(overpower);
            }
            if (overspeed != null)
            {
                Destroy(overspeed);
            }
            if (moduleoffline != null)
            {
                Destroy(moduleoffline);
            }
            Debuger.Log(DebugLogEnum.BLINK, "test over heat ");

        }
        else
        {
            if (overheat != null)
            {
                Destroy(overheat);
            }
            overheat = null;
        }
    }


    //检查超功率
    void CheckOverPower()
    {
        if (data.rdata.robotType == (int)ROBOTTYPE.POSITION)
        {
            return;
        }
        // Over-power outranks over-speed and module offline. It is only reached when low health,
        // the hit flash and overheat are all absent.
        if (IsOverPower())
        {
            if (overpower == null)
            {
                overpower = UIWidgetFactory.Instance.CreateOverPowerMask(this.gameObject.transform);
            }
            //其他mask消失
            if (overspeed != null)
            {
                Destroy(overspeed);
            }
            if (moduleoffline != null)
            {
                Destroy(moduleoffline);
            }
            Debuger.Log(DebugLogEnum.BLINK, "test over power ");

        }
        else
        {

            if (overpower != null)
            {
                Destroy(overpower);

            }
            overpower = null;
        }
    }


    /// <summary>
    /// Polled form of the over-speed mask, driven by IsOverSpeed and removing module offline while
    /// the speed is exceeded.
    /// </summary>
    void CheckOverSpeed()
    {
        if (IsOverSpeed())
        {
            if (overspeed == null)
            {
                overspeed = UIWidgetFactory.Instance.CreateOverSpeedMask(this.gameObject.transform);
                Debuger.Log(DebugLogEnum.BLINK, "test over speed ");
            }
            //速度过快时，关掉离线特效
            if (moduleoffline != null)
            {
                Destroy(moduleoffline);
            }
        }
        else
        {

            if (overspeed != null)
            {
                Destroy(overspeed);
                overspeed = null;
            }
        }

    }
    void CheckLowBlood()
    {
        if (data.rdata.robotType == (int)ROBOTTYPE.POSITION)
        {
            return;
        }
        // Low health means at or below 20% of fixHP: with fixHP 500 the mask shows at curHP 100 or
        // less. It outranks every other alive mask, including the hit flash.
        if (data.rdata.curHP <= data.rdata.fixHP * 0.2f)
        {
            if (lowblood == null)
            {
                lowblood = UIWidgetFactory.Instance.CreateLowBloodMask(this.gameObject.transform);
            }
            //受击显示再低血量显示前销毁
            if (hitEffect != null)
            {
                Destroy(hitEffect);
            }
            //其他mask消失
            if (overheat != null)
            {
                Destroy(overheat);
            }
            if (overpower != null)
            {
                Destroy(overpower);
            }
            if (overspeed != null)
            {
                Destroy(overspeed);
            }
            if (moduleoffline != null)
            {
                Destroy(moduleoffline);
            }
            Debuger.Log(DebugLogEnum.BLINK, "test low blood");
        }
        else
        {

            if (lowblood != null)
            {
                Destroy(lowblood);
                lowblood = null;
            }
        }
    }

    /// <summary>
    /// Same formula as CheckLowBlood, and DoUpdate relies on the two agreeing to decide whether to
    /// stop.
    /// </summary>
    bool IsLowBlood()
    {
        return (data.rdata.curHP <= data.rdata.fixHP * 0.2f);
    }

    bool IsHittedEffect() {
        return (hitEffect != null);
    }
    /// <summary>
    /// Returns true at the first false flag, checking armor strike flags over the first strikeNum
    /// entries, then shooter flags. Heroes read shooterDetect[1], plus [0] when shooterDetectNum is
    /// 2. Other types read [0] when the count is at least 1, and [2] when it is 2.
    /// </summary>
    bool IsModuleOffline()
    {
        bool ret = false;

        // 装甲检测
        for (int i = 0; i < data.rdata.robotModule.strikeNum; i++)
        {
            ret = data.rdata.robotModule.strike[i];
            if (!ret)
            {
                return true;
            }
        }

        #region 射击模块
        if (data.rdata.robotType == (int)ROBOTTYPE.HERO)
        {
            ret = data.rdata.robotModule.shooterDetect[1];
            if (!ret)
            {
                return true;
            }
            if (data.rdata.robotModule.shooterDetectNum == 2)
            {
                ret = data.rdata.robotModule.shooterDetect[0];
                if (!ret)
                {
                    return true;
                }
            }
        }
        else
        {
            if (data.rdata.robotModule.shooterDetectNum >= 1)
            {
                ret = data.rdata.robotModule.shooterDetect[0];
                if (!ret)
                {
                    return true;
                }
            }
            if (data.rdata.robotModule.shooterDetectNum == 2)
            {
                ret = data.rdata.robotModule.shooterDetect[2];
                if (!ret)
                {
                    return true;
                }
            }
        }

        #endregion

        // When every flag read was true, ret holds true and the result is false.
        return !ret;
    }

    /// <summary>
    /// Each type compares the heat of its own barrels. SENTRY uses the second small barrel, INFAN
    /// the first small plus the second when it has two shooters, and HERO the big barrel plus the
    /// second small when it has two. Any other type or shooter count gives false.
    /// </summary>
    bool IsOverHeat()
    {
        if (data.rdata.robotType == (int)ROBOTTYPE.SENTRY)
        {
            if (data.rdata.robotModule.shooterDetectNum == 0)
            {
                return false;
            }
            return data.rdata.smallCurHeat2 > data.rdata.smallFixHeat2;
        }
        else if (data.rdata.robotType == (int)ROBOTTYPE.INFAN)
        {
            if (data.rdata.robotModule.shooterDetectNum == 1)
            {
                return data.rdata.smallCurHeat > data.rdata.smallFixHeat;
            }
            else if (data.rdata.robotModule.shooterDetectNum == 2)
            {
                return data.rdata.smallCurHeat > data.rdata.smallFixHeat || data.rdata.smallCurHeat2 > data.rdata.smallFixHeat2;
            }
        }
        else if (data.rdata.robotType == (int)ROBOTTYPE.HERO)
        {
            if (data.rdata.robotModule.shooterDetectNum == 1)
            {
                return data.rdata.bigCurHeat > data.rdata.bigFixHeat;
            }
            else if (data.rdata.robotModule.shooterDetectNum == 2)
            {
                return data.rdata.bigCurHeat > data.rdata.bigFixHeat || data.rdata.smallCurHeat2 > data.rdata.smallFixHeat2;
            }
        }

        return false;
    }

    bool IsOverPower()
    {
        if (data.rdata.robotType == (int)ROBOTTYPE.SENTRY)
        {
            return false;
        }
        // Both conditions must hold: with curPower 90 over fixPower 80, it counts only once
        // cachePower is 0 or below.
        return data.rdata.curPower > data.rdata.fixPower && data.rdata.cachePower <= 0;
    }

    bool IsOverSpeed()
    {
        // Shooter counts other than 1 or 2 never report over-speed.
        int shoot_num = data.rdata.robotModule.shooterDetectNum;
        if (shoot_num == 1)
        {
            return CheckSingleShooter();
        }
        else if (shoot_num == 2)
        {
            return CheckDoubleShooter();
        }
        return false;
    }

    bool CheckSingleShooter()
    {
        float speedNow;
        float speedLimit;
        // Heroes compare the big barrel, and every other type compares the small one.
        if (data.rdata.robotType == (int)ROBOTTYPE.HERO)
        {
            speedNow = data.rdata.bigSpeed;
            speedLimit = data.rdata.bigFixSpeed;
        }
        else
        {
            speedNow = data.rdata.smallSpeed;
            speedLimit = data.rdata.smallFixSpeed;
        }
        if (speedNow > speedLimit)
        {
            return true;
        }
        return false;
    }

    bool CheckDoubleShooter()
    {
        float speedNow = 0;
        float speedLimit = 0;
        float speedNow2 = 0;
        float speedLimit2 = 0;

        // Only HERO and INFAN load values. For any other type all four stay 0, and the comparison
        // gives false.
        if (data.rdata.robotType == (int)ROBOTTYPE.HERO)
        {
            speedNow = data.rdata.bigSpeed;
            speedLimit = data.rdata.bigFixSpeed;
            speedNow2 = data.rdata.smallSpeed2;
            speedLimit2 = data.rdata.smallFixSpeed2;
        }
        if (data.rdata.robotType == (int)ROBOTTYPE.INFAN)
        {
            speedNow = data.rdata.smallSpeed;
            speedLimit = data.rdata.smallFixSpeed;
            speedNow2 = data.rdata.smallSpeed2;
            speedLimit2 = data.rdata.smallFixSpeed2;
        }

        if (speedNow > speedLimit || speedNow2 > speedLimit2)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Warning masks, the hit flash, the kick-off mask and the shooter tip are not touched here.
    /// </summary>
    void DestroyAllMask()
    {
        //销毁带有机器人ID的mask
        DestroyDeathMask();
        //销毁机器人在线才有的mask
        DestroyAliveMask();
    }

	
    /// <summary>
    /// Clears the overheat, overpower, overspeed, low-health and module-offline masks.
    /// </summary>
    void DestroyAliveMask()
    {
        if (overheat !=null)
        {
            Destroy(overheat);
        }
        if (overpower != null)
        {
            Destroy(overpower);
        }
        if (overspeed != null)
        {
            Destroy(overspeed);
        }
        
        if (lowblood != null)
        {
            Destroy(lowblood);
        }

        if (moduleoffline != null)
        {
            Destroy(moduleoffline);
        }
    }

    /// <summary>
    /// Removes the death, revive and server-kill masks, and is called whenever the robot is alive
    /// or the game leaves battle.
    /// </summary>
    void DestroyDeathMask()
    {
        if (death != null)
        {
            Destroy(death);
        }
        if (reborn != null)
        {
            Destroy(reborn);
        }
        if (serverkill != null)
        {
            Destroy(serverkill);
        }
    }


    void OnWarningEvent(RecvProtoEvent ev)
    {
        // Own-team warnings are queued for Update to show one at a time, and other teams' warnings
        // go to WarningAtEnemyTeam.
        WarningNotify wdata = ev.proto as WarningNotify;
        //是自己车
        if (wdata.team == data.ClientTeamID)
        {
            warning_queue.Enqueue(wdata);
            return;
        }
        WarningAtEnemyTeam(wdata.type);
    }

    /// <summary>
    /// Clears status masks, then shows a mask for the given level. An existing mask of that level
    /// restarts its timer instead of being duplicated. For another robot's warning, levels two and
    /// three are cut to 2 and 3 seconds through SetTime.
    /// </summary>
    void WarningAtSelfTeam(int level, int robotid)
    {
        DestroyAllMask();
        if (level == WarningLevel.LEVEL_ONE)
        {
            if (warning_1 == null)
            {
                warning_1 = UIWidgetFactory.Instance.CreateWarningMask(WarningLevel.LEVEL_ONE);
            }
            else
            {
                warning_1.GetComponent<MaskWaring>().ResetTime();
            }
        }

        if (level == WarningLevel.LEVEL_TWO)
        {
            if (warning_2 == null)
            {
                warning_2 = UIWidgetFactory.Instance.CreateWarningMask(WarningLevel.LEVEL_TWO);

            }
            else
            {
                warning_2.GetComponent<MaskWaring>().ResetTime();
            }
            //不是自己车
            if (robotid != data.rdata.robotID)
            {
                warning_2.GetComponent<MaskWaring>().SetTime(2.0f);
            }
        }
        if (level == WarningLevel.LEVEL_THREE)
        {
            if (warning_3 == null)
            {
                warning_3 = UIWidgetFactory.Instance.CreateWarningMask(WarningLevel.LEVEL_THREE);
            }
            else
            {
                warning_3.GetComponent<MaskWaring>().ResetTime();
            }
            //不是自己车
            if (robotid != data.rdata.robotID)
            {
                warning_3.GetComponent<MaskWaring>().SetTime(3.0f);
            }
        }

        //弹出红黄牌警告的弹窗提示
        if (robotid == data.rdata.robotID)
        {
            // The card popup appears only for this robot's own warnings. A warningCredit of 2 or
            // less gives the red-card text, above 2 up to 5 the yellow one, and higher gives none.
            if (data.rdata.warningCredit <= 2)
            {
                MessageCenter.ShowRedPop(LanguageManager.GetString("Message_RedCard"));
            }
            else if (data.rdata.warningCredit <= 5)
            {
                MessageCenter.ShowRedPop(LanguageManager.GetString("Message_YellowCard"));
            }

        }
    }

    Queue<WarningNotify> warning_queue;
    /// <summary>
    /// Level three uses a MaskWaring component and level one a BothMaskWaring. SetParm is applied
    /// whether the mask is new or reused, and a reused mask also restarts its timer. Level two has
    /// no branch here. For another robot's level-three warning, SetParmNotMe then overrides the
    /// own-robot settings.
    /// </summary>
    void WarningAtSelfTeam2021(int level, int robotid,WarningNotify param)
    {
        DestroyAllMask();
        if (level == WarningLevel.LEVEL_THREE)
        {
            if (warning_3 == null)
            {
                warning_3 = UIWidgetFactory.Instance.CreateWarningMask(WarningLevel.LEVEL_THREE);
                warning_3.GetComponent<MaskWaring>().SetParm(param);
            }
            else
            {
                warning_3.GetComponent<MaskWaring>().SetParm(param);
                warning_3.GetComponent<MaskWaring>().ResetTime();
            }
            //不是自己车
            if (robotid != data.rdata.robotID)
            {
                //机器人没断电，不是警报发给自己时调用
                warning_3.GetComponent<MaskWaring>().SetParmNotMe(param);
            }
        }
        else if (level == WarningLevel.LEVEL_ONE)
        {
            if (warning_1 == null)
            {

                warning_1 = UIWidgetFactory.Instance.CreateWarningMask(WarningLevel.LEVEL_ONE);
                warning_1.GetComponent<BothMaskWaring>().SetParm(param);
            }
            else
            {
                warning_1.GetComponent<BothMaskWaring>().SetParm(param);
                warning_1.GetComponent<BothMaskWaring>().ResetTime();
            }
        }

        //弹出红黄牌警告的弹窗提示
        if (robotid == data.rdata.robotID)
        {
            if (data.rdata.warningCredit <= 2)
            {
                MessageCenter.ShowRedPop(LanguageManager.GetString("Message_RedCard"));
            }
            else if (data.rdata.warningCredit <= 5)
            {
                MessageCenter.ShowRedPop(LanguageManager.GetString("Message_YellowCard"));
            }

        }

    }

    void WarningAtEnemyTeam(int level)
    {
    }
    /// <summary>
    /// Clears the notifier so its handlers are detached with this component.
    /// </summary>
    private void OnDestroy()
    {
        if (notifier != null)
        {
            notifier.Clear();
        }
    }
}
