/*
 * Counts a warning popup down from aliveTime seconds and destroys its own GameObject when the time
 * runs out. Each frame it shows the remaining whole seconds and a localized message with the HP
 * change percent. SetParm, SetParmNotMe or SetTime fill in the values.
 */
using UnityEngine;
using UnityEngine.UI;

public class BothMaskWaring : MonoBehaviour
{
    public Text title;
    public Text messageTime;
    public Text showTime;
    public int aliveTime = 0;
    float timing = 0;
    private bool isme;
    private int robotid;
    private int reduce_hp_percent;

    // Use this for initialization
    void Start()
    {
        // SetParm also sets aliveTime, so a popup set up before Start still starts from its own
        // duration.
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
        // Rounded up, so 2.3 seconds left shows as "3s" and the last fraction of a second still
        // reads "1s".
        showTime.text = Mathf.Ceil(timing) + "s";

        messageTime.text = string.Format(LanguageManager.GetString("Message_YellowWarning_2021_both"), reduce_hp_percent, Mathf.Ceil(timing));
    }
    public void ResetTime()
    {
        timing = aliveTime;
    }
    public void SetTime(float _time)
    {
        timing = _time;
        // Truncated, so after SetTime(2.7) a later ResetTime restarts from 2 seconds.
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
        // Others get maskTimeOthers, while the player's own robot gets maskTimeSelf.
        aliveTime = p.maskTimeOthers;
        timing = aliveTime;
        robotid = p.robotID;
    }
}
