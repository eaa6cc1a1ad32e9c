/*
 * Drives the status panel shown before a match. Each frame DoUpdate reads the shared
 * ClientDataManager status and redraws the sprite, countdown text, messages and colour for the
 * preparation and self-check stages, with a separate look for paused and running. During
 * self-check a blue or yellow ring fills as pauseTiming/15. pauseTiming follows 15 minus the
 * server countdown but advances locally by frame time between server updates, so the ring moves
 * smoothly. Any other progress status leaves the panel as it was.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePrepItem : MonoBehaviour
{
    public Image mask;
    public GameObject blueItem;
    public GameObject yellowItem;
    public Image blueTopItem;
    public Image yellowTopItem;
    public Image background;

    public Text title;
    public Text label;
    public Text tips;


    public Color colorCyan;
    public Color colorYellow;
    public Color colorRed;

    public ClientDataManager data;
    /// <summary>
    /// Elapsed part of the 15-unit self-check window. Start and UpdateSelfCheck resync it to 15 -
    /// PrepareCountDownTime, DoUpdate adds frame time to it, and the preparation stage resets it to
    /// 0.
    /// </summary>
    private float pauseTiming;
    // Use this for initialization
    void Start()
    {
        data = ClientDataManager.Instance;
        if(data.GameProgressStatus == GameProgressType.SELFCHECK)
        {
            // Entering in the middle of self-check picks up the server value: a countdown of 9
            // gives 6, so the ring starts at 6/15 = 0.4.
            pauseTiming = 15 - data.PrepareCountDownTime;
        }
        else
        {
            pauseTiming = 0;
        }
    }

    // Update is called once per frame
    void Update()
    {
        DoUpdate();
    }

    private void DoUpdate()
    {
        if (data.GameProgressStatus == GameProgressType.PREPARE)
        {
            pauseTiming = 0;
            if (data.isPaused == true)
            {
                UpdatePaused();
            }
            else
            {
                UpdatePre();
            }

            mask.gameObject.SetActive(false);
        }
        else if (data.GameProgressStatus == GameProgressType.SELFCHECK)
        {
            mask.gameObject.SetActive(true);
            if (data.isPaused)
            {

                UpdateCheckPaused();
            }
            else
            {
                // Frame time is added before UpdateSelfCheck so the ring advances between server
                // countdown changes instead of jumping in whole steps.
                pauseTiming = pauseTiming + Time.deltaTime;
                UpdateSelfCheck();
            }            
        }
    }

    private void UpdatePaused()
    {
        blueItem.SetActive(false);
        yellowItem.SetActive(false);
        background.sprite = SpriteManager.Get("gamestatus_yellow");
        // Shows minutes and zero-padded seconds: a countdown of 65 reads "1 : 05".
        title.text = string.Format("{0} : {1:D2}",data.PrepareCountDownTime/ 60, data.PrepareCountDownTime % 60);
        label.text = LanguageManager.GetString("Message_TechnicalTimeout");
        tips.text = LanguageManager.GetString("Message_PleasePatient");
        SetColor(colorYellow);
    }

    private void UpdatePre()
    {
        blueItem.SetActive(false);
        yellowItem.SetActive(false);
        // Above 15 the stage is shown in cyan. From 15 down it turns red with the message that the
        // pause window has closed.
        if (data.PrepareCountDownTime > 15)
        {
            background.sprite = SpriteManager.Get("gamestatus_cyan");
            title.text = string.Format("{0} : {1:D2}", data.PrepareCountDownTime / 60, data.PrepareCountDownTime % 60);
            label.text = LanguageManager.GetString("Message_PreparationStage");
            tips.text = LanguageManager.GetString("Message_PerformanceTipInPrepare");

            SetColor(colorCyan);
        }
        else
        {
            background.sprite = SpriteManager.Get("gamestatus_red");
            
            title.text = string.Format("{0} : {1:D2}", data.PrepareCountDownTime / 60 , data.PrepareCountDownTime % 60);
            label.text = LanguageManager.GetString("Message_PreparationStage");
            tips.text = LanguageManager.GetString("Message_PauseWindowClosed");
            SetColor(colorRed);
        }

 
    }

    private void UpdateSelfCheck()
    {
        if (yellowItem.activeSelf)
        {
            yellowItem.SetActive(false);
        }

        // On the first running frame after the blue ring was hidden, pauseTiming snaps to the
        // server value, so no time from a pause or an earlier stage carries over.
        if (blueItem.activeSelf == false)
        {
            Debuger.Log(DebugLogEnum.GAMESERVICE, "进入了自检并且倒计时");
            pauseTiming  = 15 - data.PrepareCountDownTime;
            blueItem.SetActive(true);
        }
        else
        {
            // Local time may run ahead of the server but never lag behind it: with a countdown of
            // 9, a pauseTiming of 5.2 is raised to 6.
            if (pauseTiming < 15 - data.PrepareCountDownTime)
            {
                pauseTiming = 15 - data.PrepareCountDownTime;
            }

            // A countdown above 14 while pauseTiming is already 14 or more means a new countdown
            // has begun, so the ring drops back to the server value instead of staying nearly
            // full.
            if (pauseTiming >= 14 && data.PrepareCountDownTime > 14)
            {
                pauseTiming = 15 - data.PrepareCountDownTime;
            }
        }

        background.sprite = SpriteManager.Get("gamestatus_cyan");
        blueTopItem.fillAmount = pauseTiming / 15;
        title.text = "";
        label.text = LanguageManager.GetString("Message_SelfCheckStage");
        tips.text = LanguageManager.GetString("Message_DontRush");
        SetColor(colorCyan);
    }

    private void UpdateCheckPaused()
    {
        if (blueItem.activeSelf)
        {
            blueItem.SetActive(false);
        }
        if (yellowItem.activeSelf == false)
        {
            Debuger.Log(DebugLogEnum.GAMESERVICE, "进入了自检并且暂停");
            yellowItem.SetActive(true);
        }
        background.sprite = SpriteManager.Get("gamestatus_yellow");
        // While paused the ring is pinned to the server value, so resuming continues from there.
        pauseTiming = 15 - data.PrepareCountDownTime;
        yellowTopItem.fillAmount = pauseTiming/ 15;
        title.text = "";
        label.text = LanguageManager.GetString("Message_SelfCheckStage");
        tips.text = LanguageManager.GetString("Message_PerformanceTipInPrepare");

        SetColor(colorYellow);
    }

    private void SetColor(Color color)
    {
        title.color = color;
        label.color = color;
        tips.color = color;
    }

}
