/*
 * Fills one death-report item for MessageCenter. SetSingle shows the dead robot alone. SetDouble
 * shows the killer on the left and the dead robot on the right, with the background taken from the
 * left robot's team. Sprite names are built from team, robot type and id. Id images, and the
 * avatar in the single case, are hidden when the sprite lookup yields null.
 */
using UnityEngine;
using UnityEngine.UI;

public class MiddleRobotDeathItem : MonoBehaviour {
    public Image background;
    public Text message;
    public Image left_avatar;
    public Image left_id;
    public Image right_avatar;
    public Image right_id;

    ClientDataManager data;

    public void SetSingle(string msg,int id)
    {
        this.message.text = msg;
        // data must be set before GetRobotAvatar, which reads robotsData by id.
        this.data = ClientDataManager.Instance;

        if (TeamIDType.TeamRed == this.GetTeamID(id))
        {
            this.background.sprite = SpriteManager.Get("message_red");
        }
        else
        {
            this.background.sprite = SpriteManager.Get("message_blue");
        }

        // The dead robot's avatar adds a _dead suffix, e.g. red_message_hero_dead.
        this.left_avatar.sprite = SpriteManager.Get(this.GetRobotAvatar(id)+"_dead");
        if (this.left_avatar.sprite == null)
            this.left_avatar.gameObject.SetActive(false);


        this.left_id.sprite = SpriteManager.Get(this.GetRobotID(id));
        if (this.left_id.sprite == null)
            this.left_id.gameObject.SetActive(false);


    }

    public void SetDouble(string msg,int leftId,int rightId)
    {

        this.message.text = msg;
        this.data = ClientDataManager.Instance;

        if (TeamIDType.TeamRed == this.GetTeamID(leftId))
        {
            this.background.sprite = SpriteManager.Get("message_red");
        }
        else
        {
            this.background.sprite = SpriteManager.Get("message_blue");
        }

        this.left_avatar.sprite = SpriteManager.Get(this.GetRobotAvatar(leftId));
        this.right_avatar.sprite = SpriteManager.Get(this.GetRobotAvatar(rightId)+ "_dead");

        this.left_id.sprite = SpriteManager.Get(this.GetRobotID(leftId));
        if (this.left_id.sprite == null)
            this.left_id.gameObject.SetActive(false);
        this.right_id.sprite = SpriteManager.Get(this.GetRobotID(rightId));
        if (this.right_id.sprite == null)
            this.right_id.gameObject.SetActive(false);

    }

    /// <summary>
    /// Same ranges as in MessageCenter: 1–11 red, 101–111 blue, else 0, which GetRobotAvatar and
    /// GetRobotID then treat as red.
    /// </summary>
    int GetTeamID(int robotid)
    {
        if (robotid >= 1 && robotid <= 11)
            return TeamIDType.TeamRed;
        else if (robotid >= 101 && robotid <= 111)
            return TeamIDType.TeamBlue;
        return 0;

    }

    /// <summary>
    /// Any unlisted robot type falls back to infantry; e.g. a blue hero gives blue_message_hero.
    /// </summary>
    string GetRobotAvatar ( int robotid) {
        string team = "red";

        if (this.GetTeamID (robotid) == TeamIDType.TeamBlue) {
            team = "blue";
        }

        string type = "infantry";

        if (this.data.robotsData [robotid].robotType == Class.ROBOT_INFANTRY) { //步兵
            type = "infantry";

        } else if (this.data.robotsData [robotid].robotType == Class.ROBOT_HERO) { //英雄
            type = "hero";
        }  else if (this.data.robotsData [robotid].robotType == Class.ROBOT_GUARD) { //哨兵
            type = "guard";
        }  else if (this.data.robotsData [robotid].robotType == Class.ROBOT_SAPPER) { //工兵
            type = "sapper";
        } else if (this.data.robotsData [robotid].robotType == Class.ROBOT_OUTPOST) { //前哨站
            type = "outpost";
        }

        if (this.data.robotsData [robotid].robotType == Class.ROBOT_PLANE) { //空中机器人
            type = "airplane";
        }

        if (this.data.robotsData [robotid].robotType == Class.ROBOT_LAUNCHER) { //发射架
            type = "launcher";
        }

        return  string.Format("{0}_message_{1}", team, type);

    }

    string GetRobotID ( int robotid) {
        string team = "red";

        if (this.GetTeamID (robotid) == TeamIDType.TeamBlue) {
            team = "blue";
            // Blue ids are renumbered from 1, so 103 gives blue_message_id_3, while red 3 gives
            // red_message_id_3.
            robotid = robotid - 101 + 1;
        }

        return  string.Format("{0}_message_id_{1}", team, robotid);
    }
}
