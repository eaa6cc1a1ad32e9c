/*
 * Moves one robot's minimap icon every frame. The icon's position and arrow rotation come from
 * ClientDataManager, and it is faded when the robot is not alive. Init sets the team, own-robot
 * and number sprites from the robot ID, and MapPanelItem calls it right after creating the icon.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 机器人-图标
/// </summary>
public class MapRobot : MonoBehaviour {
    public Image id;
    public Image arrowIcon;
    public Image background;
    public GameObject arrow;

    int m_id;
    Vector2 groundSize = new Vector2(28, 15);

    ClientDataManager data;

    Color deathColor = new Color(1, 1, 1, 0.3f);

    /// <summary>
    /// Init also sets data, because it runs right after Instantiate, before Start.
    /// </summary>
    void Start () {
        data = ClientDataManager.Instance;
    }
	
	void Update () {
        UpdateRobotPos();
        UpdateRobotState();
    }

    public void Init(int _id)
    {
        this.m_id = _id;
        data = ClientDataManager.Instance;
        // Team colors by ID range: 1 to 11 red, 101 to 111 blue; the own robot's sprites then
        // replace them.
        if (m_id >= 1 && m_id <= 11)
        {
            arrowIcon.sprite = SpriteManager.Get("red_map_arrow");
            background.sprite = SpriteManager.Get("red_map_robot");
        }
        if (m_id >= 101 && m_id <= 111)
        {
            arrowIcon.sprite = SpriteManager.Get("blue_map_arrow");
            background.sprite = SpriteManager.Get("blue_map_robot");
        }

        if (m_id == data.rdata.robotID)
        {
            arrowIcon.sprite = SpriteManager.Get("self_map_arrow");
            background.sprite = SpriteManager.Get("self_map_robot");
        }
        // Number sprites exist only for IDs 1 to 5 and 101 to 105; other IDs keep the prefab's
        // sprite.
        if (m_id == 1 || m_id == 101)
        {
            id.sprite = SpriteManager.Get("map_robot_id_1");
        }
        if (m_id == 2 || m_id == 102)
        {
            id.sprite = SpriteManager.Get("map_robot_id_2");
        }
        if (m_id == 3 || m_id == 103)
        {
            id.sprite = SpriteManager.Get("map_robot_id_3");
        }
        if (m_id == 4 || m_id == 104)
        {
            id.sprite = SpriteManager.Get("map_robot_id_4");
        }
        if (m_id == 5 || m_id == 105)
        {
            id.sprite = SpriteManager.Get("map_robot_id_5");
        }
    }

    private void UpdateRobotState()
    {
        if (data.robotsData[m_id].robotStatus.survivalState)
        {
            id.color = Color.white;
            arrowIcon.color = Color.white;
            background.color = Color.white;
        }
        else
        {
            id.color = deathColor;
            arrowIcon.color = deathColor;
            background.color = deathColor;
        }
    }

    private void UpdateRobotPos()
    {
        Vector4 pos = data.robotsData[m_id].position;
        var size = new Vector2(424, 240);
        Vector2 rpos = new Vector2(pos.x / groundSize.x, pos.y / groundSize.y);
        rpos.x = Mathf.Clamp01(rpos.x);
        rpos.y = Mathf.Clamp01(rpos.y);
        // Rotates the arrow around z by the heading in pos.w plus 180 degrees.
        arrow.transform.eulerAngles = new Vector3(0, 0, pos.w + 180);
        // Maps the 28 by 15 field onto 424 by 240 pixels with the origin shifted by -212 and -120:
        // (14, 7.5) gives (0, 0), and x = 0 gives -212, which LimitPos clamps to -200.
        Vector2 _pos = new Vector2((pos.x / (groundSize.x) * size.x - 212f), (pos.y / (groundSize.y) * size.y) - 120f);
        _pos = LimitPos(_pos);
        this.transform.localPosition = _pos;
    }
    /// <summary>
    /// Clamps to x in -200 to 200 and y in -106 to 107, the same bounds MapPanelItem uses.
    /// </summary>
    private Vector2 LimitPos(Vector2 postion)
    {
        if (postion.x < -200)
            postion.x = -200;
        if (postion.x > 200)
            postion.x = 200;
        if (postion.y < -106)
            postion.y = -106;
        if (postion.y > 107)
            postion.y = 107;
        return postion;
    }
}
