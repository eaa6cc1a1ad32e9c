/*
 * Drives the settings panel. In Start, SettingPanel wires its three sliders to DataManager and
 * writes the version string once. Every 0.1 s it recolors the serial-port and link indicators and
 * shows speed, frequency and mode from ClientDataManager. DropDownItem sits on a dropdown option
 * and greys out and disables any option whose label matches one of four localized performance
 * strings.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DropDownItem : MonoBehaviour
{
    public Text label;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // The label is checked again every frame, so an option follows changes to its label text.
        if (label.text == LanguageManager.GetString("Message_performance_5") ||
            label.text == LanguageManager.GetString("Message_performance_11") ||
            label.text == LanguageManager.GetString("Message_performance_10") ||
            label.text == LanguageManager.GetString("Message_performance_6"))
        {
            GetComponent<Toggle>().interactable = false;
            label.color = Color.gray;
        }
        else
        {
            GetComponent<Toggle>().interactable = true;
            label.color = Color.white;
        }
    }
}

public class SettingPanel : MonoBehaviour
{
    public Text version;
    public Text sensitiveValue;
    public Text volumeValue;
    public Text BgVolumeValue;
    public Slider sensitiveslider;
    public Slider volumeSlider;
    public Slider bgvolumeSlider;
    RobotInput robotInput;
    public Image serialPort;
    public Image connect;
    public Text speedRate;
    public Text mode;
    public Text aisle;
    public Color green;
    public Color red;
    float updateTimeSpan;
    ClientDataManager data;
    VideoSerialPortManager video;
    /// <summary>
    /// Maps current_country_code to a localized mode name; a code not in the map leaves the
    /// previous mode text in place.
    /// </summary>
    Dictionary<int, string> country_model = new Dictionary<int, string>()
    {
        { 0, LanguageManager.GetString("Message_Race") },
        { 1, LanguageManager.GetString("Message_ModeOne") },
        { 2, LanguageManager.GetString("Message_ModeTwo") },
        { 255, LanguageManager.GetString("Message_Inactivated") },
    };

    // Use this for initialization
    void Start()
    {
        robotInput = RobotInput.Instance;
        data = ClientDataManager.Instance;
        video = VideoSerialPortManager.Instance;
        sensitiveslider.onValueChanged.AddListener(OnChangeSensitive);
        volumeSlider.onValueChanged.AddListener(OnChangeVolume);
        bgvolumeSlider.onValueChanged.AddListener(OnChangeBGVolume);
        string ver = "";
        // Joins the version parts with dots, so parts 1, 2 and 3 give "1.2.3". Version needs at
        // least one element, because the last one is read at index Length - 1.
        for (int i = 0; i < data.Version.Length - 1; i++)
        {
            ver = ver + data.Version[i] + ".";
        }
        ver = ver + data.Version[data.Version.Length - 1];
        version.text = ver;
    }

    // Update is called once per frame
    void Update()
    {
        updateTimeSpan += Time.deltaTime;
        if (updateTimeSpan > 0.1f)
            DoUpdate();
    }

    void DoUpdate()
    {
        updateTimeSpan = 0;
        if (video.IsConnected)
            serialPort.color = green;
        else
            serialPort.color = red;
        speedRate.text = data.current_speed_rate + "";
        aisle.text = data.current_freq + "";
        if (country_model.ContainsKey(data.current_country_code))
        {
            mode.text = country_model[data.current_country_code];
        }
        // A tx_connect of 4 counts as connected. Any other value turns the indicator red and
        // overwrites the speed text set above with "0".
        if (data.tx_connect == 4)
        {
            connect.color = green;
        }
        else
        {
            connect.color = red;
            speedRate.text = "0";
        }
    }

    void OnChangeSensitive(float current)
    {
        // The int cast truncates, so a slider value of 7.9 is stored as 7.
        DataManager.Instance.MouseSensitive = (int)sensitiveslider.value;
        sensitiveValue.text = DataManager.Instance.MouseSensitive + "";
    }

    void OnChangeVolume(float current)
    {
        // The label shows the raw float while the stored volume is truncated, so 42.6 is displayed
        // as 42.6 but stored as 42.
        volumeValue.text = current + "";
        DataManager.Instance.currentVolume = (int)current;
        Debuger.Log(DebugLogEnum.GAMESERVICE, "音量值" + volumeValue.text);
    }

    void OnChangeBGVolume(float current)
    {
        BgVolumeValue.text = current + "";
        DataManager.Instance.currentBGVolume = (int)current;
        Debuger.Log(DebugLogEnum.GAMESERVICE, "背景音量值" + BgVolumeValue.text);
    }
}
