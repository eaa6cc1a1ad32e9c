/*
 * Drives one robot's icon on the middle map for a player whose own robot is an AIRPLANE.
 * Left-clicking a teammate's icon toggles it in MapMarkData's own-side list. Right-clicking an
 * enemy icon marks it with the current mode, sends a type-2 MapClickInfo to the whole team or to
 * the listed teammates, and raises a RightClieckMapEvent so other instances clear their selection.
 * While the middle map is shown, hotkeys choose the mode. Incoming MapClickInfo messages can show
 * a mark on this icon, and Update clears it after a 10-second countdown.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

public class MouseMove : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    /// <summary>
    /// Cursor hot spot; Start sets it to (24,24), so the click point is 24 pixels in from the
    /// cursor image's top-left corner.
    /// </summary>
    Vector2 hotSpot = Vector2.zero;
    private UnityEngine.CursorMode cursorMode;
    public Image markerItemBG;
    private ClientDataManager data;
    /// <summary>
    /// Robot id this icon represents, assigned through SetRobotId; GetTeamID maps it to a team.
    /// </summary>
    private int m_id;
    /// <summary>
    /// Letter shown for MarkMapMode.Other, taken from ClientDataManager.Alphabet by a key press;
    /// the other modes set it to empty.
    /// </summary>
    private string curText;
    /// <summary>
    /// Mark style used by the next right-click; hotkeys in Update change it, and pointer enter and
    /// exit set it back to Flag.
    /// </summary>
    private MarkMapMode mode;

    private INotifier notifier;

    public Texture2D Cursor_A;
    public Texture2D Cursor_B;
    public Texture2D Cursor_C;
    public Texture2D Cursor_Other;

    public Texture2D cursorTexture;
    public Texture2D cursorEnemyTexture;

    private GUIStyle guiStyleFore = null;
    public UnityEvent rightClick;

    public UnityEvent leftClick;

    public Image mapSecletBG;//机器人被选中时的边框图

    public bool isSelected;//机器人是否被选中

    public Text CustomText;

    public Texture2D[] cursorArray;

    /// <summary>
    /// Seconds left before the shown mark is cleared; it only counts down while showmarker is true.
    /// </summary>
    private float lasttime;
    bool showmarker;

    void Start()
    {        
        data = ClientDataManager.Instance;
        cursorMode = UnityEngine.CursorMode.Auto;
        hotSpot = Vector2.zero;
        this.cursorMode = UnityEngine.CursorMode.Auto;
        hotSpot = new Vector2(24, 24);
        lasttime = 0;
        showmarker = false;
        guiStyleFore = new UnityEngine.GUIStyle();
        guiStyleFore.normal.textColor = Color.green;
        guiStyleFore.alignment = UnityEngine.TextAnchor.UpperCenter;
        guiStyleFore.wordWrap = true; //自动换行
        curText = "";
        this.mode = MarkMapMode.Flag;
        this.rightClick.AddListener(new UnityAction(this.ButtonRightClick));
        this.leftClick.AddListener(new UnityAction(this.ButtonLeftClick));
        this.isSelected = false;

        // Both handlers run through this notifier; OnDestroy removes them with the same event
        // keys.
        this.notifier = new Notifier(ThreadPool.MainLoop);
        notifier.AddEvent(325, new Action<RightClieckMapEvent>(OnRightClieckMap));
        notifier.AddEvent(ProtoDef.MapClickInfo, new Action<RecvProtoEvent>(OnMapClickInfo));
    }

    void OnMapClickInfo(RecvProtoEvent ev)
    {
        MapClickInfoNotify notify = (MapClickInfoNotify)ev.proto;

        // The red and blue airplane icons never show marks that come from the network.
        if (m_id == RobotUserID.ROBOT_REDAIRPLANE || m_id == RobotUserID.ROBOT_BLUEAIRPLANE)
        {
            return;
        }

        // isSendAll 1 reaches every client; otherwise only clients whose robotID is among the
        // nonzero entries of the six-slot robotid array react.
        if (notify.isSendAll == 1)
        {
            //显示对应标记
            SetMarkFromAirplane(notify);

            DisplayTip(notify);
        }
        else
        {
            // Zero entries are empty slots, so a sender that picked two teammates leaves four
            // zeros that are skipped.
            List<int> robotIds = new List<int>();
            for (int i = 0; i < 6; i++)
            {
                if (notify.robotid[i] != 0)
                {
                    robotIds.Add(notify.robotid[i]);
                }
            }
            if (robotIds.Contains(this.data.rdata.robotID))
            {
                SetMarkFromAirplane(notify);
                DisplayTip(notify);
            }
        }
    }

    public void DisplayTip(MapClickInfoNotify info)
    {
    }

    public void SetMarkFromAirplane(MapClickInfoNotify info)
    {
        // The notification's teamid is the sender's team, so an icon on that same team is skipped
        // and only the opposing robot can be marked.
        if (info.teamid == GetTeamID(m_id))
        {
            return;
        }

        if (info.enemy_id != m_id)
        {
            return;
        }

        // Type 2 is a robot mark; MouseMoveMap sends type 1 map points, which this method ignores.
        if (info.type != 2)
        {
            return;
        }

        SetIconFromAirplane((MarkMapMode)info.mode, info.ascii);

        this.mapSecletBG.sprite = SpriteManager.Get("Transparent");

        // Starts the 10-second countdown that Update uses to hide the mark.
        lasttime = 10;
        showmarker = true;
    }


    /// <summary>
    /// Runs for every RightClieckMapEvent; each instance except the one with the sent robotid
    /// clears its selection, text and marker. The robotid 0 sent by MouseMoveMap matches no id in
    /// GetTeamID's ranges.
    /// </summary>
    private void OnRightClieckMap(RightClieckMapEvent ev)
    {
        if (ev.robotid != this.m_id)
        {
            this.isSelected = false;
            this.mapSecletBG.sprite = SpriteManager.Get("Transparent");
            this.curText = "";
            this.CustomText.text = "";
            markerItemBG.sprite = SpriteManager.Get("Transparent");
        }
    }

    /// <summary>
    /// Only acts for an airplane player with the middle map open, and only on icons of the client's
    /// own team.
    /// </summary>
    private void ButtonLeftClick()
    {
        //判断是否 可发送方，是否为选中状态， 判断是否选中颜色与 边框颜色，如果不是选中状态， 将结构加入 标记列表

        if (data.rdata.robotType != RobotType.AIRPLANE) return;

        if (!DataManager.Instance.isMiddleMapShow) return;

        // A teammate icon toggles. The first click adds it to the own-side list with a
        // team-coloured border, and the second click removes it and clears the border.
        if (GetTeamID(m_id) == data.ClientTeamID)
        {
            if (isSelected == false)
            {
                this.isSelected = true;

                if (GetTeamID(m_id) == TeamIDType.TeamRed)
                {
                    this.mapSecletBG.sprite = SpriteManager.Get("RedOwn");
                }
                else
                {
                    this.mapSecletBG.sprite = SpriteManager.Get("BlueOwn");
                }

                MapMarkData.Instance.AddOwnSide(m_id);
            }
            else
            {
                this.isSelected = false;
                this.mapSecletBG.sprite = SpriteManager.Get("Transparent");
                MapMarkData.Instance.RemoveOwnSide(m_id);
            }
        }
    }

    /// <summary>
    /// Marks the enemy robot under the cursor and sends it. The recipients come from the teammates
    /// chosen with left-clicks, or the whole team if none were chosen.
    /// </summary>
    private void ButtonRightClick()
    {
        if (data.rdata.robotType != RobotType.AIRPLANE) return;

        if (!DataManager.Instance.isMiddleMapShow) return;

        // GetTeamID returns 0 for ids outside both ranges, so such an icon also counts as not on
        // the client's team.
        if (GetTeamID(m_id) != data.ClientTeamID)
        {
            SetIcon(mode);

            int group_id = GetTeamID(m_id);
            this.mapSecletBG.sprite = SpriteManager.Get("Transparent");
            //关闭其他同队伍的边框
            RightClieckMapEvent re = new RightClieckMapEvent();
            re.robotid = this.m_id;
            this.notifier.SendEvent(re);


            MapClickInfoNotify notify = new MapClickInfoNotify();

            notify.enemy_id = (byte)m_id;
            // The enemy's opposite team is the sender's own team; SetMarkFromAirplane uses this to
            // skip icons on the sender's side.
            notify.teamid = (group_id == TeamIDType.TeamRed) ? TeamIDType.TeamBlue : TeamIDType.TeamRed;
            // With no teammates chosen, the mark goes to the whole team; otherwise robotid holds
            // up to six chosen ids, with zeros in unused slots.
            if (MapMarkData.Instance.GetOwnSideCount() == 0)
            {
                notify.isSendAll = 1;
            }
            else
            {
                notify.isSendAll = 0;

                notify.robotid = new byte[6];

                for (int i = 0; i < MapMarkData.Instance.GetOwnSideCount(); i++)
                {
                    notify.robotid[i] = (byte)MapMarkData.Instance.GetIndex(i);
                }
            }

            notify.type = 2;
            notify.mode = (byte)mode;

            if (mode == MarkMapMode.Other)
            {
                byte[] bytes = Encoding.ASCII.GetBytes(curText);
                notify.ascii = bytes[0];
            }
            else if (mode == MarkMapMode.A)
            {
                byte[] bytes = Encoding.ASCII.GetBytes("A");
                notify.ascii = bytes[0];
            }
            else if (mode == MarkMapMode.B)
            {
                byte[] bytes = Encoding.ASCII.GetBytes("B");
                notify.ascii = bytes[0];
            }
            else if (mode == MarkMapMode.I)
            {
                byte[] bytes = Encoding.ASCII.GetBytes("I");
                notify.ascii = bytes[0];
            }

            // A robot mark carries no screen or map coordinates.
            notify.screen_x = 0;
            notify.screen_y = 0;
            notify.map_x = 0;
            notify.map_y = 0;

            if (notify.isSendAll == 1)
            {
                //发送全队
                if (this.data.ClientTeamID == TeamIDType.TeamRed)
                {
                    MessageCenter.ShowMiddleRed(String.Format("成功向全队发送机器人标记信息"));
                }
                else
                {
                    MessageCenter.ShowMiddleBlue(String.Format("成功向全队发送机器人标记信息"));
                }

            }
            else
            {
                //发送选择
                if (this.data.ClientTeamID == TeamIDType.TeamRed)
                {
                    // Red ids are shown as is, for example robots 3 and 5 give "R3 R5 ".
                    string disp = "";
                    for (int i = 0; i < MapMarkData.Instance.GetOwnSideCount(); i++)
                    {
                        disp += string.Format("R{0}", MapMarkData.Instance.GetIndex(i));
                        disp += " ";
                    }
                    MessageCenter.ShowMiddleRed(String.Format("成功向{0}发送机器人标记信息", disp));
                }
                else
                {
                    string disp = "";
                    for (int i = 0; i < MapMarkData.Instance.GetOwnSideCount(); i++)
                    {
                        // Blue ids start at 101, so subtracting 100 shows robot 104 as "B4".
                        disp += string.Format("B{0}", MapMarkData.Instance.GetIndex(i) - 100);
                        disp += " ";
                    }
                    MessageCenter.ShowMiddleBlue(String.Format("成功向{0}发送机器人标记信息", disp));
                }
            }

            // The struct is serialized and sent under the same ProtoDef.MapClickInfo id that
            // OnMapClickInfo listens for.
            byte[] buffer = ProtoManager.StructToBytes(notify);
            UINetManager.Instance.SendProto(ProtoDef.MapClickInfo, buffer);

            lasttime = 10;
            showmarker = true;

            // Empties the recipient list after sending, so the next mark goes to the whole team
            // unless teammates are chosen again.
            MapMarkData.Instance.ClearOwnSide();
        }

    }

    /// <summary>
    /// For airplane players with the middle map shown, this sets the cursor by team. Hovering a
    /// teammate shows cursorTexture; hovering an enemy resets the mode to Flag and shows the enemy
    /// cursor and a team-coloured border.
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (data.rdata.robotType != RobotType.AIRPLANE) return;

        if (!DataManager.Instance.isMiddleMapShow) return;

        if (GetTeamID(m_id) == data.ClientTeamID)
        {
            Cursor.SetCursor(cursorTexture, hotSpot, cursorMode);
        }
        else
        {
            mode = MarkMapMode.Flag;

            Cursor.SetCursor(cursorEnemyTexture, hotSpot, cursorMode);
            if (GetTeamID(m_id) == TeamIDType.TeamRed)
            {
                this.mapSecletBG.sprite = SpriteManager.Get("RedEnemy");
            }
            else
            {
                this.mapSecletBG.sprite = SpriteManager.Get("BlueEnemy");
            }
        }
    }

    /// <summary>
    /// A null texture restores the system cursor; enemy borders are cleared, but a teammate's
    /// selection border stays.
    /// </summary>
    public void OnPointerExit(PointerEventData eventData)
    {
        if (!DataManager.Instance.isMiddleMapShow) return;

        if (data.rdata.robotType != RobotType.AIRPLANE) return;
        mode = MarkMapMode.Flag;
        Cursor.SetCursor(null, hotSpot, cursorMode);

        if (GetTeamID(m_id) != data.ClientTeamID)
        {

            this.mapSecletBG.sprite = SpriteManager.Get("Transparent");
        }
    }

    public void SetRobotId(int _id)
    {
        this.m_id = _id;
    }

    /// <summary>
    /// Closing the middle map drops every selection. The hotkeys act on all enemy icons at once,
    /// not only on the hovered one.
    /// </summary>
    void Update()
    {
        if (!DataManager.Instance.isMiddleMapShow)
        {
            this.isSelected = false;
            this.mapSecletBG.sprite = SpriteManager.Get("Transparent");
            if (MapMarkData.Instance.GetOwnSideCount() != 0)
            {
                MapMarkData.Instance.ClearOwnSide();
            }
        }

        if (GetTeamID(m_id) != data.ClientTeamID && DataManager.Instance.isMiddleMapShow)
        {
            if (Input.GetKeyDown(KeyCode.A))
            {
                curText = "";
                mode = MarkMapMode.A;
                Cursor.SetCursor(Cursor_A, hotSpot, cursorMode);
            }
            else if (Input.GetKeyDown(KeyCode.B))
            {
                curText = "";
                mode = MarkMapMode.B;
                Cursor.SetCursor(Cursor_B, hotSpot, cursorMode);
            }
            else if (Input.GetKeyDown(KeyCode.I))
            {
                curText = "";
                mode = MarkMapMode.I;
                Cursor.SetCursor(Cursor_C, hotSpot, cursorMode);
            }
            else if (Input.anyKeyDown)
            {
                foreach (KeyCode key in ClientDataManager.Alphabet.Keys)
                {
                    if (Input.GetKeyDown(key))
                    {
                        // KeyCode letters are consecutive, so key - KeyCode.A indexes cursorArray
                        // (KeyCode.C gives 2). This needs every Alphabet key to be a letter with a
                        // matching cursorArray entry.
                        Cursor.SetCursor(cursorArray[(key - KeyCode.A)], hotSpot, cursorMode);
                        curText = ClientDataManager.Alphabet[key];
                        mode = MarkMapMode.Other;
                    }
                }
            }
        }
        // Counts lasttime down by the frame time; at 60 fps the 10 seconds last about 600 frames,
        // then the text and marker are cleared.
        if (showmarker)
        {
            if (lasttime > 0)
            {
                lasttime -= Time.deltaTime;

                if (lasttime <= 0)
                {
                    showmarker = false;
                    lasttime = 0;

                    this.curText = "";
                    this.CustomText.text = "";
                    this.markerItemBG.sprite = SpriteManager.Get("Transparent");
                }
            }
        }
    }
    /// <summary>
    /// Ids 1–11 are red and 101–111 blue, for example 105 gives TeamBlue; any other id gives 0.
    /// </summary>
    private int GetTeamID(int robotid)
    {
        if (robotid >= 1 && robotid <= 11)
        {
            return TeamIDType.TeamRed;
        }
        else if (robotid >= 101 && robotid <= 111)
        {
            return TeamIDType.TeamBlue;
        }
        return 0;
    }
    /// <summary>
    /// Sends right and left clicks to the UnityEvents that Start wires to ButtonRightClick and
    /// ButtonLeftClick.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Right)
        {
            rightClick.Invoke();
        }
        else if (eventData.button == PointerEventData.InputButton.Left)
        {
            leftClick.Invoke();
        }
    }

    /// <summary>
    /// Picks the marker sprite for the mode; only Other shows text, taken from curText.
    /// </summary>
    public void SetIcon(MarkMapMode mode)
    {
        if (MarkMapMode.Flag == mode)
        {
            this.markerItemBG.sprite = SpriteManager.Get("ic_fpv_select");
            CustomText.text = "";
        }
        else if (MarkMapMode.A == mode)
        {
            this.markerItemBG.sprite = SpriteManager.Get("ic_fpv_signal_attack");
            CustomText.text = "";
        }
        else if (MarkMapMode.B == mode)
        {
            this.markerItemBG.sprite = SpriteManager.Get("ic_fpv_signal_defense");
            CustomText.text = "";
        }
        else if (MarkMapMode.I == mode)
        {
            this.markerItemBG.sprite = SpriteManager.Get("ic_fpv_signal_warning");
            CustomText.text = "";
        }
        else if (MarkMapMode.Other == mode)
        {
            this.markerItemBG.sprite = SpriteManager.Get("ic_fpv_map_cursor_custom");
            CustomText.text = curText;
        }
    }

    /// <summary>
    /// Same sprites as SetIcon, but for Other the one received byte is decoded as ASCII into a
    /// one-character string.
    /// </summary>
    public void SetIconFromAirplane(MarkMapMode mode, byte ascii)
    {
        if (MarkMapMode.Flag == mode)
        {
            this.markerItemBG.sprite = SpriteManager.Get("ic_fpv_select");
            CustomText.text = "";
        }
        else if (MarkMapMode.A == mode)
        {
            this.markerItemBG.sprite = SpriteManager.Get("ic_fpv_signal_attack");
            CustomText.text = "";
        }
        else if (MarkMapMode.B == mode)
        {
            this.markerItemBG.sprite = SpriteManager.Get("ic_fpv_signal_defense");
            CustomText.text = "";
        }
        else if (MarkMapMode.I == mode)
        {
            this.markerItemBG.sprite = SpriteManager.Get("ic_fpv_signal_warning");
            CustomText.text = "";
        }
        else if (MarkMapMode.Other == mode)
        {
            this.markerItemBG.sprite = SpriteManager.Get("ic_fpv_map_cursor_custom");

            byte[] bytes = new byte[1];
            bytes[0] = ascii;
            string dis = Encoding.ASCII.GetString(bytes);
            CustomText.text = dis;
        }
    }

    /// <summary>
    /// Removes both handlers so the notifier stops calling into this destroyed object.
    /// </summary>
    void OnDestroy()
    {
        this.notifier.RemoveEvent(325, new Action<RightClieckMapEvent>(OnRightClieckMap));
        this.notifier.RemoveEvent(ProtoDef.MapClickInfo, new Action<RecvProtoEvent>(OnMapClickInfo));
    }
}
