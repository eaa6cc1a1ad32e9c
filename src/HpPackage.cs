/*
 * Keyboard panel for using one of the team's health packs in battle. Each frame Update shows or
 * hides the panel by game state and clears the Y cooldown after 2.5 s. It then lets CheckTip
 * choose the status message and whether use is allowed, and handles keys. K opens the Check prompt
 * when use is allowed, N closes it, and Y closes it and sends the use command as a GMCommand
 * proto.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;
using GameNetStates;

public class HpPackage : MonoBehaviour
{
    public Sprite able_bg;
    public Sprite unable_bg;
    public Image bg;
    public Text tip;

    public GameObject Check;
    public GameObject Tip;
    private ClientDataManager m_data;
    /// <summary>
    /// Tracks the on-screen position so Hide and Display run only when it changes.
    /// </summary>
    private bool show;

    private bool button_enbale;
    private bool isYPressed;
    private float YPressedCountTimer;
    // Use this for initialization
    void Start()
    {
        m_data = ClientDataManager.Instance;
        button_enbale = false;
        Hide();
    }

    // Update is called once per frame
    void Update()
    {
        CheckGameStatus();
        CheckYPressd();
        // Evaluated before the key checks, so K and Y act on this frame's state.
        CheckButtonY(CheckTip());
        CheckPressK();
        PressYorN();
    }

    private void CheckPressK()
    {
        if (button_enbale)
        {
            // K is ignored for 2.5 s after a Y confirm, so the prompt cannot be reopened straight
            // away.
            if (Input.GetKeyDown(KeyCode.K) && !isYPressed)
            {
                if (!Check.activeSelf)
                {
                    Check.SetActive(true);
                }
                if (Tip.activeSelf)
                {
                    Tip.SetActive(false);
                }
            }

        }
        else
        {
            if (Check.activeSelf)
            {
                Check.SetActive(false);
            }
            if (!Tip.activeSelf)
            {
                Tip.SetActive(true);
            }
        }
    }

    private void PressYorN()
    {
        if (Input.GetKeyDown(KeyCode.N) && Check.activeSelf)
        {
            Check.SetActive(false);
            if (!Tip.activeSelf)
                Tip.SetActive(true);
        }


        if (Input.GetKeyDown(KeyCode.Y) && Check.activeSelf)
        {
            Check.SetActive(false);
            SendGMOrder("-usehppackage {0}", m_data.rdata.robotID);
            Debuger.Log(DebugLogEnum.GAMESERVICE, string.Format("机器人{0}请求使用血包", m_data.rdata.robotID));
            if (!Tip.activeSelf)
                Tip.SetActive(true);
            // Starts the 2.5 s lockout that CheckYPressd counts down.
            isYPressed = true;
            YPressedCountTimer = 0;
        }

    }

    private void CheckButtonY(bool enable)
    {
        if (enable == button_enbale)
        {
            return;
        }

        button_enbale = enable;

        if (enable)
        {
            bg.sprite = able_bg;
        }
        else
        {
            bg.sprite = unable_bg;
        }
    }

    private void CheckYPressd()
    {
        if (isYPressed)
        {
            YPressedCountTimer += Time.deltaTime;
            if (YPressedCountTimer > 2.5f)
            {
                isYPressed = false;
                YPressedCountTimer = 0;
            }
        }
    }

    private bool CheckTip()
    {
        // Reasons are checked in priority order, and only the first match sets the text. Use is
        // allowed only when every blocking check passes and the CAN_USE_BLOOD_PACK_BUFF buff is
        // present.
        if (!m_data.rdata.robotStatus.connState)
        {
            tip.text = LanguageManager.GetString("Message_hpbag_1");
            return false;
        }
        // Zero health with death sub-state 8 gets its own message ahead of the plain zero-health
        // one.
        if (m_data.rdata.curHP == 0 && m_data.rdata.robotStatus.deathSubState == 8)
        {
            tip.text = LanguageManager.GetString("Message_hpbag_2");
            return false;
        }
        if (m_data.rdata.curHP == 0)
        {
            tip.text = LanguageManager.GetString("Message_hpbag_3");
            return false;
        }
        if (Utility.CheckBuffExist(m_data.rdata.robotID, (int)BuffTypeEnum.COMMON_BLOOD_PACK_LIMIT_BUFF))
        {
            tip.text = LanguageManager.GetString("Message_hpbag_4");
            return false;
        }

        // ClientTeamID is treated as 1-based; the team must have at least one pack left.
        if (m_data.teamInfos[m_data.ClientTeamID - 1].bloodPackNum <= 0)
        {
            tip.text = LanguageManager.GetString("Message_hpbag_5");
            return false;
        }
        if (Utility.CheckBuffExist(m_data.rdata.robotID, (int)BuffTypeEnum.CAN_USE_BLOOD_PACK_BUFF))
        {
            tip.text = LanguageManager.GetString("Message_hpbag_6");
            return true;
        }
        else
        {
            tip.text = LanguageManager.GetString("Message_hpbag_7");
            return false;
        }
    }

    public void Hide()
    {
        // The panel is moved off-screen rather than deactivated, so Update keeps running and
        // CheckGameStatus can bring it back.
        GetComponent<RectTransform>().localPosition = new Vector3(10000, 10000, 0);
        show = false;
    }
    public void Display()
    {
        GetComponent<RectTransform>().localPosition = new Vector3(0, -432, 0);
        show = true;
    }

    private void CheckGameStatus()
    {
        if (m_data.GameProgressStatus != GameProgressType.BATTLE || m_data.LoginStatus != ClientDataManager.LOGIN_STATUS_LOGINED)
        {
            if (show)
            {
                Hide();
            }
        }
        else
        {
            if (!show)
            {
                Display();
            }
        }
    }

    private void SendGMOrder(string order, params object[] args)
    {
        order = string.Format(order, args);

        GameMangerCommand protoData = new GameMangerCommand();
        byte[] byteData;
        protoData.cmd = Encoding.UTF8.GetBytes(order);
        // len is the string's character count cast to byte, set alongside the UTF-8 bytes.
        protoData.len = (byte)order.Length;

        byteData = ProtoManager.StructToBytes(protoData);
        UINetManager.Instance.SendProto(ProtoDef.GMCommand, byteData);

    }

}
