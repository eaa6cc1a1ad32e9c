/*
 * Shows the finished round and the elapsed match time, and closes itself when validation ends or
 * Escape is pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class ValidatePanel : MonoBehaviour {
    public Text round;
    public Text time;
    ClientDataManager data;
    void Start()
    {
        data = ClientDataManager.Instance;

        if (data.totalRound == 0)
        {
            round.text = string.Format("Round -/-");
        }
        else
        {
            round.text = string.Format("Round {0}/{1}", data.currentRound, data.totalRound);
        }
        
        // The fraction is dropped, so 185.7 seconds shows as "3:05".
        int t = (int)data.GamePassTime;
        time.text = string.Format("{0}:{1:D2}", t / 60, t % 60);
    }

    void Update()
    {
        if (data.GameProgressStatus != GameProgressType.BATTLE_VALIDATE && gameObject!=null)
        {
            Destroy(gameObject);
        }
        if (Input.GetKeyDown(KeyCode.Escape) && gameObject != null)
        {
            Destroy(gameObject);
        }
    }
}
