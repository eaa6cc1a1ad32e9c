/*
 * Lets the player spend team coins on extra bullets for the big shooter. Each frame Update shows
 * the team's BigBulletCanBuyNum, and CheckAvailable enables only the amount buttons the team can
 * afford at 15 coins per bullet. It disables all of them outside a logged-in battle, without a
 * detected big shooter, or while a confirmation is open. A button calls AddBullets, which opens
 * the Check panel showing the cost. OK formats a text command carrying the robot id and amount,
 * and SendGMOrder sends it as a GMCommand proto; Cancel only closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class HeroAddBullets : MonoBehaviour
{
    public Button Add5;
    public Button Add10;
    public Button Add20;
    public Button Add30;
    public Button Add50;
    public Button Add100;
    public Text AvailableBullets;

    public GameObject Check;
    public Button BtnOK;
    public Button BtnCancel;
    public Text Tip;

    private ClientDataManager m_data;
    /// <summary>
    /// Amount chosen by the last button, kept until OnConfirm sends it.
    /// </summary>
    private int addBulletsNum;

    public Image middle_messageFrame;
    public Text middle_messgeLabel;
    public TransAlpha borderAni;
    public TransAlpha messageAni;

    // Use this for initialization
    void Start()
    {
        m_data = ClientDataManager.Instance;
        addBulletsNum = 0;
        Add5.onClick.AddListener(OnAdd5);
        Add10.onClick.AddListener(OnAdd10);
        Add20.onClick.AddListener(OnAdd20);
        Add30.onClick.AddListener(OnAdd30);
        Add50.onClick.AddListener(OnAdd50);
        Add100.onClick.AddListener(OnAdd100);
        BtnOK.onClick.AddListener(OnConfirm);
        BtnCancel.onClick.AddListener(OnCancel);

    }


    public void OnEnable()
    {
        // A confirmation left open when the panel was hidden is closed on re-enable, so the
        // buttons can be used again.
        if (Check.activeSelf)
        {
            Check.SetActive(false);
        }
    }

    private void OnConfirm()
    {
        SendGMOrder("-addbigbullet {0} {1}", m_data.rdata.robotID, addBulletsNum);
        Debuger.Log(DebugLogEnum.GAMESERVICE, string.Format("请求加高尔夫弹{0}", addBulletsNum));
        Check.SetActive(false);
    }

    private void OnCancel()
    {
        Check.SetActive(false);
    }

    private void OnAdd5()
    {
        AddBullets(5);
    }
    private void OnAdd10()
    {
        AddBullets(10);
    }
    private void OnAdd20()
    {
        AddBullets(20);
    }
    private void OnAdd30()
    {
        AddBullets(30);
    }
    private void OnAdd50()
    {
        AddBullets(50);
    }
    private void OnAdd100()
    {
        AddBullets(100);
    }

    private void SetButtonEnable(Button btn, bool active)
    {
        // Writes only when the state changes, and recolours the button's child Text white or gray
        // to match.
        if (active != btn.interactable)
        {
            btn.interactable = active;
            if (active)
                btn.GetComponentInChildren<Text>().color = Color.white;
            else
            {
                btn.GetComponentInChildren<Text>().color = Color.gray;
            }
        }
    }


    public void AddBullets(int num)
    {
        // Ignored while a confirmation is open, so the pending amount cannot be swapped before OK.
        if (Check.activeSelf)
        {
            return;
        }

        Check.SetActive(true);

        addBulletsNum = num;
        // Cost is 15 coins per bullet: 20 bullets shows 300.
        Tip.text = string.Format(LanguageManager.GetString("Cost_Coins"), addBulletsNum * 15);
    }

    public void CheckAvailable()
    {
        // An open Check also disables every button, so a second amount cannot be chosen while one
        // is pending.
        if (m_data.LoginStatus != ClientDataManager.LOGIN_STATUS_LOGINED || Check.activeSelf || m_data.GameProgressStatus != GameProgressType.BATTLE)
        {
            SetButtonEnable(Add5, false);
            SetButtonEnable(Add10, false);
            SetButtonEnable(Add20, false);
            SetButtonEnable(Add30, false);
            SetButtonEnable(Add50, false);
            SetButtonEnable(Add100, false);
            StopAnimation();
            middle_messgeLabel.text = string.Empty;
            return;
        }

        if (!m_data.rdata.robotModule.shooterDetect[(int)ShooterDetectEnum.BIG])
        {
            PlayAnimation();
            middle_messgeLabel.text = LanguageManager.GetString("ReloadingPanel_NoConnect42mm");
            AvailableBullets.color = Color.red;
            SetButtonEnable(Add5, false);
            SetButtonEnable(Add10, false);
            SetButtonEnable(Add20, false);
            SetButtonEnable(Add30, false);
            SetButtonEnable(Add50, false);
            SetButtonEnable(Add100, false);
            return;
        }

        // ClientTeamID is treated as 1-based when indexing teamInfos. 75 coins pays for the
        // smallest option of 5 bullets; below that the warning blinks and the count turns red.
        if (m_data.teamInfos[m_data.ClientTeamID - 1].coinNum < 75)
        {
            PlayAnimation();
            middle_messgeLabel.text = LanguageManager.GetString("ReloadingPanel_NoEnoughCoin");
            AvailableBullets.color = Color.red;
            SetButtonEnable(Add5, false);
            SetButtonEnable(Add10, false);
            SetButtonEnable(Add20, false);
            SetButtonEnable(Add30, false);
            SetButtonEnable(Add50, false);
            SetButtonEnable(Add100, false);
            return;
        }

        AvailableBullets.color = Color.white;
        StopAnimation();
        middle_messgeLabel.text = string.Empty;

        // Each threshold is an option times 15, and every option up to the largest affordable one
        // is enabled: 460 coins enables 5, 10, 20 and 30, since 450 ≤ 460 < 750.
        if (m_data.teamInfos[m_data.ClientTeamID - 1].coinNum >= 1500)
        {
            StopAnimation();
            SetButtonEnable(Add5, true);
            SetButtonEnable(Add10, true);
            SetButtonEnable(Add20, true);
            SetButtonEnable(Add30, true);
            SetButtonEnable(Add50, true);
            SetButtonEnable(Add100, true);
        }
        else if (m_data.teamInfos[m_data.ClientTeamID - 1].coinNum >= 750)
        {
            StopAnimation();
            SetButtonEnable(Add5, true);
            SetButtonEnable(Add10, true);
            SetButtonEnable(Add20, true);
            SetButtonEnable(Add30, true);
            SetButtonEnable(Add50, true);
            SetButtonEnable(Add100, false);
        }
        else if (m_data.teamInfos[m_data.ClientTeamID - 1].coinNum >= 450)
        {
            StopAnimation();
            SetButtonEnable(Add5, true);
            SetButtonEnable(Add10, true);
            SetButtonEnable(Add20, true);
            SetButtonEnable(Add30, true);
            SetButtonEnable(Add50, false);
            SetButtonEnable(Add100, false);
        }
        else if (m_data.teamInfos[m_data.ClientTeamID - 1].coinNum >= 300)
        {
            StopAnimation();
            SetButtonEnable(Add5, true);
            SetButtonEnable(Add10, true);
            SetButtonEnable(Add20, true);
            SetButtonEnable(Add30, false);
            SetButtonEnable(Add50, false);
            SetButtonEnable(Add100, false);
        }
        else if (m_data.teamInfos[m_data.ClientTeamID - 1].coinNum >= 150)
        {
            StopAnimation();
            SetButtonEnable(Add5, true);
            SetButtonEnable(Add10, true);
            SetButtonEnable(Add20, false);
            SetButtonEnable(Add30, false);
            SetButtonEnable(Add50, false);
            SetButtonEnable(Add100, false);
        }
        else if (m_data.teamInfos[m_data.ClientTeamID - 1].coinNum >= 75)
        {
            StopAnimation();
            SetButtonEnable(Add5, true);
            SetButtonEnable(Add10, false);
            SetButtonEnable(Add20, false);
            SetButtonEnable(Add30, false);
            SetButtonEnable(Add50, false);
            SetButtonEnable(Add100, false);
        }
    }

    private void SendGMOrder(string order, params object[] args)
    {
        // The text is formatted first, for example "-addbigbullet 3 20" for robot 3 buying 20. It
        // is then stored as UTF-8 bytes with len set to the string's character count cast to byte,
        // serialised by ProtoManager and sent through UINetManager.
        order = string.Format(order, args);

        GameMangerCommand protoData = new GameMangerCommand();
        byte[] byteData;
        protoData.cmd = Encoding.UTF8.GetBytes(order);
        protoData.len = (byte)order.Length;

        byteData = ProtoManager.StructToBytes(protoData);
        UINetManager.Instance.SendProto(ProtoDef.GMCommand, byteData);

    }

    void Update()
    {
        // Refreshes the purchasable count every frame before CheckAvailable, even while no button
        // is enabled.
        AvailableBullets.text = m_data.teamInfos[m_data.ClientTeamID - 1].BigBulletCanBuyNum.ToString();
        CheckAvailable();
    }

    /// <summary>
    /// Blinks the warning border; StopAnimation stops the blink and leaves the border empty.
    /// </summary>
    public void PlayAnimation()
    {
        borderAni.StartByOne();
    }
    public void StopAnimation()
    {
        borderAni.StopAndEmpty();
    }
}
