/*
 * Shows one team's airplane in a small HUD slot. About every 0.1 s it reads the shared
 * ClientDataManager. If the airplane robot is disconnected, it resets the slot to a disabled look.
 * Otherwise it draws the avatar, bullet count, firing and cooldown fills, and the cooldown label.
 * Start must run before the first update, because it fixes the robot id from the team and caches
 * the data singleton and the two avatar tints.
 */
using UnityEngine;
using UnityEngine.UI;


public class AirplaneItem : MonoBehaviour
{
    /// <summary>
    /// Key into robotsData. It is set once in Start from team, so changing team afterwards does not
    /// change which robot is shown. A value of 0 makes every update return early.
    /// </summary>
    private int id = 0;
    public TeamType team = TeamType.Red;
    public Image avatar;
    public Image angry1;
    public Image angry2;

    //开火时间扇形
    public Image time;
    public Text bullet;
    public Text CoolingTime;
    public GameObject rightWidget;
    /// <summary>
    /// Seconds since the last refresh. Update adds frame time to it, and DoUpdate sets it back to
    /// 0.
    /// </summary>
    private float updateTimeSpan;
    ClientDataManager data;

    Color white;
    Color gray;
    void Start()
    {
        this.updateTimeSpan = 0;
        this.data = ClientDataManager.Instance;
        this.id = team == TeamType.Red ? RobotUserID.ROBOT_REDAIRPLANE : RobotUserID.ROBOT_BLUEAIRPLANE;

        this.white = new Color(1, 1, 1, 1);
        // Same colour as white but at 27.5% alpha. It dims the avatar while cdleft is above zero.
        this.gray = new Color(1, 1, 1, 0.275f);

    }

    // Update is called once per frame
    void Update()
    {
        this.updateTimeSpan += Time.deltaTime;
        if (this.updateTimeSpan >= 0.1f)
        {
            DoUpdate();
        }
    }

    private void DoUpdate()
    {
        this.updateTimeSpan = 0;
        // Nothing is drawn while there is no id or no robotsData entry for it, so the slot keeps
        // whatever it showed last.
        if(id == 0 || this.data.robotsData[id] == null){
            return;
        }
        if(!this.data.robotsData[id].robotStatus.connState){
            UpdateOffline();
            return ;
        }
        UpdateOnline();
    }

    /// <summary>
    /// Disconnected look: zero bullets, empty fills, cooldown label and right widget hidden, and
    /// the team's disabled avatar.
    /// </summary>
    private void UpdateOffline(){
        this.bullet.text = "0";
        this.time.fillAmount = 0;
        this.angry1.fillAmount = 0;
        this.angry2.fillAmount = 0;
        if(this.CoolingTime.gameObject.activeSelf){
            this.CoolingTime.gameObject.SetActive(false);
        }
        if(this.rightWidget.activeSelf){
            this.rightWidget.SetActive(false);
        }
        if(this.team == TeamType.Red){
            this.avatar.sprite = SpriteManager.Get("red_airplaneitem_disable");
        }
        if(this.team == TeamType.Blue){
            this.avatar.sprite = SpriteManager.Get("blue_airplaneitem_disable");
        }
    }
    private void UpdateOnline(){
        if (this.team == TeamType.Red)
        {
            this.avatar.sprite = SpriteManager.Get("red_airplaneitem");
        }
        if (this.team == TeamType.Blue)
        {
            this.avatar.sprite = SpriteManager.Get("blue_airplaneitem");
        }
        float maxbullet = 0;
        float shootime = 0;
        float cooltime = 0;
        bool isfire = false;

        // Only one of the two team blocks runs. For any other team value all locals stay 0 and
        // isfire false, which draws a full cooldown fill and a white avatar.
        if(this.team == TeamType.Red){
            float energy = this.data.redAirplaneStatus.energy;
            isfire = this.data.redAirplaneStatus.isFire;
            maxbullet = this.data.redAirplaneStatus.curbullet;
            float fixshoottime = this.data.redAirplaneStatus.fixshoottime;
            shootime = this.data.redAirplaneStatus.curshoottime;
            // Negative times from the data are clamped to 0 so the fills below never go negative.
            if(shootime < 0){
                shootime = 0;
            }
            cooltime = this.data.redAirplaneStatus.cdleft;
            if(cooltime < 0){
                cooltime = 0;
            }
        }
        if(team == TeamType.Blue){
            float energy = this.data.blueAirplaneStatus.energy;
            isfire = this.data.blueAirplaneStatus.isFire;
            maxbullet = this.data.blueAirplaneStatus.curbullet;
            float fixshoottime = this.data.blueAirplaneStatus.fixshoottime;
            shootime = this.data.blueAirplaneStatus.curshoottime;
            if(shootime < 0){
                shootime = 0;
            }
            cooltime = this.data.blueAirplaneStatus.cdleft;
            if(cooltime < 0){
                cooltime = 0;
            }
        }
        // The right widget is visible only while firing. Leaving the firing state also empties the
        // time sector.
        if(isfire){
            if(!this.rightWidget.activeSelf){
                this.rightWidget.SetActive(true);
            }
        }else{
            this.time.fillAmount = 0;
            if(this.rightWidget.activeSelf){
                this.rightWidget.SetActive(false);
            }
        }

        if(isfire){
            // Firing time uses a 30 s scale: curshoottime 15 gives a fill of 0.5.
            this.angry1.fillAmount = shootime / 30.0f;
            this.angry2.fillAmount = 0;
        }else{
            this.angry1.fillAmount = 0;
            // The cooldown fill grows as cdleft falls on a 60 s scale: cdleft 45 gives (60-45)/60
            // = 0.25, and cdleft 0 gives 1.
            this.angry2.fillAmount = (60 - cooltime) / 60.0f;
            if(cooltime <= 0){
                if (this.CoolingTime.gameObject.activeSelf)
                {
                    this.CoolingTime.gameObject.SetActive(false);
                }
                this.avatar.color = this.white;
            }else{
                if(!CoolingTime.gameObject.activeSelf){
                    this.CoolingTime.gameObject.SetActive(true);
                }
                // The cast truncates toward zero, so 12.7 s left reads "12s".
                this.CoolingTime.text = string.Format("{0}s", (int)cooltime);
                this.avatar.color = this.gray;
            }
        }
        this.bullet.text = maxbullet + "";
    }
}
