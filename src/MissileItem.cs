/*
 * Styles a dart-hit banner. A blue teamid selects the red sprite, the red label and the red
 * colour, and any other value selects the blue ones. Only the tip text differs between base and
 * outpost hits.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissileItem : MonoBehaviour {
    public Image bg;
    public Text team;
    public Text tip;
    public Text hitNum;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void SetDartHitBase(int teamid)  {
        if (teamid == TeamIDType.TeamBlue) {
            this.bg.sprite = SpriteManager.Get ( "dart_middle_red");
            this.team.text = "红方";
            // Colour components are written as 0–255 values divided by 255, since Color takes 0–1.
            this.team.color = new Color(218.0f/ 255.0f, 65.0f / 255.0f, 61.0f / 255.0f);
            this.tip.text = "飞镖击中基地";
        } else {
            this.bg.sprite = SpriteManager.Get ( "dart_middle_blue");
            this.team.text = "蓝方";
            this.team.color = new Color(31.0f/ 255.0f, 125.0f / 255.0f, 255.0f / 255.0f);
            this.tip.text = "飞镖击中基地";
        }
    }

    public void SetDartHitOutpost(int teamid)  {
        if (teamid == TeamIDType.TeamBlue) {
            this.bg.sprite = SpriteManager.Get ( "dart_middle_red");
            this.team.text = "红方";
            this.team.color = new Color(218.0f/ 255.0f, 65.0f / 255.0f, 61.0f / 255.0f);
            this.tip.text = "飞镖击中前哨站";
        } else {
            this.bg.sprite = SpriteManager.Get ( "dart_middle_blue");
            this.team.text = "蓝方";
            this.team.color = new Color(31.0f/ 255.0f, 125.0f / 255.0f, 255.0f / 255.0f);
            this.tip.text = "飞镖击中前哨站";
        }
    }
}
