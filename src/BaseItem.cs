/*
 * Draws one team's base panel: the name line, school logo, shield, HP bar and invincibility
 * overlay. Start caches the ClientDataManager singleton and the shield material. It also sets the
 * logo from the cached sprite or a default, and registers handlers for logo and team-info messages
 * through a main-loop notifier. About every 0.1 s DoUpdate runs the four refresh methods for the
 * selected team. UpdateBloodAnimation runs on every frame so a trailing bar can catch up with the
 * main HP bar. The red and blue methods differ only in robot ids, team info index, sprite names
 * and the order of the name line.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class BaseItem : MonoBehaviour
{
    // Use this for initialization
    public Team team;
    public Text schoolName;
    public Image schoolIcon;
    public Image Shield;
    /// <summary>
    /// Material of the Shield image. Its _Percent float is set to the shield fraction on every
    /// refresh.
    /// </summary>
    private Material ShieldMaterial;
    public Text hpLabel;

    public Image blood;

    public Image bloodbg;
    //血量label
    public Text bloodValue;

    //红条动画的血条
    public Image bloodAnimation;

    public Image bloodInvincible;

    public TransAlpha lowBloodEffect;

     public GameObject ShieldLabel;
    public Text shieldValue;

    private ClientDataManager data;
    private float updateTimeSpan;

    private Texture2D logoTexture;
    private Sprite logo;
    /// <summary>
    /// Matches any character in the CJK Unified Ideographs range U+4E00 to U+9FA5. A name
    /// containing one gets a shorter length cap.
    /// </summary>
    Regex regex;
    INotifier notifier;
    void Start()
    {
        notifier = new Notifier(ThreadPool.MainLoop);
        regex = new Regex("[\\u4e00-\\u9fa5]");
        this.data = ClientDataManager.Instance;
        this.ShieldMaterial = Shield.material;
        // The colour is set only when the shader exposes _Color.
        if (ShieldMaterial.HasProperty("_Color"))
        {
            ShieldMaterial.SetColor("_Color", Color.white);
        }

        // Logos arrive through this notifier and are handled by OnTeamLogoNotify, and the team
        // info (local teams use the built-in sprites) by OnTeamInfoAck.
        notifier.AddEvent(ProtoDef.TeamLogoNotify, OnTeamLogoNotify);
        notifier.AddEvent(ProtoDef.TeamNameAndLogoAck, OnTeamInfoAck);
        if (team == Team.Red)
        {
            // Uses the logo stored in shared data by an earlier logo message, or the built-in team
            // sprite when none is stored.
            if (!this.data.redSchoolIcon)
                this.schoolIcon.sprite = SpriteManager.Get("red");
            else
                this.schoolIcon.sprite = this.data.redSchoolIcon;
        }
        else
        {
            if (!this.data.blueSchoolIcon)
                this.schoolIcon.sprite = SpriteManager.Get("blue");
            else
                this.schoolIcon.sprite = this.data.blueSchoolIcon;
        }
    }

    void Update()
    {
        this.updateTimeSpan += Time.deltaTime;
        if (this.updateTimeSpan >= 0.1f)
        {
            DoUpdate();
        }
        // Runs every frame rather than on the 0.1 s tick, so the trailing bar shrinks in small
        // steps.
        UpdateBloodAnimation();
    }

    private void DoUpdate()
    {
        this.updateTimeSpan = 0;
        // Two separate checks: a team value other than Red or Blue refreshes nothing.
        if (team == Team.Red)
        {
            UpdateRedSchool();
            UpdateRedShield();
            UpdateRedBlood();
            UpdateRedInvincibleEffect();
        }
        if (team == Team.Blue)
        {
            UpdateBlueSchool();
            UpdateBlueShield();
            UpdateBlueBlood();
            UpdateBlueInvincibleEffect();
        }
    }

    private void UpdateRedSchool()
    {
        // teamInfos index 0 is read for red; the blue methods read index 1.
        string tName = Utility.TrimString(this.data.teamInfos[0].team_name);
        string cName = Utility.TrimString(this.data.teamInfos[0].college_name);
        // A name of "default" is shown as the team's own label instead.
        tName = tName == "default" ? "红队" : tName;
        cName = cName == "default" ? "红队" : cName;
        // Caps: college name 9 chars if it holds a CJK character, else 16; team name 8, else 14.
        // For example, a 20-letter Latin college name becomes its first 16 letters plus "..".
        int maxLength = regex.IsMatch(cName) ? 9 : 16;
        if (cName.Length >maxLength)
        {
            cName = string.Format("{0}..", cName.Substring(0, maxLength));
        }
         maxLength = regex.IsMatch(tName) ? 8 : 14;
        if (tName.Length > maxLength)
        {
            tName = string.Format("{0}..", tName.Substring(0, maxLength));
        }
        // Red reads team then college; the blue line puts college first.
        this.schoolName.text = string.Format("{0}   {1}", tName, cName);
    }

    private void UpdateRedShield()
    {
        //没有护盾 护盾为0 或者 机器人死亡
        if(!data.baseShield.redHasShield || data.baseShield.redShield == 0 || data.robotsData[RobotUserID.ROBOT_REDOUTPOST].robotStatus.survivalState)
        {
            ShieldMaterial.SetFloat("_Percent", 0);
            this.bloodValue.gameObject.SetActive(!this.bloodInvincible.gameObject.activeSelf);
            if (this.ShieldLabel.activeSelf)
            {
                this.ShieldLabel.SetActive(false);
            }
            return;
        }
        else if(Utility.CheckBuffExist(RobotUserID.ROBOT_REDBASE,19) || Utility.CheckBuffExist(RobotUserID.ROBOT_REDBASE,21)){
            ShieldMaterial.SetFloat("_Percent", 0);
            if (this.ShieldLabel.activeSelf)
            {
                this.ShieldLabel.SetActive(false);
            }
            return;
        }else{
            if(!this.ShieldLabel.activeSelf){
                this.ShieldLabel.SetActive(true);
            }
            this.shieldValue.text = data.baseShield.redShield + "";
            // While a shield is shown, the HP number is hidden and the shield value takes its
            // place.
            this.bloodValue.gameObject.SetActive(false);
            if (data.baseShield.redShield == 1000)
            {
                ShieldMaterial.SetFloat("_Percent", 1);
                return;
            }
            // Fraction on a 1000 scale: a shield of 500 gives 0.5. Exactly 1000 is set to 1 in the
            // branch above.
            ShieldMaterial.SetFloat("_Percent",data.baseShield.redShield/1000f);
        }
    }

    private void UpdateRedBlood()
    {
        int hp = data.robotsData[RobotUserID.ROBOT_REDBASE].curHP;
        int fhp = data.robotsData[RobotUserID.ROBOT_REDBASE].fixHP;

        // A zero hp or zero fixHP empties the bar, and this also keeps the division below from
        // running with fhp 0.
        if (hp == 0 || fhp == 0)
        {
            this.bloodAnimation.gameObject.SetActive(false);
            this.blood.rectTransform.sizeDelta = Vector2.zero;
        }
        else if (hp == fhp)
        {
            this.bloodAnimation.gameObject.SetActive(false);
            // A full base uses the full 880 px width with its own sprite and stops any low-HP
            // pulse.
            this.blood.rectTransform.sizeDelta = new Vector2(880, 80);
            if (this.lowBloodEffect.running)
            {
                this.lowBloodEffect.StopAndFull();
            }
            this.blood.sprite = SpriteManager.Get("red_base_blood_top_full");
        }
        else
        {
            // Width is a fixed 39 px plus 841 px scaled by hp: 2500 of 5000 gives 0.5*841+39 =
            // 459.5.
            this.blood.rectTransform.sizeDelta = new Vector2((float)hp / fhp * 841 + 39, 80);
            // At or below 20% (hp up to 1000 of 5000), the pulse starts, the low-HP sprite is used
            // and the trailing bar is hidden.
            if (hp <= fhp * 0.2f)
            {
                this.bloodAnimation.gameObject.SetActive(false);
                if (!this.lowBloodEffect.running)
                {
                    this.lowBloodEffect.StartByOne();
                }
                this.blood.sprite = SpriteManager.Get("red_base_blood_middle_lowhp_0");
            }
            else
            {
                this.bloodAnimation.gameObject.SetActive(true);
                if (this.lowBloodEffect.running)
                {
                    this.lowBloodEffect.StopAndFull();
                }
                this.blood.sprite = SpriteManager.Get("red_base_blood_top");
            }
        }
        this.bloodValue.text = hp.ToString();
    }

    private void UpdateRedInvincibleEffect()
    {
        if(Utility.CheckBuffExist(RobotUserID.ROBOT_REDBASE,19) || Utility.CheckBuffExist(RobotUserID.ROBOT_REDBASE,21)){
            this.bloodInvincible.gameObject.SetActive(true);
        }else{
            this.bloodInvincible.gameObject.SetActive(false);
        }
    }

    private void OnTeamLogoNotify(RecvProtoEvent ev)
    {
        TeamLogoNotify notify = (TeamLogoNotify)ev.proto;
        // Messages whose TeamID differs from this panel's team value, cast to byte, are ignored.
        if ((byte)team != notify.TeamID)
            return;
        if (notify.dataLen != 0)
        {
            try
            {
                // LoadImage replaces the 64x64 placeholder with the decoded image's size. The
                // sprite then covers the whole texture with its pivot at the bottom-left.
                logoTexture = new Texture2D(64, 64);
                logoTexture.LoadImage(notify.logodata);
                logo = Sprite.Create(logoTexture, new Rect(0.0f, 0.0f, logoTexture.width, logoTexture.height), new Vector2(0, 0));
                this.schoolIcon.sprite = logo;
                if (team == Team.Red)
                {
                    // Storing the sprite in shared data lets a later Start of a panel reuse it
                    // without waiting for another message.
                    this.data.redSchoolIcon = logo;
                }
                else
                {
                    this.data.blueSchoolIcon = logo;
                }
                Resources.UnloadUnusedAssets();
            }
            catch (Exception ex)
            {
                // A decoding failure is only logged. The icon keeps whatever it had if the
                // exception came before the sprite was assigned.
                Debuger.LogError(DebugLogEnum.GAMESERVICE, string.Format("校徽同步错误 {0} {1}", ex.Message, ex.StackTrace));
            }
        }
        else
        {
            // An empty logo payload resets both the icon and the shared cache to the built-in team
            // sprite.
            if (team == Team.Red)
            {
                this.data.redSchoolIcon = SpriteManager.Get("red");
                this.schoolIcon.sprite = this.data.redSchoolIcon;
            }
            else
            {
                this.data.blueSchoolIcon = SpriteManager.Get("blue");
                this.schoolIcon.sprite = this.data.blueSchoolIcon;
            }
        }
    }

    private void UpdateBlueSchool()
    {
        string tName = Utility.TrimString(this.data.teamInfos[1].team_name);
        string cName = Utility.TrimString(this.data.teamInfos[1].college_name);
        tName = tName == "default" ? "蓝队" : tName;
        cName = cName == "default" ? "蓝队" : cName;
        int maxLength = regex.IsMatch(cName) ? 9 : 16;
        if (cName.Length > maxLength)
        {
            cName = string.Format("{0}..", cName.Substring(0, maxLength));
        }
        // Team name cap, same rule as for red: 8 with a CJK character, else 14.
        maxLength = regex.IsMatch(tName) ? 8 : 14;
        if (tName.Length > maxLength)
        {
            tName = string.Format("{0}..", tName.Substring(0, maxLength));
        }
        this.schoolName.text = string.Format("{0}   {1}", cName, tName);
    }

    private void UpdateBlueShield()
    {
        //没有护盾 护盾为0 或者 机器人死亡
        if (!data.baseShield.blueHasShield || data.baseShield.blueShield == 0 || data.robotsData[RobotUserID.ROBOT_BLUEOUTPOST].robotStatus.survivalState)
        {
            ShieldMaterial.SetFloat("_Percent", 0);
            this.bloodValue.gameObject.SetActive(!this.bloodInvincible.gameObject.activeSelf);
            if (this.ShieldLabel.activeSelf)
            {
                this.ShieldLabel.SetActive(false);
            }
            return;
        }
        else if (Utility.CheckBuffExist(RobotUserID.ROBOT_BLUEBASE,19)|| Utility.CheckBuffExist(RobotUserID.ROBOT_BLUEBASE, 21))
        {
            ShieldMaterial.SetFloat("_Percent", 0);
            if(this.ShieldLabel.activeSelf){
                this.ShieldLabel.SetActive(false);
            }
            return;
        }
        {
            if (!this.ShieldLabel.activeSelf)
            {
                this.ShieldLabel.SetActive(true);
            }
            this.shieldValue.text = data.baseShield.blueShield+"";
            this.bloodValue.gameObject.SetActive(false);
            // Exactly 1000 sets the fill to 1 directly; any other value uses value/1000.
            if (data.baseShield.blueShield == 1000)
            {
                ShieldMaterial.SetFloat("_Percent", 1);
                return;
            }
            ShieldMaterial.SetFloat("_Percent", data.baseShield.blueShield / 1000f);
        }
    }

    private void UpdateBlueBlood()
    {
        int hp = data.robotsData[RobotUserID.ROBOT_BLUEBASE].curHP;
        int fhp = data.robotsData[RobotUserID.ROBOT_BLUEBASE].fixHP;

        if (hp == 0 || fhp == 0)
        {
            this.bloodAnimation.gameObject.SetActive(false);
            this.blood.rectTransform.sizeDelta = Vector2.zero;
        }
        else if (hp == fhp)
        {
            this.bloodAnimation.gameObject.SetActive(false);
            this.blood.rectTransform.sizeDelta = new Vector2(880, 80);
            if (this.lowBloodEffect.running)
            {
                this.lowBloodEffect.StopAndFull();
            }
            this.blood.sprite = SpriteManager.Get("blue_base_blood_top_full");
        }
        else
        {
            // Same 39 + 841 scaling as red: 1000 of 4000 hp gives 0.25*841+39 = 249.25.
            this.blood.rectTransform.sizeDelta = new Vector2((float)hp / fhp * 841 + 39, 80);
            if (hp <= fhp * 0.2f)
            {
                this.bloodAnimation.gameObject.SetActive(false);
                if (!this.lowBloodEffect.running)
                {
                    this.lowBloodEffect.StartByOne();
                }
                this.blood.sprite = SpriteManager.Get("blue_base_blood_middle_lowhp_0");
            }
            else
            {
                this.bloodAnimation.gameObject.SetActive(true);
                if (this.lowBloodEffect.running)
                {
                    this.lowBloodEffect.StopAndFull();
                }
                this.blood.sprite = SpriteManager.Get("blue_base_blood_top");
            }
        }
        this.bloodValue.text = hp + "";
    }

    private void UpdateBlueInvincibleEffect()
    {
        if (Utility.CheckBuffExist(RobotUserID.ROBOT_BLUEBASE, 19)|| Utility.CheckBuffExist(RobotUserID.ROBOT_BLUEBASE, 21))
        {
            this.bloodInvincible.gameObject.SetActive(true);
        }
        else
        {
            this.bloodInvincible.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Only isLocal 1 acts: it resets the icon and shared cache to the built-in sprites. Other
    /// values leave the logo alone.
    /// </summary>
    private void OnTeamInfoAck(RecvProtoEvent ev)
    {
        TeamNameAndLogos teamInfo = (TeamNameAndLogos)ev.proto;

        if (teamInfo.isLocal == 1)
        {
            if (team == Team.Red)
            {
                schoolIcon.sprite = SpriteManager.Get("red");
                this.data.redSchoolIcon = SpriteManager.Get("red");
            }
            else
            {
                schoolIcon.sprite = SpriteManager.Get("blue");
                this.data.blueSchoolIcon = SpriteManager.Get("blue");
            }
        }
    }

    /// <summary>
    /// The trailing bar follows the main bar. It matches a wider main bar or a zero-width main bar
    /// at once. When wider, it closes 1/50 of the gap per frame: a 100 px gap shrinks by 2 px, then
    /// 1.96 px, and it stops moving once the gap is 0.1 px or less.
    /// </summary>
    private void UpdateBloodAnimation()
    {
        // The colour is copied each frame so the trailing bar matches whatever colour the main bar
        // has.
        this.bloodAnimation.color = this.blood.color;
        Vector2 ha = this.blood.rectTransform.sizeDelta;
        Vector2 hb = this.bloodAnimation.rectTransform.sizeDelta;
        float change = (hb.x - ha.x) / 50;
        if (ha.x == 0)
        {
            this.bloodAnimation.rectTransform.sizeDelta = ha;
            return;
        }
        if (hb.x < ha.x)
        {
            this.bloodAnimation.rectTransform.sizeDelta = ha;
            return;
        }
        if (hb.x - ha.x > 0.1)
        {
            hb.x -= 1 * change;
            this.bloodAnimation.rectTransform.sizeDelta = hb;
        }
    }

    void OnDestroy()
    {
    }
}
