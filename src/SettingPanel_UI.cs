/*
 * Drives a settings panel with two pop-up choosers, one for the crosshair flag and one for the
 * control-type flag on the shared ClientDataManager. It also has buttons that toggle or clear the
 * CustomUICanvas object. Start wires every button to a handler and looks up the canvas once by
 * name. Update then refreshes the summary label, the fixed control label and the serial-port
 * indicator colour about ten times a second. Opening a chooser closes the other and highlights the
 * option that matches the current flag; picking an option writes the flag and closes the chooser,
 * and the next refresh shows the result.
 */
using DG.Tweening;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Messager;

public class SettingPanel_UI : MonoBehaviour
{
    public Text corssLabel;
    public Text controlLabel;

    public Button btn_hid;
    public Button btn_clear;
    public Button btn_transCross;
    public Button btn_transControlType;
    public GameObject transCorssObj;
    public GameObject transControlTypeObj;
    public Button btn_showCorss;
    public Button btn_hideCorss;
    public Button btn_showControl;
    public Button btn_hideControl;

    public Image showChecked;
    public Image ControlPort;
    public Image hideChecked;
    public Image showControlChecked;
    public Image hideControlChecked;
    public Text showText;
    public Text hideText;
    public Text showControlText;
    public Text hideControlText;
    /// <summary>
    /// Looked up once in Start by name; it stays null if no object is called CustomUICanvas, and
    /// then both canvas handlers only log and return.
    /// </summary>
    private GameObject customUIObj;

    /// <summary>
    /// checkedColor highlights the selected option in a chooser; green and red colour ControlPort
    /// for a connected or disconnected serial port.
    /// </summary>
    Color checkedColor;
    Color red;
    Color green;
    ClientDataManager data;
    /// <summary>
    /// Seconds since the last refresh; Update adds the frame time and DoUpdate resets it to zero.
    /// </summary>
    float updateTimeSpan = 0;

    void Start()
    {
        data = ClientDataManager.Instance;
        checkedColor = new Color(0, 0.86f, 1.0f);
        green = new Color(0.54f, 0.9f, 0.615f);
        red = new Color(0.69f, 0.24f, 0.23f);
        btn_hid.onClick.AddListener(OnHideCustomUI);
        btn_clear.onClick.AddListener(OnClearCustomUI);
        btn_transCross.onClick.AddListener(OnShowTransCrossObj);
        btn_transControlType.onClick.AddListener(OnShowTransControlTypeObj);
        btn_showCorss.onClick.AddListener(OnShowCorss);
        btn_hideCorss.onClick.AddListener(OnHideCorss);
        btn_showControl.onClick.AddListener(OnShowControl);
        btn_hideControl.onClick.AddListener(OnHideControl);
        customUIObj = GameObject.Find("CustomUICanvas");
    }

    void Update()
    {
        updateTimeSpan += Time.deltaTime;
        // With this 0.1 s threshold, a 60 fps frame rate refreshes about every seventh frame.
        if (updateTimeSpan > 0.1f)
        {
            DoUpdate();
        }
    }

    void DoUpdate()
    {
        updateTimeSpan = 0;
        if (data.setGunSight)
        {
            // The summary label is read from data.setGunSight on each refresh, so it follows
            // changes made anywhere, not only through this panel.
            corssLabel.text = LanguageManager.GetString("SitePanel_Display");
        }
        else
        {
            corssLabel.text = LanguageManager.GetString("SitePanel_Hide");
        }
        controlLabel.text = LanguageManager.GetString("Noun_RC") + "+" + LanguageManager.GetString("Module_VTM");
        if (SerialPortManager.Instance.IsConnected)
        {
            ControlPort.color = green;
        }
        else
        {
            ControlPort.color = red;
        }
    }

    /// <summary>
    /// Both choosers are closed whenever the panel is disabled, so re-enabling it starts with
    /// neither open.
    /// </summary>
    void OnDisable()
    {
        transCorssObj.SetActive(false);
        transControlTypeObj.SetActive(false);
    }

    void OnHideCustomUI()
    {
        if (customUIObj == null)
        {
            Debuger.Log(DebugLogEnum.GAMESERVICE, "Not Find CustomUI Canvas");
            return;
        }
        // The button text names what the next click will do: after hiding the canvas it shows the
        // display string, and after showing it the hide string.
        if (customUIObj.activeSelf)
        {
            customUIObj.SetActive(false);
            btn_hid.GetComponentInChildren<Text>().text = LanguageManager.GetString("SitePanel_Display");
        }
        else
        {
            customUIObj.SetActive(true);
            btn_hid.GetComponentInChildren<Text>().text = LanguageManager.GetString("SitePanel_Hide");
        }
    }

    void OnClearCustomUI()
    {
        if (customUIObj == null)
        {
            Debuger.Log(DebugLogEnum.GAMESERVICE, "Not Find CustomUI Canvas");
            return;
        }
        // A fresh CustomUIRawData with only operate_type set to 5 is passed to
        // CustomUICtl.DrawCustomUI with a null second argument; the canvas must carry a
        // CustomUICtl component.
        var customData = new CustomUIRawData();
        customData.operate_type = 5;
        customUIObj.GetComponent<CustomUICtl>().DrawCustomUI(customData, null);
    }

    void OnShowCorss()
    {
        data.setGunSight = true;
        transCorssObj.SetActive(false);
    }

    void OnHideCorss()
    {
        data.setGunSight = false;
        transCorssObj.SetActive(false);
    }

    /// <summary>
    /// Opens the crosshair chooser and closes the control-type one. It resets both options to white
    /// and unchecked, then highlights only the one matching setGunSight.
    /// </summary>
    void OnShowTransCrossObj()
    {
        transCorssObj.SetActive(true);
        transControlTypeObj.SetActive(false);

        showText.color = Color.white;
        hideText.color = Color.white;

        showChecked.gameObject.SetActive(false);
        hideChecked.gameObject.SetActive(false);

        if (data.setGunSight)
        {
            showText.color = checkedColor;
            showChecked.gameObject.SetActive(true);
        }
        else
        {
            hideText.color = checkedColor;
            hideChecked.gameObject.SetActive(true);
        }
    }

    void OnShowControl()
    {
        data.setControlType = true;
        transControlTypeObj.SetActive(false);
    }

    void OnHideControl()
    {
        data.setControlType = false;
        transControlTypeObj.SetActive(false);
    }

    /// <summary>
    /// Mirror of OnShowTransCrossObj for the control-type chooser, keyed on data.setControlType.
    /// </summary>
    void OnShowTransControlTypeObj()
    {
        transControlTypeObj.SetActive(true);
        transCorssObj.SetActive(false);

        showControlText.color = Color.white;
        hideControlText.color = Color.white;

        showControlChecked.gameObject.SetActive(false);
        hideControlChecked.gameObject.SetActive(false);

        if (data.setControlType)
        {
            showControlText.color = checkedColor;
            showControlChecked.gameObject.SetActive(true);
        }
        else
        {
            hideControlText.color = checkedColor;
            hideControlChecked.gameObject.SetActive(true);
        }
    }
}
