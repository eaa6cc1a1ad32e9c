/*
 * Shows one buff as an icon with a circular fill and, for some ids, a seconds label and
 * background. Init stores the id, icon and starting time, and ChangeStyle then changes sprites and
 * visibility for the special ids. After that, SetTime is called from the grid on each pass and
 * turns a remaining time into circle.fillAmount or label text. Id 255 is handled apart from the
 * others: it drains its own fill in Update and destroys itself after one second.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class RobotBuffItem : MonoBehaviour
{
    [HideInInspector]
    public int id;
    public Image bg;
    public Image circle;
    public Image icon;
    public Text cooldown;
    /// <summary>
    /// The time given to Init. SetTime uses it as the full-circle reference, and for id 255 Update
    /// counts it down.
    /// </summary>
    float m_time;
    public void Init(int _id,float _time, Sprite sp)
    {
        m_time = _time;
        id = _id;
        icon.sprite = sp;

        ChangeStyle(_id);
    }

    // Update is called once per frame
    void Update()
    {
        if(id == 255)
        {
            m_time -= Time.deltaTime;
            if (m_time < 0f)
                m_time = 0f;
            // Dividing by 1 makes the fill equal the seconds left, so the time of 1 passed at
            // spawn drains from full to empty.
            circle.fillAmount = m_time / 1;
        }
    }

    public void SetTime(float _time)
    {
        // Id 36 only updates its text, rounded up, so 2.1 s shows "3s"; its fill is left as it
        // was.
        if (id == BuffMode.BloodPackUseBeforeBuff)//改变样式
        {
            cooldown.text = Math.Ceiling(_time) + "s";
        }
        else if (id == 8 || id == 9)//小图腾 大图腾
        {
            // Ids 8, 9 and 28 scale against a fixed 45 s, so 22.5 s gives a half circle; an Init
            // time of 0 still forces a full circle.
            circle.fillAmount = m_time == 0 ? 1 : _time / 45f;
        }
        else if (id == 28)//哨兵弹丸防御
        {
            circle.fillAmount = m_time == 0 ? 1 : _time / 45f;
        }
        else
        {
            // Other ids show the fraction of the Init time that is left: started at 30 and now at
            // 15 gives 0.5. An Init time of 0 keeps the circle full instead of dividing by it.
            circle.fillAmount = m_time == 0 ? 1 : _time / m_time;
        }

    }

    void InitSprite()
    {
        switch (id)
        {
            case 1:
                icon.sprite = SpriteManager.Get("buff_2020_addhp_5");
                break;
            case 3:
                icon.sprite = SpriteManager.Get("buff_2020_addhp_10");
                break;
            case 5:
                icon.sprite = SpriteManager.Get("buff_2020_shield_100");
                break;
            case 8:
                icon.sprite = SpriteManager.Get("buff_2020_rune_small");
                break;
            case 9:
                icon.sprite = SpriteManager.Get("buff_2020_rune_big");
                break;
            case 10:
                icon.sprite = SpriteManager.Get("buff_2020_cool_3");
                break;
            case 11:
                icon.sprite = SpriteManager.Get("buff_2020_cool_5");
                break;
            case 13:
                icon.sprite = SpriteManager.Get("buff_2020_shield_100");
                break;
            case 14:
                icon.sprite = SpriteManager.Get("buff_2020_shield_50");
                break;
            case 15:
                icon.sprite = SpriteManager.Get("buff_2020_shield_100");
                break;
            case 23:
                icon.sprite = SpriteManager.Get("buff_2020_cool_3");
                break;
            case 24:
                icon.sprite = SpriteManager.Get("buff_2020_shield_50");
                break;
            case 28:
                icon.sprite = SpriteManager.Get("buff_2020_shield_50");
                break;
            case 29:
                icon.sprite = SpriteManager.Get("buff_2020_fly_cyan");
                break;
            case 32:
                icon.sprite = SpriteManager.Get("buff_2020_42");
                break;
            case 34:
                icon.sprite = SpriteManager.Get("buff_2020_cool_2");
                break;
            default:
                Debuger.LogWarning(DebugLogEnum.GAMESERVICE, "未能找到该buff id：" + id);
                break;
        }
    }

    void ChangeStyle(int id)
    {
        if(id == 255)
        {
            circle.sprite = SpriteManager.Get("buff_2020_cirle_green");
            icon.sprite = SpriteManager.Get("buff_2020_fly_green");
            // The delayed Destroy removes the item one second after Init, with no call needed from
            // the grid.
            Destroy(gameObject, 1);
        }
        else if(id == BuffMode.BloodPackUseBeforeBuff)
        {
            circle.sprite = SpriteManager.Get("buff_2020_cirle_green");
            cooldown.text = Math.Ceiling(m_time) + "s";
            // The seconds label and the background are switched on only for id 36.
            cooldown.gameObject.SetActive(true);
            bg.gameObject.SetActive(true);
        }
        else if (id == BuffMode.BloodPackUseIngBuff)
        {
            circle.sprite = SpriteManager.Get("buff_2020_cirle_green");
        }
    }

    /// <summary>
    /// Named buff ids, also used in the icon switch of RobotBuffGrid.
    /// </summary>
    public class BuffMode
    {
        public const int CenterPointBuff = 35;
        public const int BloodPackUseBeforeBuff = 36;
        public const int BloodPackUseIngBuff = 37;
    }
}
