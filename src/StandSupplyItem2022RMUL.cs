/*
 * Lets the player buy bullets with team coins in amounts of 50, 100, 150 or 200. A button press
 * opens the Check confirmation and stores the amount in addBulletsNum. OnConfirm sends that amount
 * as a GM text command and closes Check; OnCancel just closes it. Every frame, Update shows the
 * team's coins, and CheckAvailable enables only the amounts the coins cover. When buying is
 * blocked, it disables all the buttons and shows a warning border and message.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;



public class StandSupplyItem2022RMUL : MonoBehaviour
{
    public Button Add50;
    public Button Add100;
    public Button Add150;
    public Button Add200;
    public Text AvailableBullets;

    public GameObject Check;
    public Button BtnOK;
    public Button BtnCancel;
    public Text Tip;

    private ClientDataManager m_data;
    /// <summary>
    /// Amount from the last accepted button press; OnConfirm sends whatever value it holds.
    /// </summary>
    private int addBulletsNum;

    public Image middle_messageFrame;
    public Text middle_messgeLabel;
    public TransAlpha borderAni;
    public TransAlpha messageAni;

    private void Start()
    {
        m_data = ClientDataManager.Instance;
        addBulletsNum = 0;

        Add50.onClick.AddListener(OnAdd50);
        Add100.onClick.AddListener(OnAdd100);
        Add150.onClick.AddListener(OnAdd150);
        Add200.onClick.AddListener(OnAdd200);

        BtnOK.onClick.AddListener(OnConfirm);
        BtnCancel.onClick.AddListener(OnCancel);
    }

    private void OnConfirm()
    {
        // For robot ID 3 and 100 bullets this sends "-addsmallbulletrmul 3 100".
        SendGMOrder("-addsmallbulletrmul {0} {1}", m_data.rdata.robotID, addBulletsNum);
        Debuger.Log(DebugLogEnum.GAMESERVICE, new string[]
        {
            string.Format("请求加小子弹{0}", addBulletsNum),
        });
        Check.SetActive(false);
    }

    private void OnCancel()
    {
        Check.SetActive(false);
    }

    private void OnAdd50()
    {
        AddBullets(50);
    }

    private void OnAdd100()
    {
        AddBullets(100);
    }

    private void OnAdd150()
    {
        AddBullets(150);
    }

    private void OnAdd200()
    {
        AddBullets(200);
    }

    /// <summary>
    /// Returns early when the state already matches, so the per-frame calls from CheckAvailable
    /// touch the button and its label colour only on a change; the label turns white when enabled
    /// and grey when disabled.
    /// </summary>
    private void SetButtonEnable(Button btn, bool active)
    {
        if (active == btn.interactable)
        {
            return;
        }

        btn.interactable = active;
        if(active)
        {
            btn.GetComponentInChildren<Text>().color = UnityEngine.Color.white;
        }
        else
        {
            btn.GetComponentInChildren<Text>().color = UnityEngine.Color.gray;
        }
    }

    public void AddBullets(int num)
    {
        // While the confirmation is open, a further press is ignored, so the amount waiting to be
        // confirmed cannot change under it.
        if (Check.activeSelf)
        {
            return ;
        }

        Check.SetActive(true);
        addBulletsNum = num;
        // The tip shows the bullet count as the coin cost.
        Tip.text =  string.Format(LanguageManager.GetString("Cost_Coins"), addBulletsNum);
        
    }

    /// <summary>
    /// A confirmation left open when the panel was disabled is closed when the panel is shown
    /// again.
    /// </summary>
    public void OnEnable()
    {
        if (Check.activeSelf)
        {
            Check.SetActive(false);
        }
    }

    public void CheckAvailable()
    {
        // All buttons are disabled, the border animation stopped and the message cleared when not
        // logged in, while the confirmation is open, or outside the battle phase.
        if (m_data.LoginStatus != ClientDataManager.LOGIN_STATUS_LOGINED || Check.activeSelf || m_data.GameProgressStatus != GameProgressType.BATTLE)
        {
            SetButtonEnable(Add50, false);
            SetButtonEnable(Add100, false);
            SetButtonEnable(Add150, false);
            SetButtonEnable(Add200, false);
            StopAnimation();
            middle_messgeLabel.text = string.Empty;

            return;
        }

        // Team IDs index teamInfos from one. Below 50 coins not even the smallest amount is
        // affordable, so the border flashes with a no-coin message.
        if (m_data.teamInfos[m_data.ClientTeamID - 1].coinNum < 50)
        {
            PlayAnimation();
            middle_messgeLabel.text = LanguageManager.GetString("ReloadingPanel_NoEnoughCoin");
            AvailableBullets.color = UnityEngine.Color.red;
            SetButtonEnable(Add50, false);
            SetButtonEnable(Add100, false);
            SetButtonEnable(Add150, false);
            SetButtonEnable(Add200, false);
            return;
        }
        AvailableBullets.color = UnityEngine.Color.white;
        middle_messgeLabel.text = string.Empty;

        // When buff 39 is present, buying also needs shooter slot 0 or slot 2 detected; with both
        // missing, the panel shows the not-connected message and disables every button.
        if (Utility.CheckBuffExist(m_data.rdata.robotID, 39))
        {
            if (!m_data.rdata.robotModule.shooterDetect[0] && !m_data.rdata.robotModule.shooterDetect[2])
            {
                PlayAnimation();
                middle_messgeLabel.text = LanguageManager.GetString("ReloadingPanel_NoConnect17mm");
                AvailableBullets.color = UnityEngine.Color.red;
                SetButtonEnable(Add50, false);
                SetButtonEnable(Add100, false);
                SetButtonEnable(Add150, false);
                SetButtonEnable(Add200, false);
                return;
            }
            else
            {
                AvailableBullets.color = UnityEngine.Color.white;
                StopAnimation();
                middle_messgeLabel.text = string.Empty;
            }
        }

        // A button is enabled once the coins reach its amount, so 120 coins enable 50 and 100 and
        // disable 150 and 200.
        if (m_data.teamInfos[m_data.ClientTeamID - 1].coinNum >= 200)
        {
            StopAnimation();
            SetButtonEnable(Add50, true);
            SetButtonEnable(Add100, true);
            SetButtonEnable(Add150, true);
            SetButtonEnable(Add200, true);
        }
        else if (m_data.teamInfos[m_data.ClientTeamID - 1].coinNum >= 150)
        {
            StopAnimation();
            SetButtonEnable(Add50, true);
            SetButtonEnable(Add100, true);
            SetButtonEnable(Add150, true);
            SetButtonEnable(Add200, false);
        }
        else if (m_data.teamInfos[m_data.ClientTeamID - 1].coinNum >= 100)
        {
            StopAnimation();
            SetButtonEnable(Add50, true);
            SetButtonEnable(Add100, true);
            SetButtonEnable(Add150, false);
            SetButtonEnable(Add200, false);
        }
        else if (m_data.teamInfos[m_data.ClientTeamID - 1].coinNum >= 50)
        {
            StopAnimation();
            SetButtonEnable(Add50, true);
            SetButtonEnable(Add100, false);
            SetButtonEnable(Add150, false);
            SetButtonEnable(Add200, false);
        }
    }

    void SendGMOrder(string order, params object[] args)
    {
        order = string.Format(order, args);
        GameMangerCommand cmd = new GameMangerCommand();
        cmd.cmd = Encoding.UTF8.GetBytes(order);
        cmd.len = (byte)order.Length;
        byte[] data = ProtoManager.StructToBytes(cmd);
        UINetManager.Instance.SendProto(ProtoDef.GMCommand, data);
    }

    private void Update()
    {
        // Shows the team's coins every frame before re-evaluating the buttons.
        AvailableBullets.text = m_data.teamInfos[m_data.ClientTeamID - 1].coinNum.ToString();
        CheckAvailable();
    }

    public void PlayAnimation()
    {
        borderAni.StartByOne();
    }

    public void StopAnimation()
    {
        borderAni.StopAndEmpty();
    }
}
