/*
 * Writes both teams' coin counts to the red and blue labels every frame, reading teamInfos index 0
 * for red and index 1 for blue.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinItem:MonoBehaviour
{
    public Text RedCoin;
    public Text BlueCoin;
    public Text RedGoldCoin;
    public Text RedSilverCoin;
    public Text BlueGoldCoin;
    public Text BlueSilverCoin;
    private ClientDataManager m_data;
    // Use this for initialization
    void Start ()
    {
        m_data = ClientDataManager.Instance;
    }
	
	// Update is called once per frame
	void Update ()
    {
        RedCoin.text = m_data.teamInfos[0].coinNum.ToString();

        BlueCoin.text = m_data.teamInfos[1].coinNum.ToString();


    }
}
