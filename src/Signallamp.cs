/*
 * Sets seven status lamps from live connection and power data: robot link, serial control port,
 * video, module, and the chassis, shooter and pan power lamps. Each lamp pairs an Image with a
 * TransAlpha component fetched in Start. A green sprite stops blinking with StopAndFull; a red
 * sprite starts blinking with StartByOne only if it is not already running, so repeated refreshes
 * do not restart the effect. Update calls DoUpdate once at least 0.4 s has accumulated. The
 * shooter and pan labels are also renamed according to the robot type.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class Signallamp : MonoBehaviour
{
    public Image robotlamp;
    public Image controllamp;
    public Image videolamp;
    public Image modulelamp;
    public Image chassis;
    public Image shooter;
    public Image pan;
    public Text shooterLabel;
    public Text panLabel;
    public GameObject shooterObject;
    /// <summary>
    /// One TransAlpha per lamp, each taken from the lamp's own GameObject; every lamp image must
    /// carry one, or the IsRunning calls in DoUpdate throw a null reference.
    /// </summary>
    TransAlpha robotAlphaItem;
    TransAlpha controlAlphaItem;
    TransAlpha videoAlphaItem;
    TransAlpha moduleAlphaItem;
    TransAlpha chassisAlphaItem;
    TransAlpha shooterAlphaItem;
    TransAlpha panAlphaItem;
    ClientDataManager data;
    float updateTimeSpan = 0;
    Vector3 left;
    Vector3 right;
    void Start()
    {
        data = ClientDataManager.Instance;
        robotAlphaItem = robotlamp.gameObject.GetComponent<TransAlpha>();
        controlAlphaItem = controllamp.gameObject.GetComponent<TransAlpha>();
        videoAlphaItem = videolamp.gameObject.GetComponent<TransAlpha>();
        moduleAlphaItem = modulelamp.gameObject.GetComponent<TransAlpha>();
        chassisAlphaItem = chassis.gameObject.GetComponent<TransAlpha>();
        shooterAlphaItem = shooter.gameObject.GetComponent<TransAlpha>();
        panAlphaItem = pan.gameObject.GetComponent<TransAlpha>();
        left = new Vector3(450, 0, 0);
        right = new Vector3(500, 0, 0);
    }

    // Update is called once per frame
    void Update()
    {
        updateTimeSpan += Time.deltaTime;
        if (updateTimeSpan>=0.4f)
        {
            DoUpdate();
        }
    }

    void DoUpdate()
    {
        //robot
        if (data.rdata.robotStatus.connState == true)
        {
            // Green means connected: the steady sprite is shown and any blinking is stopped at
            // full opacity.
            robotlamp.sprite = SpriteManager.Get("statusbar_signallamp_green_single");
            if (robotAlphaItem.IsRunning())
            {
                robotAlphaItem.StopAndFull();
            }
        }
        else
        {
            robotlamp.sprite = SpriteManager.Get("statusbar_signallamp_red_single");
            if (!robotAlphaItem.IsRunning())
            {
                robotAlphaItem.StartByOne();
            }
        }

        //control
        if (SerialPortManager.Instance.IsConnected)
        {
            // The control lamp follows SerialPortManager.IsConnected with the same pattern: green
            // and steady, or red and blinking.
            controllamp.sprite = SpriteManager.Get("statusbar_signallamp_green_single");
            if (controlAlphaItem.IsRunning())
            {
                controlAlphaItem.StopAndFull();
            }
        }
        else
        {
            controllamp.sprite = SpriteManager.Get("statusbar_signallamp_red_single");
            if (!controlAlphaItem.IsRunning())
            {
                controlAlphaItem.StartByOne();
            }
        }

        //video
        if (VideoConfig.Instance.video_version == 0)//v1
        {
            // video_version 0 uses the single oldVideoIsPlaying flag; any other version uses the
            // transmitter state and link rate below.
            if (ClientDataManager.Instance.oldVideoIsPlaying)
            {
                videolamp.sprite = SpriteManager.Get("statusbar_signallamp_green_single");
                if (videoAlphaItem.IsRunning())
                {
                    videoAlphaItem.StopAndFull();
                }
            }
            else
            {
                videolamp.sprite = SpriteManager.Get("statusbar_signallamp_red_single");
                if (!videoAlphaItem.IsRunning())
                {
                    videoAlphaItem.StartByOne();
                }
            }
        }
        else //v2
        {
            // Green needs tx_connect equal to 4 and a connected video serial port; otherwise the
            // lamp is red and blinking.
            if (ClientDataManager.Instance.tx_connect == 4 && VideoSerialPortManager.Instance.IsConnected)
            {
                videolamp.sprite = SpriteManager.Get("statusbar_signallamp_green_single");
                // Blinking stops only at a rate of 250 or above, so a rate below 250 keeps the
                // lamp blinking even though the green sprite was just set.
                if (videoAlphaItem.IsRunning() && ClientDataManager.Instance.current_speed_rate >= 250)
                {
                    videoAlphaItem.StopAndFull();
                }

                // Rate bands, traced: 5000 gives yellow and 100 gives red and blinking, while
                // exactly 250, or 10000 and above, keeps the green sprite. The yellow band leaves
                // the blinking as set just above.
                if (ClientDataManager.Instance.current_speed_rate < 10000 && ClientDataManager.Instance.current_speed_rate > 250)
                {
                    videolamp.sprite = SpriteManager.Get("statusbar_signallamp_yellow_single");
                }
                else if (ClientDataManager.Instance.current_speed_rate < 250)
                {
                    videolamp.sprite = SpriteManager.Get("statusbar_signallamp_red_single");
                    if (!videoAlphaItem.IsRunning())
                    {
                        videoAlphaItem.StartByOne();
                    }
                }
            }
            else
            {
                videolamp.sprite = SpriteManager.Get("statusbar_signallamp_red_single");
                if (!videoAlphaItem.IsRunning())
                {
                    videoAlphaItem.StartByOne();
                }
            }
        }


        //module
        if (data.rdata.robotStatus.moduleOnline == true && data.rdata.robotStatus.connState == true)
        {
            // The module lamp is green only if the module is online and the robot link is up; a
            // lost link turns it red even while moduleOnline is still true.
            modulelamp.sprite = SpriteManager.Get("statusbar_signallamp_green_single");
            if (moduleAlphaItem.IsRunning())
            {
                moduleAlphaItem.StopAndFull();
            }
        }
        else
        {
            modulelamp.sprite = SpriteManager.Get("statusbar_signallamp_red_single");
            if (!moduleAlphaItem.IsRunning())
            {
                moduleAlphaItem.StartByOne();
            }
        }
        // Power lamps are green only with power value 2, a robot link and a logged-in client. They
        // turn red on value 1, no login or no link. Any other power value while linked and logged
        // in matches neither branch and leaves the lamp as it was.
        if (data.ChassisPower == 2 && data.rdata.robotStatus.connState == true && data.LoginStatus == ClientDataManager.LOGIN_STATUS_LOGINED)
        {
            chassis.sprite = SpriteManager.Get("statusbar_signallamp_green_single");
            if (chassisAlphaItem.IsRunning())
            {
                chassisAlphaItem.StopAndFull();
            }
        }
        else if (data.ChassisPower == 1 || data.LoginStatus != ClientDataManager.LOGIN_STATUS_LOGINED || data.rdata.robotStatus.connState == false)
        {
            chassis.sprite = SpriteManager.Get("statusbar_signallamp_red_single");
            if (!chassisAlphaItem.IsRunning())
            {
                chassisAlphaItem.StartByOne();
            }
        }

        // Same rules as the chassis lamp, using ShooterPower.
        if (data.ShooterPower == 2 && data.rdata.robotStatus.connState == true && data.LoginStatus == ClientDataManager.LOGIN_STATUS_LOGINED)
        {
            shooter.sprite = SpriteManager.Get("statusbar_signallamp_green_single");
            if (shooterAlphaItem.IsRunning())
            {
                shooterAlphaItem.StopAndFull();
            }
        }
        else if (data.ShooterPower == 1 || data.LoginStatus != ClientDataManager.LOGIN_STATUS_LOGINED || data.rdata.robotStatus.connState == false)
        {
            shooter.sprite = SpriteManager.Get("statusbar_signallamp_red_single");
            if (!shooterAlphaItem.IsRunning())
            {
                shooterAlphaItem.StartByOne();
            }
        }

        // Same rules again, using PanPower.
        if (data.PanPower == 2 && data.rdata.robotStatus.connState == true && data.LoginStatus == ClientDataManager.LOGIN_STATUS_LOGINED)
        {
            pan.sprite = SpriteManager.Get("statusbar_signallamp_green_single");
            if (panAlphaItem.IsRunning())
            {
                panAlphaItem.StopAndFull();
            }
        }
        else if (data.PanPower == 1 || data.LoginStatus != ClientDataManager.LOGIN_STATUS_LOGINED || data.rdata.robotStatus.connState == false)
        {
            pan.sprite = SpriteManager.Get("statusbar_signallamp_red_single");
            if (!panAlphaItem.IsRunning())
            {
                panAlphaItem.StartByOne();
            }
        }

        //shooter different for robotid
        if (data.rdata.robotType == RobotType.HERO)
        {
            //big
            shooterLabel.text = LanguageManager.GetString("Message_ShooterBig");
            // For a HERO robot the shooter lamp is labelled big and the pan lamp is relabelled as
            // the small shooter; other robot types keep the pan label.
            panLabel.text = LanguageManager.GetString("Message_ShooterSmall");
        }
        else
        {
            //small
            shooterLabel.text = LanguageManager.GetString("Message_ShooterSmall");
            panLabel.text = LanguageManager.GetString("Message_pan");
        }
    }
}
