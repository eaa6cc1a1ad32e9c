/*
 * Shows the round counter, both team scores and the battle countdown, refreshed from
 * ClientDataManager every 0.1 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

//[TopRoundItem] 联系人头顶比赛信息
public class TopRoundItem : MonoBehaviour {
    /*
     *  round - 轮次
     *  redscore - 红方积分
     *  bluescore - 蓝方积分
     *  time - 倒计时
    */

    public Text round;
    public Text redscore;
    public Text bluescore;
    public Text time;
    private ClientDataManager data;
    private float updateTimeSpan;

    public Color normalColor;
    public Color redColor;

    void Start()
    {
        data = ClientDataManager.Instance;
    }

    /// <summary>
    /// 每0.1秒更新
    /// </summary>
    void Update()
    {
        updateTimeSpan += Time.deltaTime;
        if (updateTimeSpan >= 0.1f)
        {
            DoUpdate();
        }
    }

    void DoUpdate()
    {
        // Subtracting keeps the leftover (0.13 leaves 0.03), so refreshes average one per 0.1
        // seconds.
        updateTimeSpan -= 0.1f;
        /**
         * 刷新轮次
        */
        UpdateRound();
        
        /**
         * 刷新积分
         */
        UpdateScore();

        /**
         * 刷新时间
         */
        UpdateTime();
    }

    void UpdateRound()
    {
        // A total of zero means there is no round info, shown as "Round -/-".
        if (data.totalRound == 0)
        {
            round.text = string.Format("Round -/-");
            return;
        }
        round.text = string.Format("Round  {0}/{1}", data.currentRound, data.totalRound);
    }
    void UpdateScore()
    {

        // Index 0 is red and index 1 is blue.
        redscore.text = data.teamInfos[0].score + "";
        bluescore.text = data.teamInfos[1].score + "";
    }
    /// <summary>
    /// 更新倒计时
    /// </summary>
    void UpdateTime()
    {
        if (data.GameProgressStatus == GameProgressType.BATTLE)
        {
            int seconds = data.GameCountDownTime;
            // 125 seconds shows as "2:05". At 10 seconds or less the text grows from size 44 to 50
            // and turns redColor.
            time.text = string.Format("{0}:{1:D2}", seconds / 60, seconds % 60);
            if (seconds <= 10)
            {
                time.fontSize = 50;
                time.color = redColor;
            }
            else
            {
                time.fontSize = 44;
                time.color = normalColor;
            }
        }
        else
        {
            // Outside battle the clock reads 0:00 in normalColor, and the font size keeps its last
            // value.
            time.text = "0:00";
            time.color = normalColor;
        }
    }


}
