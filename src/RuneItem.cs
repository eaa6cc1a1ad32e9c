/*
 * Fills in a rune activation notice for a team. SetBigRune and SetSmallRune each set the
 * background sprite, a colored team name and two lines of effect text. Any team id other than
 * TeamRed is shown with the blue name and color.
 */
using UnityEngine;
using UnityEngine.UI;

public class RuneItem : MonoBehaviour
{
    public Image bg;
    public Text team;
    public Text tip1;
    public Text tip2;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetBigRune(int teamid)
    {
        bg.sprite = SpriteManager.Get("rune_big_middle_blue_2");
        if (teamid == TeamIDType.TeamRed)
        {
            team.text = "红方";
            // Each channel is written as a 0–255 value divided by 255, to fit the 0–1 range of
            // Unity colors.
            team.color = new Color(218 / 255.0f, 65 / 255.0f, 61 / 255.0f);
            tip1.text = "激活大能量机关";
            tip2.text = "攻击力 x2 且获得 50% 防御";
        }
        else
        {
            team.text = "蓝方";
            team.color = new Color(31 / 255.0f, 125 / 255.0f, 1);
            tip1.text = "激活大能量机关";
            tip2.text = "攻击力 x2 且获得 50% 防御";
        }
    }

    public void SetSmallRune(int teamid)
    {
        // Both teams get the same background sprite.
        bg.sprite = SpriteManager.Get("rune_small_middle_blue_2");
        if (teamid == TeamIDType.TeamRed)
        {
            team.text = "红方";
            team.color = new Color(218 / 255.0f, 65 / 255.0f, 61 / 255.0f);
            tip1.text = "激活小能量机关";
            tip2.text = "攻击力 x1.5";
        }
        else
        {
            team.text = "蓝方";
            team.color = new Color(31 / 255.0f, 125 / 255.0f, 1);
            tip1.text = "激活小能量机关";
            tip2.text = "攻击力 x1.5";
        }
    }
}
