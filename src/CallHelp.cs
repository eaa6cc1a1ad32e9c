/*
 * Runs the air-support call panel for the local team. Each frame it copies that team's airplane
 * status into local fields, picks a tip text and background sprite from the robot and airplane
 * state, and handles three keys. H opens the Check confirmation panel when a call is possible. Y
 * confirms and sends a call command to the server, and N cancels; both swap Check back to Tip.
 * CheckGameStatus runs before the tip logic, so it reads cancallhelp from the previous frame and
 * closes an open Check panel once calling is no longer allowed.
 */
using UnityEngine;
using UnityEngine.UI;

public class CallHelp:MonoBehaviour
{
    public Text tip;
    public GameObject Check;
    public GameObject Tip;
    public Image bg;
    public Sprite Able;
    public Sprite Unable;
    /// <summary>
    /// Shooting time left for the airplane, clamped by GetAirplaneData to zero or more; above zero
    /// means support is still running.
    /// </summary>
    private float leftShootingTime;
    private float CoolingTime;
    /// <summary>
    /// Remaining call count copied from countleft; zero or less blocks every call.
    /// </summary>
    private int usefultime;
    private bool isfiring;
    /// <summary>
    /// Coin cost of one call. It is static, is reset to 300 in Start, and feeds both the tip text
    /// and the coin checks.
    /// </summary>
    public static int callHelpCost = 300;
    public ClientDataManager m_data;
    /// <summary>
    /// Set when Y sends a call. While it is set, H is ignored; CheckYPressd clears it after 2.5
    /// seconds.
    /// </summary>
    private bool isYPressed;
    private float YPressedCountTimer;
    /// <summary>
    /// Result of the latest tip evaluation in Update; CheckGameStatus reads it on the next frame.
    /// </summary>
    private bool cancallhelp;


    // Use this for initialization
    void Start ()
    {
        m_data = ClientDataManager.Instance;
        isYPressed = false;
        YPressedCountTimer = 0f;
        isfiring = false;
        cancallhelp = false;
        callHelpCost = 300;
       

    }

    /// <summary>
    /// If the team ID is neither red nor blue, the fields keep their last values. Negative times
    /// are clamped to zero so that the later &lt;= 0 tests treat them as idle.
    /// </summary>
    public void GetAirplaneData()
    {        
        if(m_data.ClientTeamID==TeamIDType.TeamRed)
        {
            leftShootingTime = m_data.redAirplaneStatus.curshoottime;
            if (leftShootingTime < 0)
            {
                leftShootingTime = 0;
            }
            CoolingTime = m_data.redAirplaneStatus.cdleft;
            if (CoolingTime < 0)
            {
                CoolingTime = 0;
            }
            usefultime = m_data.redAirplaneStatus.countleft;
            isfiring = m_data.redAirplaneStatus.isFire;
        }
        if (m_data.ClientTeamID==TeamIDType.TeamBlue)
        {
            leftShootingTime = m_data.blueAirplaneStatus.curshoottime;
            if (leftShootingTime < 0)
            {
                leftShootingTime = 0;
            }
            CoolingTime = m_data.blueAirplaneStatus.cdleft;
            if (CoolingTime < 0)
            {
                CoolingTime = 0;
            }
            usefultime = m_data.blueAirplaneStatus.countleft;
            isfiring = m_data.blueAirplaneStatus.isFire;
        }
    }
    void Update ()
    {
        GetAirplaneData();
        CheckGameStatus();
        CheckYPressd();

        // N cancels an open confirmation. All keys are ignored while the middle map is shown.
        if (Input.GetKeyDown(KeyCode.N) && !DataManager.Instance.isMiddleMapShow)
        {
            if (Check.activeSelf)
            {
                Check.SetActive(false);
                if (!Tip.activeSelf)
                {
                    Tip.SetActive(true);
                }
            }
        }

        if (Input.GetKeyDown(KeyCode.Y) && !DataManager.Instance.isMiddleMapShow)
        {
            if (Check.activeSelf)
            {
                Check.SetActive(false);
                // The command carries this client's robot ID. It is sent only when Check was open,
                // which means H had already passed its checks.
                SendGMOrder("-callairplane {0}", m_data.rdata.robotID);

                Debuger.Log(DebugLogEnum.GAMESERVICE, string.Format("队伍{0}呼叫空中支援", m_data.ClientTeamID));
                if (!Tip.activeSelf)
                {
                    Tip.SetActive(true);
                }
                // Opens the 2.5 second window in which H cannot reopen the panel.
                isYPressed = true;
                YPressedCountTimer = 0;
            }
        }
        

        // Checks run in priority order and the first match wins: offline, first shooter missing,
        // not surviving, no calls left, cooling down, too few coins, support running, otherwise
        // available. Example: 2 calls left, no cooldown, 5 s of shooting left and 100 coins skips
        // the coin case, which needs shooting time <= 0, and shows support in progress.
        if (!m_data.rdata.robotStatus.joinState || !m_data.rdata.robotStatus.connState)
        {
            tip.text = "空中机器人离线, 不可召唤空中支援";
            bg.sprite = Unable;
            cancallhelp =false;

        }
        else if (!m_data.rdata.robotModule.shooterDetect[0])
        {
            tip.text = "空中机器人未安装发射机构，不可召唤空中支援";
            bg.sprite = Unable;
            cancallhelp = false;
        }
        else if(!m_data.rdata.robotStatus.survivalState)
        {
            tip.text = "空中机器人被罚下, 无法召唤空中支援";
            bg.sprite = Unable;
            cancallhelp = false;
        }
        else
        {
            if (usefultime <= 0)
            {
                tip.text = "空中支援机会已耗尽";
                bg.sprite = Unable;
                cancallhelp = false;
            }
            else
            {
                if(usefultime>0&&CoolingTime>0)
                {                    
                        tip.text = "冷却期间不可召唤空中支援";
                        bg.sprite = Unable;
                        cancallhelp = false;
                    
                } 
                else
                {
                    if(m_data.teamInfos[m_data.ClientTeamID-1].coinNum< callHelpCost && usefultime > 0 && leftShootingTime <= 0 && CoolingTime <= 0)
                    {
                        tip.text = string.Format("金币不足, 无法召唤空中支援");
                        bg.sprite = Unable;
                        cancallhelp = false;
                    }
                    else if(leftShootingTime>0)
                    {
                        tip.text = "空中支援进行中";
                        bg.sprite = Unable;
                        cancallhelp = false;
                    }
                    else
                    {
                        // Any state that reaches this else also meets this condition, so this is
                        // where Able and cancallhelp = true get set.
                        if (m_data.teamInfos[m_data.ClientTeamID - 1].coinNum >= callHelpCost && usefultime > 0 && leftShootingTime <= 0 && CoolingTime <= 0)
                        {
                            tip.text = string.Format("按下\"H\"使用{0}金币召唤空中支援", callHelpCost);
                            bg.sprite = Able;
                            cancallhelp = true;
                        }
                    }
                }          
            }
            // H is read only inside the robot-online branch. It repeats the full set of conditions
            // instead of using cancallhelp, then shows Check and hides Tip.
            if(Input.GetKeyDown(KeyCode.H)&&!isYPressed&&!DataManager.Instance.isMiddleMapShow)
            {
                if (m_data.teamInfos[m_data.ClientTeamID - 1].coinNum >= callHelpCost && usefultime > 0 && leftShootingTime <= 0 && CoolingTime <= 0&&m_data.rdata.robotStatus.joinState&&m_data.rdata.robotStatus.connState&& m_data.rdata.robotStatus.survivalState)
                {

                    if (!Check.activeSelf)
                    {
                        Check.SetActive(true);
                    }
                    if(Tip.activeSelf)
                    {
                        Tip.SetActive(false);
                    }

                }   

            }

        }
    }

    void CheckYPressd()
    {
        if (isYPressed)
        {
            YPressedCountTimer += Time.deltaTime;
            if (YPressedCountTimer > 2.5)
            {
                isYPressed = false;
                YPressedCountTimer = 0f;
            }
        }
    }

    /// <summary>
    /// Closes the confirmation panel and restores Tip when connection, join, battle phase, login,
    /// survival or the last cancallhelp result fails.
    /// </summary>
    void CheckGameStatus()
    {
        if(!m_data.rdata.robotStatus.connState||!m_data.rdata.robotStatus.joinState||m_data.GameProgressStatus!=GameProgressType.BATTLE||m_data.LoginStatus!=ClientDataManager.LOGIN_STATUS_LOGINED||!m_data.rdata.robotStatus.survivalState||!cancallhelp)
        {
            if (Check.activeSelf)
            {
                Check.SetActive(false);
                if (!Tip.activeSelf)
                {
                    Tip.SetActive(true);
                }
            }
        }
    }

    void CheckCoinNum()
    {
        if(m_data.teamInfos[m_data.ClientTeamID-1].coinNum< callHelpCost)
        {
            if (Check.activeSelf)
            {
                Check.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Formats the command and stores it as UTF-8 bytes, with its character count cast to a byte as
    /// len. It then serializes the struct and sends it as a GMCommand proto. For the ASCII call
    /// command, the character count equals the byte count.
    /// </summary>
    void SendGMOrder(string order, params object[] args)
    {
        order = string.Format(order, args);
        byte[] data = ProtoManager.StructToBytes(new GameMangerCommand()
        {
            cmd = System.Text.Encoding.UTF8.GetBytes(order),
            len = (byte)(order.Length),
        });
        UINetManager.Instance.SendProto(ProtoDef.GMCommand, data);
    }
}
