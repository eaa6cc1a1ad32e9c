/*
 * Handles right-clicks on the middle map's background by placing one mark item at the cursor and
 * sending it to teammates as a type-1 MapClickInfo with screen and map coordinates. The mark style
 * is chosen by holding a key and goes back to Flag when the key is released. OnGUI shows the
 * cursor's map coordinates and records the screen position that ButtonRightClick sends. The
 * countdown that removes the mark item is kept in ClientDataManager.lasttime. Sending also needs
 * mapclickspan to have reached 5, and resets it to 0.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class MouseMoveMap : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    Vector2 hotSpot = Vector2.zero;
    private UnityEngine.CursorMode cursorMode;
    private GUIStyle guiStyleFore = null;
    public Texture2D Cursor_Clump;
    public Texture2D Cursor_A;
    public Texture2D Cursor_B;
    public Texture2D Cursor_C;
    public Texture2D Cursor_Other;
    public GameObject MapMarkItem;
    public UnityEvent rightClick;
    public GameObject markitem;
    private MarkMapMode mode;
    /// <summary>
    /// True while the pointer is over the map with the middle map shown; it gates the hotkeys,
    /// coordinate display and sending.
    /// </summary>
    private bool isOnMap;
    private string curText;
    /// <summary>
    /// Formatted map coordinates under the cursor, written each OnGUI call and copied onto the
    /// placed item.
    /// </summary>
    private string curPosition;
    /// <summary>
    /// The only mark item this component keeps; a new right-click or the end of the countdown
    /// destroys it.
    /// </summary>
    private GameObject lastClickItem;
    public Texture2D[] cursorArray;
    private INotifier notifier;
    private ClientDataManager m_data;
    /// <summary>
    /// Last GUI mouse position, in pixels from the top-left corner, stored by OnGUI for the
    /// outgoing message.
    /// </summary>
    private int cur_position_x;
    private int cur_position_y;
    bool showmarker;

    void Start()
    {
        isOnMap = false;
        cursorMode = UnityEngine.CursorMode.Auto;
        hotSpot = new Vector2(24, 24);
        m_data = ClientDataManager.Instance;
        this.notifier = new Notifier(ThreadPool.MainLoop);
        guiStyleFore = new UnityEngine.GUIStyle();
        guiStyleFore.normal.textColor = UnityEngine.Color.green;
        guiStyleFore.alignment = UnityEngine.TextAnchor.UpperCenter;
        guiStyleFore.wordWrap = true; //自动换行
        curText = "";
        curPosition = "";
        lastClickItem = null;
        mode = MarkMapMode.Flag;
        cur_position_x = 0;
        cur_position_y = 0;
        // Right-clicks reach ButtonRightClick through this UnityEvent, invoked from
        // OnPointerClick.
        this.rightClick.AddListener(new UnityAction(this.ButtonRightClick));
    }


    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Right)
        {
            rightClick.Invoke();
        }
    }

    private void ButtonRightClick()
    {
        if (!DataManager.Instance.isMiddleMapShow) return;

        // Ignores the click unless the pointer is on the map and mapclickspan is at least 5; it is
        // zeroed below, so further clicks are refused until it reaches 5 again.
        if (isOnMap && m_data.mapclickspan >= 5)
        {
            // Removes the previous mark so only one item is shown at a time.
            if (lastClickItem != null)
            {
                GameObject.Destroy(lastClickItem);
                lastClickItem = null;
            }

            // The world point's depth is set to 0 so the item is created on the z=0 plane,
            // parented under markitem.
            Vector3 origionPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            origionPos.z = 0;
            lastClickItem = GameObject.Instantiate(MapMarkItem, origionPos, Quaternion.identity, markitem.transform);
            lastClickItem.GetComponent<MarkerMapItem>().SetIcon(mode);
            if (MarkMapMode.Other == mode)
            {

                lastClickItem.GetComponent<MarkerMapItem>().SetIconText(curText);
            }
            lastClickItem.GetComponent<MarkerMapItem>().SetPositionText(curPosition);

            // robotid 0 matches no robot icon, so every MouseMove instance that gets it clears its
            // selection and mark.
            RightClieckMapEvent re = new RightClieckMapEvent();
            re.robotid = 0;
            this.notifier.SendEvent(re);


            MapClickInfoNotify notify = new MapClickInfoNotify();

            notify.teamid = m_data.ClientTeamID;

            // Recipient rules match the robot marks: the whole team if no teammates are chosen,
            // otherwise the chosen ids in a six-slot array.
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

            // Type 1 marks a map point; MouseMove's handler ignores this type.
            notify.type = 1;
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

            // Screen position is sent both raw and converted to map units with the same formulas
            // OnGUI uses.
            notify.screen_x = (ushort)cur_position_x;
            notify.screen_y = (ushort)cur_position_y;
            notify.map_x = ChangeXToMap(cur_position_x);
            notify.map_y = ChangeYToMap(cur_position_y);

            if (notify.isSendAll == 1)
            {
                //发送全队
                if (this.m_data.ClientTeamID == TeamIDType.TeamRed)
                {
                    MessageCenter.ShowMiddleRed(String.Format("成功向全队发送地图标记点"));
                }
                else
                {
                    MessageCenter.ShowMiddleBlue(String.Format("成功向全队发送地图标记点"));
                }
                
            }
            else
            {
                //发送选择
                if (this.m_data.ClientTeamID == TeamIDType.TeamRed)
                {
                    string disp = "";
                    for(int i = 0;i< MapMarkData.Instance.GetOwnSideCount();i++)
                    {
                        disp += string.Format("R{0}", MapMarkData.Instance.GetIndex(i));
                        disp += " ";
                    }
                    MessageCenter.ShowMiddleRed(String.Format("成功向{0}发送地图标记点", disp));
                }
                else
                {
                    string disp = "";
                    for (int i = 0; i < MapMarkData.Instance.GetOwnSideCount(); i++)
                    {
                        disp += string.Format("B{0}", MapMarkData.Instance.GetIndex(i)-100);
                        disp += " ";
                    }
                    MessageCenter.ShowMiddleBlue(String.Format("成功向{0}发送地图标记点", disp));
                }
            }

            byte[] buffer = ProtoManager.StructToBytes(notify);
            UINetManager.Instance.SendProto(ProtoDef.MapClickInfo, buffer);

            // Starts the shared 10-second countdown after which Update destroys the placed item.
            m_data.lasttime = 10;
            showmarker = true;

            MapMarkData.Instance.ClearOwnSide();

            // After sending, the mode and cursor go back to Flag, even if a letter key is still
            // held.
            mode = MarkMapMode.Flag;
            Cursor.SetCursor(Cursor_Clump, hotSpot, cursorMode);

            m_data.mapclickspan = 0;
        }
    }

    /// <summary>
    /// Hotkeys only work while the pointer is on the map. Each mode lasts while its key is held,
    /// because releasing the key restores Flag and the default map cursor.
    /// </summary>
    void Update()
    {
        // Closing the middle map clears isOnMap even if no pointer-exit event arrived.
        if (!DataManager.Instance.isMiddleMapShow) isOnMap = false;
        if (isOnMap)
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
                        Cursor.SetCursor(cursorArray[(key - KeyCode.A)], hotSpot, cursorMode);
                        curText = ClientDataManager.Alphabet[key];
                        mode = MarkMapMode.Other;
                    }
                }
            }


            if (Input.GetKeyUp(KeyCode.A))
            {
                curText = "";
                mode = MarkMapMode.Flag;
                Cursor.SetCursor(Cursor_Clump, hotSpot, cursorMode);
            }
            else if (Input.GetKeyUp(KeyCode.B))
            {
                curText = "";
                mode = MarkMapMode.Flag;
                Cursor.SetCursor(Cursor_Clump, hotSpot, cursorMode);
            }
            else if (Input.GetKeyUp(KeyCode.I))
            {
                curText = "";
                mode = MarkMapMode.Flag;
                Cursor.SetCursor(Cursor_Clump, hotSpot, cursorMode);
            }

            // Releasing any Alphabet key also restores Flag; keys outside that table do not.
            foreach (KeyCode key in ClientDataManager.Alphabet.Keys)
            {
                if (Input.GetKeyUp(key))
                {
                    curText = "";
                    mode = MarkMapMode.Flag;
                    Cursor.SetCursor(Cursor_Clump, hotSpot, cursorMode);
                }
            }
        }
        else
        {
            // This runs every frame while off the map, so the cursor stays the system one.
            curText = "";
            mode = MarkMapMode.Flag;
            Cursor.SetCursor(null, hotSpot, cursorMode);
        }

        if (showmarker)
        {
            // ClientDataManager.lasttime is counted down by the frame time; when it reaches 0 the
            // placed item is destroyed.
            if (m_data.lasttime >= 0)
            {
                m_data.lasttime -= Time.deltaTime;

                if (m_data.lasttime <= 0)
                {
                    showmarker = false;
                    m_data.lasttime = 0;

                    if (lastClickItem != null)
                    {
                        GameObject.Destroy(lastClickItem);
                        lastClickItem = null;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Entering the map, while it is shown, turns on hotkeys and sending and sets the map cursor.
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (!DataManager.Instance.isMiddleMapShow) return;

        isOnMap = true;
        Cursor.SetCursor(Cursor_Clump, hotSpot, cursorMode);
    }

    /// <summary>
    /// Leaving clears the stored position, so a later click without a new OnGUI update sends (0,0).
    /// </summary>
    public void OnPointerExit(PointerEventData eventData)
    {
        if (!DataManager.Instance.isMiddleMapShow) return;

        isOnMap = false;
        Cursor.SetCursor(null, hotSpot, cursorMode);
        curPosition = "";
        cur_position_x = 0;
        cur_position_y = 0;
    }


    /// <summary>
    /// GUI mouse coordinates are in pixels from the top-left corner with y downward; the label is
    /// drawn 130 pixels left and 40 below the cursor.
    /// </summary>
    public void OnGUI()
    {
        if (!DataManager.Instance.isMiddleMapShow) return;

        // Rebuilds the green, word-wrapped label style if it is still null.
        if (guiStyleFore == null)
        {
            guiStyleFore = new UnityEngine.GUIStyle();
            guiStyleFore.normal.textColor = UnityEngine.Color.green;
            guiStyleFore.alignment = UnityEngine.TextAnchor.UpperCenter;
            guiStyleFore.wordWrap = true; //自动换行
        }

        float x = Event.current.mousePosition.x;
        float y = Event.current.mousePosition.y;

        if (isOnMap)
        {
            cur_position_x = (int)x;
            cur_position_y = (int)y;
            curPosition = String.Format("({0:F2},{1:F2})", ChangeXToMap(x), ChangeYToMap(y));
            // Example: mouse (1070, 640) shows "(3.50,1.59)", since 2.5 + 110 * 0.0091 = 3.501 and
            // 2.5 - 100 * 0.0091 = 1.59.
            GUI.Label(new Rect(x - 130, y + 40, 300, 60), curPosition, guiStyleFore);
        }
        else
        {
            // After leaving the map, the stored position is cleared once, and the later frames
            // skip this branch.
            if (curPosition != "")
            {
                curPosition = "";
                cur_position_x = 0;
                cur_position_y = 0;
                GUI.Label(new Rect(x - 130, y + 40, 300, 60), curPosition, guiStyleFore);
            }
        }
    }

    /// <summary>
    /// Pixel 540 maps to 2.5, and each pixel lower on screen lowers the value by 0.0091.
    /// </summary>
    private float ChangeYToMap(float y)
    {
        return 2.5f - (y - 540) * 0.0091f;
    }

    /// <summary>
    /// Pixel 960 maps to 2.5, and each pixel to the right raises the value by 0.0091.
    /// </summary>
    private float ChangeXToMap(float x)
    {
        return 2.5f + (x - 960) * 0.0091f;
    }
}
