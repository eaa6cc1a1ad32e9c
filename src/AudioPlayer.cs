/*
 * Drives the background music and the one-shot event sounds of a match from server messages and
 * the shared client data. Start registers handlers on a main-loop Notifier. Sync and progress
 * messages go through CheckGameProgress, which swaps clips on the inspector-assigned source, while
 * death, rune, hit and fire messages call AudioManager to play named sounds. Update polls the
 * settings volume and the login state each frame and keeps Music_Game looping during battle once
 * no countdown is playing.
 */
using Talverix.Protocol;
using UnityEngine;



public class AudioPlayer : MonoBehaviour 
{
    private ClientDataManager m_data;
    private ClientDataManager data;
    private bool isleft5;
    Notifier notifier;

    public AudioClip Music_3min; //3:00开始游戏开始战斗
    public AudioClip Music_Game;// 1s 预热 开始 倒计时
    public AudioClip Music_Validate;// 5s 验票
    public AudioClip Music_CountDown;// 5s 倒数

    /// <summary>
    /// Background-music player. Its clip and loop flag are changed only in Update and
    /// CheckGameProgress, while event sounds go through AudioManager instead.
    /// </summary>
    public AudioSource source;

    /// <summary>
    /// Last applied volume on a 0 to 100 scale; Update compares it with the settings value so the
    /// source is touched only on a change.
    /// </summary>
    int BGVolume = 50;
	// Use this for initialization
	void Start () 
    {
        m_data = ClientDataManager.Instance;
        data = ClientDataManager.Instance;

        isleft5 = false;
        BGVolume = 50;
        notifier = new Notifier(ThreadPool.MainLoop);
        notifier.AddEvent(ProtoDef.FirstSyncAck, OnFirstSync); //ok
        notifier.AddEvent(ProtoDef.RobotDeathNotify, OnRobotDeathNotify); //ok
        notifier.AddEvent(ProtoDef.RuneNotify, OnRuneNotify); //ok
        notifier.AddEvent(ProtoDef.HitNotify, OnHitNotify); //ok
        notifier.AddEvent(ProtoDef.CurGameProgressAck, OnCurGameProgress);//ok
        notifier.AddEvent(ProtoDef.WeaponFire, OnWeaponFireNotify);
        notifier.AddEvent(ProtoDef.KillAchievement, OnKillAchievement);//1v1 7连击
	} 

    private  void OnFirstSync(RecvProtoEvent ev)
    { 

        FirstSync firstSyncRet = (FirstSync)ev.proto;
        //此时 battleFirstData 里面的数据已经不是初始的数据了

        var progress = firstSyncRet.battleFirstData.progress;

        // The first sync carries the current progress, so a client joining mid-match starts the
        // music that fits it.
        CheckGameProgress(progress);
    }

    void OnKillAchievement(RecvProtoEvent ev)
    {

    }
   
	// Update is called once per frame
	void Update () 
    {
        if (BGVolume != DataManager.Instance.currentBGVolume)
        {
            BGVolume = DataManager.Instance.currentBGVolume;
            // Dividing by 100.0f maps the setting to Unity's 0 to 1 volume; for example, a setting
            // of 50 gives 0.5.
            source.volume = BGVolume / 100.0f;
        }

        if (m_data.GameLeftTime > 6 && m_data.GameLeftTime < 6 && isleft5 == false && m_data.GameProgressStatus == GameProgressType.BATTLE) //测试 
        {
            isleft5 = true;
            AudioManager.GetInstance().PlayByName("2自检", false);
        }

        // While the client is not logged in, the music stops and the battle logic below is skipped
        // on every frame until login.
        if (m_data.LoginStatus != ClientDataManager.LOGIN_STATUS_LOGINED)
        {
            if (source.isPlaying)
            {
                source.Stop();
            }
            return;
        }

        if (m_data.GameProgressStatus == GameProgressType.BATTLE)
        {

            // A FREEZE countdown is not looped, so it plays to its end; on the first frame after
            // it stops, the check below swaps in Music_Game.
            if (source.clip == Music_CountDown && source.isPlaying == true)
                return;
         

            if (source.clip != Music_Game || source.isPlaying == false)
            {
                source.Stop();
                source.clip = Music_Game;
                source.loop = true;
                source.Play();
            }
        }
	    
	}

    private  void OnRobotDeathNotify(RecvProtoEvent ev)
    {

        // The base destruction sound plays only during battle; deaths reported in any other phase
        // are ignored.
        if (m_data.GameProgressStatus != GameProgressType.BATTLE)
            return;

        RobotDeathNotify RobotDeathNotify = (RobotDeathNotify)ev.proto;

        if (RobotDeathNotify.robotid_death == RobotUserID.ROBOT_REDBASE || RobotDeathNotify.robotid_death == RobotUserID.ROBOT_BLUEBASE)//基地
        {
            AudioManager.GetInstance().PlayByName("7-2基地被打爆", false);
        }
    }

    private void OnRuneNotify(RecvProtoEvent ev)
    {
       
        RuneNotify RuneNotify = (RuneNotify)ev.proto;
        // Only rune states 6 and 3 play the activation sound; other states play nothing.
        if (RuneNotify.state == 6 || RuneNotify.state == 3)
        {
            AudioManager.GetInstance().PlayByName("8激活能量机关", false); 
        }
    }

    private void OnHitNotify(RecvProtoEvent ev)
    {

        HitNotify HitNotify = (HitNotify)ev.proto;


        // A missile hit plays its sound for any robot, while the other two hit sounds play only
        // when robotId equals this client's robot.
        if (HitNotify.onHitType == HitType.HIT_MISSILE)
        {
             // 飞镖命中 玩家被击打
            AudioManager.GetInstance().PlayByName("5飞镖命中", false);
        }
        else if (HitNotify.onHitType == HitType.HIT_GOLF)
        {
            // 红方弹丸打中 被击打
            if (data.rdata.robotID != HitNotify.robotId)
            {
                return;
            }
            AudioManager.GetInstance().PlayByName("16-1被42mm弹丸打中", false);
        }
        else if (HitNotify.onHitType == HitType.HIT_BULLET)
        {
            // 蓝方弹丸打中 被击打
            if (data.rdata.robotID != HitNotify.robotId)
            {
                return;
            }
            AudioManager.GetInstance().PlayByName("16-2被17mm弹丸打中", false);
        } 
    }

    private void OnCurGameProgress(RecvProtoEvent ev)
    {
        CurrentProgress curProgress = (CurrentProgress)ev.proto;

       
        CheckGameProgress(curProgress.curProgress);
    }

    /// <summary>
    /// 检查游戏进度冰播放音乐
    /// </summary>
    /// <param name="curProgress"></param>
    private void CheckGameProgress(int curProgress)
    {
        if (curProgress == GameProgressType.FREEZE) //开始  10秒
        {
            source.Stop();
            source.clip = Music_CountDown;
            source.loop = false;
            source.Play();
         }
        else if (curProgress == GameProgressType.PREPARE || curProgress == GameProgressType.SELFCHECK) // 等待开始 3s 房间状态
        {

            // Repeated PREPARE or SELFCHECK messages leave a playing Music_3min alone instead of
            // restarting it from the start.
            if (source.isPlaying && source.clip == Music_3min)
                return;
        
            source.clip = Music_3min;
            source.loop = true;
            source.Play();
           
          }
        else if (curProgress == GameProgressType.BATTLE)  //系统初始化 战斗中 
        {
            //  music 预热  倒数
             //由条件开始
        }
        else if (curProgress == GameProgressType.BATTLE_VALIDATE)  //验票
        {
            source.Stop();
            source.clip = Music_Validate;
            source.loop = false;
            source.Play();
        }
        else if (curProgress == GameProgressType.FREE) //初始化 未开始
        {
            source.Stop();
        }
    }

    private void OnWeaponFireNotify(RecvProtoEvent ev)
    { 

        WeaponFireNotify WeaponFire = (WeaponFireNotify)ev.proto;
      
        // Fire sounds play only for this client's robot. bullet_type 2 and 1 pick the two sounds,
        // and any other type is silent.
        if (data.rdata.robotID != WeaponFire.robotid)
        {
            return;
        }

        //是自己的机器人开炮

        if (WeaponFire.bullet_type == 2)
        {
            // 发射42mm弹丸
            AudioManager.GetInstance().PlayByName("17-1 42mm弹丸", false);
        }
        else if (WeaponFire.bullet_type == 1)
        {
            // 发射小弹丸
            AudioManager.GetInstance().PlayByName("17-2小弹丸", false);
        }
    }

    /// <summary>
    /// 队伍总血量 不算基地hp 对血量
    /// </summary>
    /// <param name="team"></param>
    /// <returns></returns>
    public int TeamTotalCurHPWithoutBase(int team)
    {
        int hp = 0;
        if (team == TeamIDType.TeamRed)
        {
            for (int i = 1; i <= 7; i++)
            {
                if (m_data.robotsData[i].robotType == RobotType.AIRPLANE)
                    continue;
                if (m_data.robotsData[i].robotStatus.joinState == false)
                    continue;
                hp += m_data.robotsData[i].curHP;
            }
        }
        else if (team == TeamIDType.TeamBlue)
        {
            for (int i = 101; i <= 100 + 7; i++)
            {
                if (m_data.robotsData[i].robotType == RobotType.AIRPLANE)
                    continue;
                if (m_data.robotsData[i].robotStatus.joinState == false)
                    continue;
                hp += m_data.robotsData[i].curHP;
            }
        }

        Debuger.Log(DebugLogEnum.GAMESERVICE, string.Format("team {0} 总血量{1}", team, hp));

        return hp;
    }

    /// <summary>
    /// Red ids are 1 to 11 and blue ids are 101 to 111; anything else, such as 12 or 100, returns
    /// 0.
    /// </summary>
    int GetTeamID(int robotid)
    {
        if (robotid >= 1 && robotid <= 11) //1-11红方
        {
            return TeamIDType.TeamRed;
        }
        else if (robotid >= 101 && robotid <= 111) //101-111蓝方
        {
            return TeamIDType.TeamBlue;
        }
        return 0;
    }
   
}
