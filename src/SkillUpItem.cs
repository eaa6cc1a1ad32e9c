/*
 * Shows the robot's three upgrade tracks (health, chassis power and shoot speed), each with three
 * points, and lets F1, F2 and F3 spend an assignable point on one of them. Update accumulates time
 * and, once past 0.1 seconds, calls DoUpdate, which darkens every point and relights those covered
 * by the levels in ClientDataManager's robot data. The key handlers only send a GM text command
 * through the network manager; the points on screen change when that robot data changes.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class SkillUpItem : MonoBehaviour
{
    public Image point_1_blood;
    public Image point_2_blood;
    public Image point_3_blood;

    public Image point_1_chasis;
    public Image point_2_chasis;
    public Image point_3_chasis;

    public Image point_1_speed;
    public Image point_2_speed;
    public Image point_3_speed;

    public GameObject skill_tip_blood;
    public GameObject skill_tip_chasis;
    public GameObject skilll_tip_speed;

    public Text leftPointLabel;

    /// <summary>
    /// Track indices written as the last argument of the performance command.
    /// </summary>
    public const int performance_blood = 0;
    public const int performance_fixPower = 1;
    public const int performance_shootSpeed = 2;

    /// <summary>
    /// Seconds accumulated by Update; DoUpdate runs only once this is above 0.1.
    /// </summary>
    private float updateTimeSpan;
    private ClientDataManager data;



    #region MonoBehaviour
    void Start()
    {
        updateTimeSpan = 0;
        data = ClientDataManager.Instance;
    }

    void Update()
    {
        updateTimeSpan += Time.deltaTime;
        if(updateTimeSpan > 0.1f)
        {
            DoUpdate();
        }

        if (Input.GetKeyDown(KeyCode.F1))
        {
            OnUpBlood();
        }
        if (Input.GetKeyDown(KeyCode.F2))
        {
            OnUpChssisPower();
        }
        if (Input.GetKeyDown(KeyCode.F3))
        {
            OnUpShootSpeed();
        }
    }
    #endregion

    void DoUpdate()
    {
        // Darkening every point first means a level that has dropped leaves no stale lit point
        // behind.
        SetAllDark();
        leftPointLabel.text = LanguageManager.GetString("PointPanel_AssignablePoints") + " " + data.rdata.current_performance_point;
        // Each track lights its first N points for level N, so an hpLevel of 2 lights points 1 and
        // 2 and leaves point 3 dark; a level of 3 or more lights all three.
        if (this.data.rdata.hpLevel >= 1)
        {
            this.point_1_blood.sprite = SpriteManager.Get("skillup_point_light");
        }
        if (this.data.rdata.hpLevel >= 2)
        {
            this.point_2_blood.sprite = SpriteManager.Get("skillup_point_light");
        }
        if (this.data.rdata.hpLevel >= 3)
        {
            this.point_3_blood.sprite = SpriteManager.Get("skillup_point_light");
        }
        if (this.data.rdata.chassisPowerLevel >= 1)
        {
            this.point_1_chasis.sprite = SpriteManager.Get("skillup_point_light");
        }
        if (this.data.rdata.chassisPowerLevel >= 2)
        {
            this.point_2_chasis.sprite = SpriteManager.Get("skillup_point_light");
        }
        if (this.data.rdata.chassisPowerLevel >= 3)
        {
            this.point_3_chasis.sprite = SpriteManager.Get("skillup_point_light");
        }
        if (this.data.rdata.shootSpeedLevel >= 1)
        {
            this.point_1_speed.sprite = SpriteManager.Get("skillup_point_light");
        }
        if (this.data.rdata.shootSpeedLevel >= 2)
        {
            this.point_2_speed.sprite = SpriteManager.Get("skillup_point_light");
        }
        if (this.data.rdata.shootSpeedLevel >= 3)
        {
            this.point_3_speed.sprite = SpriteManager.Get("skillup_point_light");
        }

        // A track's tip stays visible until that track reaches level 3.
        if(data.rdata.hpLevel < 3)
        {
            skill_tip_blood.SetActive(true);
        }
        else
        {
            skill_tip_blood.SetActive(false);
        }
        if (data.rdata.chassisPowerLevel < 3)
        {
            skill_tip_chasis.SetActive(true);
        }
        else
        {
            skill_tip_chasis.SetActive(false);
        }
        if (data.rdata.shootSpeedLevel < 3)
        {
            skilll_tip_speed.SetActive(true);
        }
        else
        {
            skilll_tip_speed.SetActive(false);
        }
    }

    void SetAllDark()
    {
        this.point_1_blood.sprite = SpriteManager.Get("skillup_point_dark");
        this.point_2_blood.sprite = SpriteManager.Get("skillup_point_dark");
        this.point_3_blood.sprite = SpriteManager.Get("skillup_point_dark");

        this.point_1_chasis.sprite = SpriteManager.Get("skillup_point_dark");
        this.point_2_chasis.sprite = SpriteManager.Get("skillup_point_dark");
        this.point_3_chasis.sprite = SpriteManager.Get("skillup_point_dark");

        this.point_1_speed.sprite = SpriteManager.Get("skillup_point_dark");
        this.point_2_speed.sprite = SpriteManager.Get("skillup_point_dark");
        this.point_3_speed.sprite = SpriteManager.Get("skillup_point_dark");
    }

    void OnUpBlood()
    {
        // With no assignable points left, no command is sent; the same guard starts each of the
        // three handlers.
        if (data.rdata.current_performance_point == 0)
        {
            return;
        }
        // For robot ID 3 this formats to "-performance 3 0".
        SendGMOrder("-performance {0} {1}", data.rdata.robotID, performance_blood);
    }

    void OnUpChssisPower()
    {
        if (data.rdata.current_performance_point == 0)
        {
            return;
        }
        SendGMOrder("-performance {0} {1}", data.rdata.robotID, performance_fixPower);
    }

    void OnUpShootSpeed()
    {
        if (data.rdata.current_performance_point == 0)
        {
            return;
        }
        SendGMOrder("-performance {0} {1}", data.rdata.robotID, performance_shootSpeed);
    }

    /// <summary>
    /// Formats the command text and stores it as UTF-8 bytes, with its character count cast to a
    /// byte in len. It then serialises the struct and sends it as a GMCommand proto.
    /// </summary>
    void SendGMOrder(string order, params object[] args)
    {
        order = string.Format(order, args);
        GameMangerCommand cmd = new GameMangerCommand();
        cmd.cmd = Encoding.UTF8.GetBytes(order);
        cmd.len = (byte)order.Length;
        byte[] data = ProtoManager.StructToBytes(cmd);
        UINetManager.Instance.SendProto(ProtoDef.GMCommand, data);
    }
}
