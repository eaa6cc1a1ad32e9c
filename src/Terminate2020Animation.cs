/*
 * Shows the end-of-match banner. Start reads the winner and the end reason from ClientDataManager
 * and fills two labels with localized text phrased for the client's own team. Update then runs its
 * own timers: it reveals the bang object, pops the text in with a DOTween scale and move sequence,
 * and destroys this object after textDestroy seconds. Destruction creates the next validation
 * widget, with a separate variant for the individual game mode.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class Terminate2020Animation : MonoBehaviour {

    public GameObject bg;
    public GameObject bang;
    public GameObject textObject;
    public Text resultLabel1;
    public Text resultLabel2;
    /// <summary>
    /// Result code set in Start: 1 red won, 2 blue won, 3 draw, 4 tie with GameOverReason 8. It
    /// chooses both the texts and the animation path.
    /// </summary>
    private int winteam; 
    /// <summary>
    /// Seconds before the bang object is activated; -1 means it is never activated.
    /// </summary>
    public float bangDelay;
    public float textDelay;
    /// <summary>
    /// Seconds after the first frame at which this object destroys itself, counted by destroyTimer
    /// independently of the other two delays.
    /// </summary>
    public float textDestroy;

    private float bangDelayTimer;
    /// <summary>
    /// textDelayTimer and destroyTimer are not reset in Start; they begin from the field default of
    /// 0.
    /// </summary>
    private float textDelayTimer;
    private float destroyTimer;
    private bool isBangPlayed;
    private bool isTextPlayed;

    private ClientDataManager m_data;

	// Use this for initialization
	void Start () {
        m_data = ClientDataManager.Instance;
        bangDelayTimer = 0;
        isBangPlayed = false;
        isTextPlayed = false;
        bg.SetActive(true);
        textObject.SetActive(false);
        // A tie counts as referee termination only with reason 8. A tie for any other reason and
        // any unrecognized WinTeamID both fall to the draw code 3.
        if (m_data.WinTeamID == GameWinType.WINNER_RED)
        {
            winteam = 1;
        }
        else if (m_data.WinTeamID == GameWinType.WINNER_BLUE)
        {

            winteam = 2;
        }
        else if (m_data.WinTeamID == GameWinType.Tie && m_data.GameOverReason == 8)
        {

            winteam = 4;
        }
        else
        {
            winteam = 3;
        }

        // For a win or a loss, the top label is phrased from the client's side; any ClientTeamID
        // other than red is treated as blue.
        if (winteam == 1)
        {
            if (ClientDataManager.Instance.ClientTeamID == TeamIDType.TeamRed)
            {
                resultLabel1.text = LanguageManager.GetString("Message_Win");
            }
            else
            {
                resultLabel1.text = LanguageManager.GetString("Message_Failed");
            }
        }
        else if (winteam == 2)
        {
            if (ClientDataManager.Instance.ClientTeamID == TeamIDType.TeamRed)
            {
                resultLabel1.text = LanguageManager.GetString("Message_Failed");
            }
            else
            {
                resultLabel1.text = LanguageManager.GetString("Message_Win");
            }
        }
        else if (winteam == 3)
        {
           
            resultLabel1.text = LanguageManager.GetString("Message_Draw");
            // Draw and termination hide the second label, so the reason text set below is not
            // shown for them.
            resultLabel2.gameObject.SetActive(false);
        }
        else if (winteam == 4)
        {
             resultLabel1.text = LanguageManager.GetString("Message_HeadRefereeTerminatesGame");
             resultLabel2.gameObject.SetActive(false);
        }
        // Fills the second label with the localized end reason. Several reasons share a key, such
        // as 3 and 5, and a reason with no case, including 0, leaves the label's existing text.
        switch (ClientDataManager.Instance.GameOverReason)
        {
                // 0无，1基地被摧毁，2全部人形死亡，3时间截止判定_基地血量，4时间截止判定_存活总血量
                // 5时间截止判定基地血量，6主裁判手动终止判定，7主裁判手动判定，8主裁判手动判定
            case 1:
                {
                    // Phrased from the client's side: the winning team sees the enemy base
                    // destroyed and the other team sees its own base destroyed. Codes 3 and 4 set
                    // nothing here.
                    if (winteam == 1)
                    {
                        if (ClientDataManager.Instance.ClientTeamID == TeamIDType.TeamRed)
                        {
                            resultLabel2.text = LanguageManager.GetString("Message_DestoryEnemyBase");
                        }
                        else
                        {
                            resultLabel2.text = LanguageManager.GetString("Message_OurBaseDestoryed");
                        }
                    }
                    else if (winteam == 2)
                    {
                        if (ClientDataManager.Instance.ClientTeamID == TeamIDType.TeamRed)
                        {
                            resultLabel2.text = LanguageManager.GetString("Message_OurBaseDestoryed");
                        }
                        else
                        {
                            resultLabel2.text = LanguageManager.GetString("Message_DestoryEnemyBase");
                        }
                    }
                    break;
                }
            case 2:
                {
                   resultLabel2.text = LanguageManager.GetString("Message_RobotAllDeath");
                   break; 
                } 
            case 3:
                {
                    resultLabel2.text = LanguageManager.GetString("Message_TimeDeterminationBaseHP");
                    break;
                } 
            case 4:
                {
                    resultLabel2.text = LanguageManager.GetString("Message_TimeDeterminationALLRemainingHP"); 
                    break;
                }
            case 5:
                {
                    resultLabel2.text = LanguageManager.GetString("Message_TimeDeterminationBaseHP");
                    break;
                }
            case 6:
                {
                    resultLabel2.text = LanguageManager.GetString("Message_ManualDetermination");
                    break;   
                }
            case 7:
                {
                    resultLabel2.text = LanguageManager.GetString("Message_ManualDetermination");
                    break;
                }
            case 8:
                {

                    resultLabel2.text = LanguageManager.GetString("Message_ManualDetermination");
                    break;
                }
            case 9:
                {
                    resultLabel2.text = LanguageManager.GetString("Message_TimeDeterminationALLATKHP");
                    break;
                }
            case 10:
                {
                    resultLabel2.text = LanguageManager.GetString("Message_BaseOffineLong");
                    break;
                }
            case 11:
                {
                    resultLabel2.text = LanguageManager.GetString("Message_TimeDeterminationALLRemainingHP");
                    break;
                }
            case 12:
                {
                    resultLabel2.text = LanguageManager.GetString("Message_TimeDeterminationSentryHP");
                    break;
                }
            case 13:
                {
                    resultLabel2.text = LanguageManager.GetString("Message_TimeDeterminationOutpostHP");
                    break;
                }
            case 14:
                {
                    resultLabel2.text = LanguageManager.GetString("Message_TimeDeterminationALLATKHP");
                    break;
                }
            case 15:
                {
                    resultLabel2.text = LanguageManager.GetString("Message_TimeDeterminationALLRemainingHP");
                    break;
                }
            case 16:
                {
                    resultLabel2.text = LanguageManager.GetString("Message_WinReason16");
                    break;
                }
            case 17:
                {
                    resultLabel2.text = LanguageManager.GetString("Message_WinReason17");
                    break;
                }
            case 18:
                {
                    resultLabel2.text = LanguageManager.GetString("Message_WinReason18");
                    break;
                }
            case 19:
                {
                    resultLabel2.text = LanguageManager.GetString("Message_WinReason19");
                    break;
                }
            default:
                {
                    break;
                }
             
        }
	}
	
	// Update is called once per frame
	void Update () {
        // The bang is shown once, on the first frame where the accumulated time exceeds bangDelay.
        // For example, with 0.5 and 0.2-second frames it appears on the third frame, at 0.6.
        if (!isBangPlayed && bangDelay != -1)
        {
            bangDelayTimer += Time.deltaTime;
            if (bangDelayTimer > bangDelay)
            {
                isBangPlayed = true;
                bang.SetActive(true);
            }
        }
       
        textDelayTimer += Time.deltaTime;
        // Runs once. The sequence shrinks the text to 0.9 over 0.6 s and then grows it over 0.5 s,
        // while the vertical move inserted at time 0 runs alongside the first step.
        if (!isTextPlayed && textDelayTimer > textDelay)
        {
            isTextPlayed = true;
            textObject.SetActive(true);

            Sequence s = DOTween.Sequence();
            s.Append(textObject.transform.DOScale(0.9f, 0.6f).SetEase(Ease.InQuad));

            // Termination and draw settle at scale 1, and a win or loss at 1.3. A draw moves to
            // world y 0.3 and the others to 0.7; each path lasts 1.1 seconds in total.
            if (winteam == 4)
            {
                s.Append(textObject.transform.DOScale(1, 0.5f));
                s.Insert(0, textObject.transform.DOMoveY(0.7f, 0.6f).SetEase(Ease.InQuad));
            }
            else if (winteam == 3)
            {
                s.Append(textObject.transform.DOScale(1, 0.5f));
                s.Insert(0, textObject.transform.DOMoveY(0.3f, 0.6f).SetEase(Ease.InQuad));

            }
            else
            {
                s.Append(textObject.transform.DOScale(1.3f, 0.5f));
                s.Insert(0, textObject.transform.DOMoveY(0.7f, 0.6f).SetEase(Ease.InQuad));
            }
        }

        destroyTimer += Time.deltaTime;
        // destroyTimer counts from the first frame regardless of the text delay, so a textDestroy
        // smaller than textDelay removes the object before the text appears.
        if (destroyTimer > textDestroy)
        {
            GameObject.Destroy(this.gameObject);
        }
    }

    void OnDestroy()
    {
        // The widget created next depends on the game mode: Individual_MODE gets the 1V1
        // validation item, and every other mode gets the standard one.
        if (m_data.gamemode != GameModeType.Individual_MODE)
        {
            UIWidgetFactory.Instance.CreateValidateItem();
        }
        else
        {
            UIWidgetFactory.Instance.CreateValidateItem1V1();
        }
    }
}
