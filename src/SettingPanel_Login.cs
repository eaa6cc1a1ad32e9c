/*
 * Lets the user pick a seat from a dropdown and log in or out. Start restores the last seat from
 * the first byte of ./Login.bin, wires the button, and subscribes to event 503 through a Notifier
 * on the main loop. OnLoginStatus then shows one of three result panels. Update switches the
 * button label between login and logout when LoginStatus changes, and locks the button while a
 * logout is in progress.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System;

public class SettingPanel_Login : MonoBehaviour
{
    public Button login;
    public Dropdown combobox;
    public GameObject loginSuc, loginFailed, loginExist;
    public Text LoginLabel;
    ClientDataManager data;
    /// <summary>
    /// The last LoginStatus seen by Update, so the label and the dropdown are rewritten only on a
    /// change.
    /// </summary>
    int state;
    INotifier notifier;
    // Use this for initialization
    void Start()
    {
        data = ClientDataManager.Instance;
        notifier = new Notifier(ThreadPool.MainLoop);
        if (!File.Exists("./Login.bin"))
        {
            combobox.value = 0;
            combobox.captionText.text = combobox.options[0].text;
        }
        else
        {
            FileStream fs = File.Open("./Login.bin", FileMode.Open);
            int savedSeat = fs.ReadByte();
            fs.Close();
            // Seat bytes 1–6 map to dropdown indices 0–5, and 101–106 map to 6–11; for example,
            // 103 gives 103 - 100 + 5 = 8.
            if (savedSeat >= 101)
            {
                combobox.value = savedSeat - 100 + 5;
            }
            else
            {
                combobox.value = savedSeat - 1;
            }
            combobox.captionText.text = combobox.options[combobox.value].text;
        }
        login.onClick.AddListener(OnBtnClick_Login);
        notifier.AddEvent(503, new Action<UILoginStatusEvent>(OnLoginStatus));
    }

    // Update is called once per frame
    void Update()
    {
        if (data.isLogouting)
        {
            if (login.interactable) login.interactable = false;
            LoginLabel.text = "登出中...";
        }
        else
        {
            if (!login.interactable) login.interactable = true;
            if (state != data.LoginStatus)
            {
                state = data.LoginStatus;
                if (state == ClientDataManager.LOGIN_STATUS_NORMAL)
                {
                    combobox.enabled = true;
                    LoginLabel.text = LanguageManager.GetString("Message_Login");
                }
                else if (state == ClientDataManager.LOGIN_STATUS_LOGINED)
                {
                    combobox.enabled = false;
                    LoginLabel.text = LanguageManager.GetString("Button_Logout");
                }
            }
        }

    }

    void OnLoginStatus(UILoginStatusEvent ev)
    {
        string msg = ev.msg;
        combobox.enabled = true;
        loginSuc.SetActive(false); loginFailed.SetActive(false); loginExist.SetActive(false);
        // Messages are matched as literal text; any other message leaves all three panels hidden
        // and the dropdown enabled.
        switch (msg)
        {
            case "服务器拒绝":
            case "未知错误":
                loginFailed.SetActive(true);
                break;
            case "登录成功":
                combobox.enabled = false;
                loginSuc.SetActive(true);
                break;
            case "登录角色已存在":
                loginExist.SetActive(true);
                break;
            case "TCP连接失败":
                loginFailed.SetActive(true);
                break;
        }
    }

    void OnDestroy()
    {
        // This removes the subscription made in Start; the null check covers the case where Start
        // never ran.
        if (notifier != null)
            notifier.Clear();
    }

    void OnBtnClick_Login()
    {
        if (data.LoginStatus != ClientDataManager.LOGIN_STATUS_LOGINED)
        {
            int sel;
            // The inverse of the mapping in Start: index 8 gives 8 - 5 + 100 = 103 and the name
            // "BLUE3", and index 2 gives seat 3 and "RED3". An index outside 0–11 sends seat 0
            // with an empty name.
            if (combobox.value >= 0 && combobox.value <= 5)
            {
                sel = combobox.value + 1;
            }
            else if (combobox.value >= 6 && combobox.value <= 11)
            {
                sel = combobox.value - 5 + 100;
            }
            else
                sel = 0;
            string name = "";
            if (sel >= 1 && sel <= 6)
            {
                name = "RED" + sel;
            }
            else if (sel >= 101 && sel <= 106)
            {
                name = "BLUE" + (sel - 100);
            }

            UILoginManager.Instance.Login((byte)sel, name);
        }
        else
        {

            // When already logged in, the same button logs out; Manual is set on the manager
            // before Logout runs.
            UILoginManager.Instance.Manual = true;
            UILoginManager.Instance.Logout();
            loginSuc.SetActive(false);
        }


    }
}
