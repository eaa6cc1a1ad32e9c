/*
 * Drives the status bar for the airplane robot this client controls. Start builds a row of 25
 * bullet icons; UpdateBullets later writes into it. About every 0.1 s DoUpdate checks login. When
 * not logged in, it resets to an empty avatar layout. When logged in, it picks a disconnect or
 * warning badge and refreshes the buff grid. Once both airplane status objects exist, it also
 * fills the bullet counters, a firing-time or cooldown bar and the icon row from the matching
 * team's airplane data.
 */
using DG.Tweening;
using Newtonsoft.Json.Linq;
using System;
using UnityEngine;
using UnityEngine.UI;

public class AirplaneStatusbarItem : MonoBehaviour
{
    public Image avatar;

    //小动画
    public Image slid1;
    public Image slid2;
    public Text Coolingtime;

    public Text curbullet;
    public Text fixbullet;
    public GameObject h;

    public GameObject bullet;
    public Transform bullets;
    /// <summary>
    /// Icons created by InitBullets. UpdateBullets shows the bullet ratio through their fillAmount.
    /// </summary>
    private Image[] m_bullets;

    private int bulletsNumber;
    private float updateTimeSpan;//更新计时

    ClientDataManager data;

    //左侧特定
    private int leftShootingTime;
    private int CoolingTime;
    private int usefultime;

    public RobotBuffGrid buffgrid;
    public Image offlineTip;
    
    // Use this for initialization
    void Start()
    {
        // Number of icons. UpdateBullets scales cur/max onto this count, so it sets the resolution
        // of the bullet row.
        this.bulletsNumber = 25;
        this.updateTimeSpan = 0;
        this.data = ClientDataManager.Instance;
        InitBullets();

        this.buffgrid.InitId(data.rdata.robotID);
    }

    // Update is called once per frame
    void Update()
    {
        this.updateTimeSpan += Time.deltaTime;

        // The check is strictly greater than 0.1, so a refresh waits for the frame that passes 0.1
        // s.
        if (this.updateTimeSpan > 0.1f)
        {
            DoUpdate();
        }
    }

    private void UpdateOffline(){
        // Passing cur 0 just empties every icon.
        this.UpdateBullets(0,0);
        this.curbullet.text = "0";
        this.fixbullet.text = "/ 0";
        this.Coolingtime.text = "";
        // A zero size hides both bars.
        this.slid1.rectTransform.sizeDelta = Vector2.zero;
        this.slid2.rectTransform.sizeDelta = Vector2.zero;
        if(this.data.ClientTeamID == TeamIDType.TeamRed){
            this.avatar.sprite = SpriteManager.Get("red_statusbar_avatar_empty");
        }
        if(this.data.ClientTeamID == TeamIDType.TeamBlue){
            this.avatar.sprite = SpriteManager.Get("blue_statusbar_avatar_empty");
        }
        // The not-logged-in avatar uses a larger rect with an offset. The logged-in path sets it
        // back to 148x128 at the origin on every update.
        this.avatar.rectTransform.sizeDelta = new Vector2(180,152);
        this.avatar.rectTransform.localPosition = new Vector3(12,15);
        this.offlineTip.gameObject.SetActive(false);
    }
    
    private void InitBullets(){
        this.m_bullets = new Image[this.bulletsNumber];

        for(int i = 0; i < this.bulletsNumber;i++){
            // Passing false keeps the prefab's local layout under the bullets parent. The prefab
            // needs an Image, or the array slot gets null.
            GameObject bullet = GameObject.Instantiate(this.bullet,this.bullets,false);
            m_bullets[i] = bullet.GetComponent<Image>();
        }
    }
    private void DoUpdate(){
        this.updateTimeSpan = 0;
        if(this.data.LoginStatus != ClientDataManager.LOGIN_STATUS_LOGINED){
            this.UpdateOffline();
            return ;
        }
        this.avatar.rectTransform.localPosition = Vector3.zero;
        this.avatar.rectTransform.sizeDelta = new Vector2(148,128);
        this.offlineTip.gameObject.SetActive(true);
        // Badge priority: disconnect first, then warningCredit up to 2 gives red and up to 5 gives
        // yellow, otherwise the badge is hidden. For example, credit 4 shows yellow.
        if(!this.data.rdata.robotStatus.connState){
            this.offlineTip.sprite = SpriteManager.Get("teammate_disconnect");
        }
        else if(data.rdata.warningCredit <= 2){
            this.offlineTip.sprite = SpriteManager.Get("statusbar_warning_red");
        }else if(data.rdata.warningCredit <= 5){
            this.offlineTip.sprite = SpriteManager.Get("statusbar_warning_yellow");
        }else{
            this.offlineTip.gameObject.SetActive(false);
        }
        // Called on every logged-in update, so the grid follows any change of robotID.
        this.buffgrid.InitId(data.rdata.robotID);
        // Until both status objects exist, nothing below runs. The badge and buff grid above are
        // still refreshed.
        if (data.redAirplaneStatus == null || data.blueAirplaneStatus == null) {
            return;
        }
        if(data.GameProgressStatus != GameProgressType.BATTLE){
            if(h.activeSelf){
                h.gameObject.SetActive(false);
            }
        }else{
            if(!h.activeSelf){
                h.gameObject.SetActive(true);
            }
        }

        //飞机状态
        float energy = 0;
        float curbullet = 0;
        float maxbullet = 0;
        float fixshoottime = 0;
        float curshoottime = 0;
        float cooltime = 0;
        bool isfire = false;
        // Only the two airplane robot ids fill the locals. Any other robotID leaves them at 0 and
        // the avatar sprite unchanged.
        if(this.data.rdata.robotID == RobotUserID.ROBOT_REDAIRPLANE){
            energy = this.data.redAirplaneStatus.energy;
            isfire = this.data.redAirplaneStatus.isFire;
            maxbullet = this.data.redAirplaneStatus.maxbullet;
            curbullet = this.data.redAirplaneStatus.curbullet;
            fixshoottime = this.data.redAirplaneStatus.fixshoottime;
            curshoottime = this.data.redAirplaneStatus.curshoottime;
            cooltime = this.data.redAirplaneStatus.cdleft;
            this.avatar.sprite = SpriteManager.Get("red_airplane_statusbar_avatar");
        }
        if(this.data.rdata.robotID == RobotUserID.ROBOT_BLUEAIRPLANE){
            energy = this.data.blueAirplaneStatus.energy;
            isfire = this.data.blueAirplaneStatus.isFire;
            maxbullet = this.data.blueAirplaneStatus.maxbullet;
            curbullet = this.data.blueAirplaneStatus.curbullet;
            fixshoottime = this.data.blueAirplaneStatus.fixshoottime;
            curshoottime = this.data.blueAirplaneStatus.curshoottime;
            cooltime = this.data.blueAirplaneStatus.cdleft;
            this.avatar.sprite = SpriteManager.Get("blue_airplane_statusbar_avatar");
        }
        
        //顶部数字
        this.curbullet.text = curbullet+"";
        this.fixbullet.text = "/ "+maxbullet;

        //底部计数
        if(curshoottime > 0){
            this.Coolingtime.text = (int)curshoottime + "s";
            this.slid1.rectTransform.sizeDelta = new Vector2(curshoottime/30.0f*284,28);
            this.slid2.rectTransform.sizeDelta = Vector2.zero;
        }else if(cooltime > 0){
            this.Coolingtime.text = (int)cooltime + "s";
            this.slid1.rectTransform.sizeDelta = Vector2.zero;
            this.slid2.rectTransform.sizeDelta = new Vector2((60-cooltime)/60.0f*284,28);
        }else{
            this.Coolingtime.text = "";
            this.slid1.rectTransform.sizeDelta = Vector2.zero;
            this.slid2.rectTransform.sizeDelta = new Vector2(284,28);
        }

        //进度条
        if(isfire){
            this.UpdateBullets((int)curbullet,(int)maxbullet);
        }else{
            this.UpdateBullets(0,(int)maxbullet);
        }
    }

    /// <summary>
    /// Clears every icon, then maps cur/max onto the icon count. For example, with cur 10 and max
    /// 20: val = 10/20*25 = 12.5, full = 12, so icons 0 to 11 get fill 1 and icon 12 gets 0.5.
    /// </summary>
    private void UpdateBullets(int cur,int max){
        for(int j = 0; j < this.m_bullets.Length; j++){
            this.m_bullets[j].fillAmount = 0;
        }
        if(cur <= 0){
            return ;
        }
        float val = (float)cur / max * this.bulletsNumber;
        int full = (int)(System.Math.Floor(val));
        float left = val - full;
        int i = 0;
        for(;i < full;i++) {
            // Stops at the array end when cur exceeds max and val is larger than the icon count.
            if (i >= this.m_bullets.Length)
            {
                break;
            }
            this.m_bullets[i].fillAmount = 1;
        }
        // The partial icon is set only if its index is inside the array. When cur equals max, full
        // is 25 and no partial icon is written.
        if(i < this.m_bullets.Length){
            this.m_bullets[i].fillAmount = left;
        }
    }
}
