/*
 * Counts down one warning mask, rewrites its message every frame, and destroys its own GameObject
 * when time runs out. That self-destruction is what lets MaskManager's warning fields read null
 * and its queue move on. MaskManager calls SetParm or SetParmNotMe right after creation to choose
 * the own-robot or other-robot message and its duration. ResetTime and SetTime restart or replace
 * the countdown.
 */
using UnityEngine;
using UnityEngine.UI;
using Proto;
public class MaskWaring : MonoBehaviour
{
    public Text title;
    public Text messageTime;
    public Text showTime;

    /// <summary>
    /// Start copies aliveTime into timing, and it runs after the setters MaskManager calls right
    /// after creation. Every setter therefore also writes aliveTime, so Start keeps their duration.
    /// </summary>
    public int aliveTime;
    private float timing;
    
    bool isme;
    int robotid;
    int reduce_hp_percent;
    void Start()
    {
        timing = aliveTime;
    }

    // Update is called once per frame
    void Update()
    {
        timing -= Time.deltaTime;
        if (timing <= 0)
        {
            Destroy(this.gameObject);
            return;
        }
        // Whole seconds rounded up: 2.3 s left shows "3s".
        showTime.text = Mathf.Ceil(timing).ToString()+"s";

        if (isme)
        {
			// Ids below 100 use the red text with the raw id, and the rest use the blue text with
			// 100 subtracted, so 103 shows as 3. When the local robot is ROBOT_REDAIRPLANE or
			// ROBOT_BLUEAIRPLANE respectively, 0 replaces the second format argument.
			if(robotid<100)
			{
				if(ClientDataManager.Instance.rdata.robotID == RobotUserID.ROBOT_REDAIRPLANE)
				{
                    messageTime.text = string.Format(LanguageManager.GetString("Message_YellowWarning_2021_red"), robotid, 0, 2, Mathf.Ceil(timing));
				}else
				{
                    messageTime.text = string.Format(LanguageManager.GetString("Message_YellowWarning_2021_red"), robotid, reduce_hp_percent, 2, Mathf.Ceil(timing));
				}
			}else
			{
				if(ClientDataManager.Instance.rdata.robotID == RobotUserID.ROBOT_BLUEAIRPLANE)
				{
                    messageTime.text = string.Format(LanguageManager.GetString("Message_YellowWarning_2021_blue"), robotid - 100, 0, 2, Mathf.Ceil(timing));
				}else
				{
                    messageTime.text = string.Format(LanguageManager.GetString("Message_YellowWarning_2021_blue"), robotid - 100, reduce_hp_percent, 2, Mathf.Ceil(timing));
				}
			}
            Debuger.Log(DebugLogEnum.GAMESERVICE, messageTime.text);

        }
        else
        {
			if(robotid < 100)
			{
				if(ClientDataManager.Instance.rdata.robotID == RobotUserID.ROBOT_REDAIRPLANE)
				{
                    messageTime.text = string.Format(LanguageManager.GetString("Message_YellowWarning_Notme_2021_red"), robotid, 0, Mathf.Ceil(timing));
                }
				else
				{
                    messageTime.text = string.Format(LanguageManager.GetString("Message_YellowWarning_Notme_2021_red"), robotid, 5, Mathf.Ceil(timing));
				}
			}else
			{
				if(ClientDataManager.Instance.rdata.robotID == RobotUserID.ROBOT_BLUEAIRPLANE)
				{
                    messageTime.text = string.Format(LanguageManager.GetString("Message_YellowWarning_Notme_2021_blue"), robotid-100, 0, Mathf.Ceil(timing));
                }
				else
				{
                    messageTime.text = string.Format(LanguageManager.GetString("Message_YellowWarning_Notme_2021_blue"), robotid-100, 5, Mathf.Ceil(timing));
                }
            }
        }
    }

    public void ResetTime()
    {
        timing = aliveTime;
    }

    /// <summary>
    /// The float is truncated for aliveTime, so SetTime(2.5f) runs 2.5 s now but 2 s after a later
    /// ResetTime.
    /// </summary>
    public void SetTime(float _time)
    {
        timing = _time;
        aliveTime = (int)_time;
    }

    internal void SetParm(WarningNotify p)
    {
        isme = true;

        reduce_hp_percent = p.hpChangePercent;
        aliveTime = p.maskTimeSelf;
        timing = aliveTime;
        robotid = p.robotID;
    }

    internal void SetParmNotMe(WarningNotify p)
    {
        isme = false;

        reduce_hp_percent = p.hpChangePercent;
        aliveTime = p.maskTimeOthers;
        timing = aliveTime;
        robotid = p.robotID;
    }
}
