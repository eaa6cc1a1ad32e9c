/*
 * Shows the dart gate panel for the client's team and turns the gate state into one of four
 * SiloStatus objects, whose DoUpdate runs every frame to set the panel's key, labels and loading
 * marker. About ten times a second, DoUpdate reads the team's SiloDevStatus, picks the state from
 * the door status and cooldown, and refreshes the speed and dart count. The Spread and Shrink
 * animations move the background and bottom area between two fixed layouts; SiloStatus_Close
 * requests them through siloAnimation. Logging out destroys the panel on the next frame.
 */
using DG.Tweening;
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;


public class SiloItem : MonoBehaviour
{
    private SiloStatus siloStatus;
    public Text title;
    public Text SentOfLabel;
    public Text speed;
    public Text count;
    public Text keyLable;
    public Text validTiming;

    public GameObject no;
    public GameObject yes;
    public GameObject key;
    public GameObject info;
    public GameObject time;
    public GameObject loading;
    public GameObject bottomArea;
    public SiloBottom siloBottom;


    public Image background;
    [HideInInspector]
    public SiloDevStatus silo;
    public float animationSpeed;
    float updateTimeSpan = 0;
    [HideInInspector]
    public ClientDataManager data;
    [HideInInspector]
    public SiloAnimation siloAnimation = SiloAnimation.None;

    /// <summary>
    /// Values of silo.door_status as compared in DoUpdate.
    /// </summary>
    const int gate_opend = 0;
    const int gate_closed = 1;
    const int gate_running = 2;
    
    void Start()
    {
        data = ClientDataManager.Instance;

    }
    void Update()
    {
        if (data.LoginStatus != ClientDataManager.LOGIN_STATUS_LOGINED)
        {
            // The panel removes its own GameObject once the client is no longer logged in, and no
            // state code runs in that frame.
            Destroy(gameObject);
            return;
        }

        updateTimeSpan += Time.deltaTime;
        if (updateTimeSpan > 0.1f)
        {
            DoUpdate();
        }
        if (siloStatus != null)
        {
            // The current state is driven every frame, not only on the 0.1 s refresh, so Close
            // sees every key press.
            siloStatus.DoUpdate();
        }

        if (siloAnimation == SiloAnimation.Spread)
        {
            PlaySpreadAnimation();
        }
        if (siloAnimation == SiloAnimation.Shrink)
        {
            PlayShrinkAnimation();
        }

        CheckDartSentof();
    }

    void CheckDartSentof() 
    {
        if (data.GameProgressStatus == GameProgressType.BATTLE)
        {
            if (data.ClientTeamID == TeamIDType.TeamRed)
            {
                // For the launcher of the client's team, deathSubState 8 with no HP remaining
                // shows a red rich-text notice, and any other case clears the label; the label is
                // only touched during the BATTLE stage.
                if (data.robotsData[RobotUserID.ROBOT_REDLAUNCH].robotStatus.deathSubState == 8 && data.robotsData[RobotUserID.ROBOT_REDLAUNCH].curHP <= 0)
                {
                    SentOfLabel.text = "<color=#ff0000>飞镖已被罚下</color>";
                }
                else
                {
                    SentOfLabel.text = "";
                }
            }
            else
            {
                if (data.robotsData[RobotUserID.ROBOT_BLUELAUNCH].robotStatus.deathSubState == 8 && data.robotsData[RobotUserID.ROBOT_BLUELAUNCH].curHP <= 0)
                {
                    SentOfLabel.text = "<color=#ff0000>飞镖已被罚下</color>";
                }
                else
                {
                    SentOfLabel.text = "";
                }
            }
        }
    }

    void DoUpdate()
    {
        if (data.siloData.silotDevStatus != null)
        {
            // silotDevStatus is indexed by team ID minus one, so team IDs are taken as starting at
            // 1.
            silo = data.siloData.silotDevStatus[data.ClientTeamID - 1];
        }
        else return;

        if (silo.door_status == gate_closed)
        {
            if (silo.silo_cooldown > 0)
            {
                // A state is replaced only when its type changes, so its counters survive across
                // refreshes; a closed door with cooldown above zero means Freeze.
                if (siloStatus == null || siloStatus.status != SiloSatusType.Freeze)
                    SetStatus(typeof(SiloStatus_Freeze), this);
            }
            else
            {
                if (siloStatus == null || siloStatus.status != SiloSatusType.Close)
                {
                    // Entering Close snaps the panel to the small layout and hides the yes/no
                    // buttons.
                    SetStatus(typeof(SiloStatus_Close), this);
                    SetPanelSmall();
                }
            }
        }
        else if (silo.door_status == gate_running)
        {
            // Running is rebuilt on each refresh without a type check; it keeps no fields of its
            // own.
            SetStatus(typeof(SiloStatus_Running), this);
        }
        else if (silo.door_status == gate_opend)
        {
            if (siloStatus == null || siloStatus.status != SiloSatusType.Opend)
                SetStatus(typeof(SiloStatus_Opend), this);
        }
        // speed is in tenths of m/s: a raw value of 125 shows as 12.5m/s.
        speed.text = string.Format("{0:F1}m/s", silo.speed / 10f);
        count.text = "" + silo.missileCount;
    }

    void SetStatus(Type type,params object[] arryParas)
    {
        siloStatus = null;
        // The state type needs a constructor that takes a SiloItem, and each SiloStatus subclass
        // here has one.
        siloStatus = Activator.CreateInstance(type, arryParas) as SiloStatus;
    }

    void PlaySpreadAnimation()
    {
        Vector2 _bg = background.rectTransform.sizeDelta;
        // Height grows and the bottom area moves down at animationSpeed units per second, clamped
        // to 310 and -210. Because both values are clamped exactly, the equality test below can
        // end the animation.
        _bg.y += Time.deltaTime * animationSpeed;
        if (_bg.y > 310)
        {
            _bg.y = 310;
        }
        background.rectTransform.sizeDelta = _bg;

        Vector3 _bottom = bottomArea.transform.localPosition;
        _bottom.y += -Time.deltaTime * animationSpeed;
        if (_bottom.y < -210)
        {
            _bottom.y = -210;
        }
        bottomArea.transform.localPosition = _bottom;

        if (_bg.y == 310 && _bottom.y == -210)
        {
            no.SetActive(true);
            yes.SetActive(true);
            siloAnimation = SiloAnimation.None;
        }
    }

    public void SetPanelExpand()
    {
        Vector2 _bg = background.rectTransform.sizeDelta;
        _bg.y = 310;
        background.rectTransform.sizeDelta = _bg;

        Vector2 _bottom = bottomArea.transform.localPosition;
        _bottom.y = -210;
        bottomArea.transform.localPosition = _bottom;
    }

    void PlayShrinkAnimation()
    {
        Vector2 _bg = background.rectTransform.sizeDelta;
        _bg.y -= Time.deltaTime * animationSpeed;
        if (_bg.y < 170)
        {
            _bg.y = 170;
        }
        background.rectTransform.sizeDelta = _bg;

        Vector3 _bottom = bottomArea.transform.localPosition;
        // Subtracting a negative step moves the bottom area up toward -70 while the background
        // shrinks toward 170.
        _bottom.y -= -Time.deltaTime * animationSpeed;
        if (_bottom.y > -70)
        {
            _bottom.y = -70;
        }
        bottomArea.transform.localPosition = _bottom;

        if (_bg.y == 170 && _bottom.y == -70)
        {
            siloAnimation = SiloAnimation.None;
        }
    }

    public void SetPanelSmall()
    {
        SetYesAndNoEnable(false);
        Vector2 _bg = background.rectTransform.sizeDelta;
        _bg.y = 170;
        background.rectTransform.sizeDelta = _bg;

        Vector2 _bottom = bottomArea.transform.localPosition;
        _bottom.y = -70;
        bottomArea.transform.localPosition = _bottom;
    }

    public void SetYesAndNoEnable(bool enable)
    {
        no.SetActive(enable);
        yes.SetActive(enable);
    }

    public void ControlGate(int ctrl)
    {
        int teamid = 0;
        if (data.ClientTeamID == TeamIDType.TeamRed)
        {
            teamid = TeamIDType.TeamRed;
        }
        if (data.ClientTeamID == TeamIDType.TeamBlue)
        {
            teamid = TeamIDType.TeamBlue;
        }
        // Formats a command of -silo followed by the team ID and ctrl; teamid stays 0 if the
        // client is on neither team.
        SendGMOrder("-silo {0} {1}", teamid, ctrl);
    }

    void SendGMOrder(string order, params object[] args)
    {
        order = string.Format(order, args);
        // The length byte is the string's character count, which equals its UTF-8 byte count for
        // this ASCII command.
        byte[] data = ProtoManager.StructToBytes(new GameMangerCommand()
        {
            cmd = System.Text.Encoding.UTF8.GetBytes(order),
            len = (byte)order.Length
        });
        UINetManager.Instance.SendProto(ProtoDef.GMCommand, data);
    }

}
