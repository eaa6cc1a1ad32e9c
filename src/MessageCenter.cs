/*
 * Shows two kinds of on-screen messages through static methods that act on the one live instance
 * stored in self. Short pop texts go straight into a grid. At most five are kept at once, and each
 * is destroyed after four seconds. Middle messages are either plain text or robot-death reports
 * built from RobotDeathNotify events. They are queued as MidMessageInfo, and Update creates them
 * one at a time, only when no middle message is on screen. CreateMsgInfo turns a queued entry into
 * a prefab, picks its outline colour and plays matching sounds; the queue is emptied whenever the
 * game progress status changes.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class MessageCenter : MonoBehaviour {
    /// <summary>
    /// Set in Start; every static Show method returns without effect while it is null, so calls
    /// made before Start runs are dropped.
    /// </summary>
    static MessageCenter self;

    public Color colorYellow;
    public Color colorRed;
    public Color colorGreen;
    public Color colorMid;
    /// <summary>
    /// Prefab for pop texts; ShowPop reads its Text with GetComponent, so the Text must sit on the
    /// root.
    /// </summary>
    public GameObject pop;
    /// <summary>
    /// Prefab for plain middle messages; CreateMsgInfo expects a child Text carrying an Outline and
    /// a child Image.
    /// </summary>
    public GameObject middle;
    /// <summary>
    /// Prefabs for one-robot and two-robot death reports; both need a MiddleRobotDeathItem on their
    /// root.
    /// </summary>
    public GameObject singleRobot;
    public GameObject doubleRobot;

    /// <summary>
    /// Last seen GameProgressStatus; Update compares against it to detect a change of game stage.
    /// </summary>
    int progress;
    Notifier notifier;

    public Transform middlePos;
    public GridLayoutGroup popGrid;
    Queue<GameObject> popQue;
    Queue<MidMessageInfo> middleQue;
    /// <summary>
    /// The middle message now on screen; Unity reports a destroyed object as null, so Update starts
    /// the next queued one once this is gone.
    /// </summary>
    GameObject middleMsgShowing;

    ClientDataManager data;

    void Start()
    {
        self = this;
        this.progress = 0;
        this.data = ClientDataManager.Instance;
        this.popQue = new Queue<GameObject>();
        this.middleQue = new Queue<MidMessageInfo>();

        notifier = new Notifier(ThreadPool.MainLoop);
        notifier.AddEvent(ProtoDef.RobotDeathNotify, OnRobotDeathNotify);
    }

    void Update()
    {
        // At most one middle message is dequeued per frame, and only while none is showing.
        if (middleMsgShowing == null)
        {
            if (this.middleQue.Count > 0)
                CreateMsgInfo ( this.middleQue.Dequeue ());
        }

        // On a change of game progress all waiting messages are discarded so they do not appear in
        // the next stage; the one already showing is left alone.
        if (this.progress != this.data.GameProgressStatus)
        {
            this.progress = this.data.GameProgressStatus;

            this.middleQue.Clear ();
        }
    }

    public static void Show(string message)
    {
        if (self == null)
            return;
        self.ShowPop(message, self.colorMid);
    }

    /// <summary>
    /// string.Format throws FormatException when the placeholders do not match para, e.g. "{1}"
    /// with a single argument.
    /// </summary>
    public static void Show(string message, params object[] para)
    {
        Show(string.Format(message, para));
    }

    public static void ShowRedPop(string message)
    {
        if (self == null)
            return;
        self.ShowPop(message, self.colorRed);
    }

    public static void ShowRedPop ( string message, params object[] para)
    {
        ShowRedPop (string.Format(message,para));
    }

    public static void ShowYellowPop(string message)
    {
        if (self == null)
            return;
        self.ShowPop(message, self.colorYellow);
    }

    public static void ShowYellowPop(string message, params object[] para)
    {
        ShowYellowPop(string.Format(message, para));
    }
    public static void ShowGreenPop(string message)
    {
        if (self == null)
            return;
        self.ShowPop(message, self.colorGreen);
    }

    public static void ShowGreenPop(string message, params object[] para)
    {
        ShowGreenPop(string.Format(message, para));
    }
    /// <summary>
    /// Keeps at most five tracked pops: once five are queued, the oldest is destroyed before the
    /// new one is added, so a sixth call removes the first. The new item is moved to the first
    /// sibling so the grid lists the newest on top.
    /// </summary>
    void ShowPop(string message, Color color)
    {
        if(this.popQue.Count>=5)
        {
            Destroy (popQue.Dequeue());
        }
        var item = Instantiate(pop, popGrid.transform,false);
        item.transform.SetAsFirstSibling();

        var label = item.GetComponent<Text>();
        label.text = message;
        label.color = color;

        popQue.Enqueue(item);
        Destroy(item, 4f);
    }

    /// <summary>
    /// Plain messages use the middle prefab. Robot reports pick a branch in this order: server kill
    /// of a launcher, any other server kill, a death with killer id 0, and a death with a killer,
    /// which uses the two-robot prefab.
    /// </summary>
    void CreateMsgInfo ( MidMessageInfo info)
    {
        // The wiped-out message is recognised by comparing its text with the same localized string
        // IsAce enqueues.
        if (info.message == LanguageManager.GetString("Message_WipedOut")) {
            AudioManager.GetInstance ().PlayByName ( "ace", false);
        }

        if (info.isRobotMessage == false) {
            this.middleMsgShowing = Instantiate (this.middle, this.middlePos, false);
            this.middleMsgShowing.GetComponentInChildren<Text> ().text = info.message;
            this.middleMsgShowing.GetComponentInChildren<Image> ().sprite = info.background;
            // Outline codes 1, 2 and 3 match ShowMiddleRed, ShowMiddleBlue and ShowMiddleGreen;
            // any other value keeps the prefab's outline colour.
            if (info.outlineColor == 1) {
                this.middleMsgShowing.GetComponentInChildren<Text> ().GetComponent<Outline> ().effectColor = new Color (0.38039216f, 0.019607844f, 0.18039216f, 0.78431374f);
            }else if (info.outlineColor == 2) {
                this.middleMsgShowing.GetComponentInChildren<Text> ().GetComponent<Outline> ().effectColor = new Color (0.03529412f, 0.27058825f, 0.4627451f, 0.78431374f);
            }else if (info.outlineColor == 3) {
                this.middleMsgShowing.GetComponentInChildren<Text> ().GetComponent<Outline> ().effectColor = new Color (0f, 0.44705883f, 0.4392157f, 0.78431374f);
            }
        } else {
            // A launcher removed by a server kill builds no prefab here. A red or blue plain
            // message is enqueued behind any others instead, and middleMsgShowing stays null so
            // Update moves on next frame.
            if (info.deathReason == DeathType.SERVER_KILL && (info.robotid_death == RobotUserID.ROBOT_REDLAUNCH || info.robotid_death == RobotUserID.ROBOT_BLUELAUNCH)) {
                if (info.robotid_death == RobotUserID.ROBOT_REDLAUNCH) {
                    ShowMiddleRed ("红方飞镖系统违规罚下");
                } else {
                    ShowMiddleBlue ("蓝方飞镖系统违规罚下");
                }
            } else if (info.deathReason == DeathType.SERVER_KILL) { // 受裁判系统惩罚 

                this.middleMsgShowing = Instantiate (this.singleRobot, this.middlePos, false);
                var comboSingle = this.middleMsgShowing.GetComponent<MiddleRobotDeathItem> ();

                if (info.outlineColor == 1) {
                    comboSingle.GetComponentInChildren<Text> ().GetComponent<Outline> ().effectColor = new Color (0.38039216f, 0.019607844f, 0.18039216f, 0.78431374f);
                } else if (info.outlineColor == 2) {
                    comboSingle.GetComponentInChildren<Text> ().GetComponent<Outline> ().effectColor = new Color (0.03529412f, 0.27058825f, 0.4627451f, 0.78431374f);
                } else if (info.outlineColor == 3) {
                    comboSingle.GetComponentInChildren<Text> ().GetComponent<Outline> ().effectColor = new Color (0f, 0.44705883f, 0.4392157f, 0.78431374f);
                }

                comboSingle.SetSingle ( LanguageManager.GetString("Message_SentOff"), info.robotid_death);

                AudioManager.GetInstance().PlayByName ( "4-机器人死亡", false);

                // The personal sound is checked in order: the client's own robot, then its team,
                // then the rest. GetTeamID returns 0 outside both id ranges, so two such ids count
                // as one team.
                if (info.robotid_death == this.data.rdata.robotID) {
                    AudioManager.GetInstance ().PlayByName ("bekilled", false);
                }else if (this.GetTeamID(info.robotid_death) == this.GetTeamID(this.data.rdata.robotID)) {
                    AudioManager.GetInstance ().PlayByName ("allybykilled", false);
                } else if (this.GetTeamID (info.robotid_death) != this.GetTeamID (this.data.rdata.robotID)) {
                    AudioManager.GetInstance ().PlayByName ("enemybykilled", false);
                }
            } else if (info.robotid_killer == 0) {
                // Show Single Message
                this.middleMsgShowing = Instantiate (this.singleRobot, this.middlePos, false);
                var comboSingle = this.middleMsgShowing.GetComponent<MiddleRobotDeathItem> ();

                if (info.outlineColor == 1) {
                    comboSingle.GetComponentInChildren<Text> ().GetComponent<Outline> ().effectColor = new Color (0.38039216f, 0.019607844f, 0.18039216f, 0.78431374f);
                } else if (info.outlineColor == 2) {
                    comboSingle.GetComponentInChildren<Text> ().GetComponent<Outline> ().effectColor = new Color (0.03529412f, 0.27058825f, 0.4627451f, 0.78431374f);
                } else if (info.outlineColor == 3) {
                    comboSingle.GetComponentInChildren<Text> ().GetComponent<Outline> ().effectColor = new Color (0f, 0.44705883f, 0.4392157f, 0.78431374f);
                }

                if (info.isFirstboold) {
                    if (this.data.gamemode != GameModeType.Individual_MODE) {
                        comboSingle.SetSingle ( LanguageManager.GetString("Death_FirstBlood"), info.robotid_death);
                        AudioManager.GetInstance ().PlayByName ("firstblood", false);
                    }


                    AudioManager.GetInstance().PlayByName ( "4-机器人死亡", false);
                } else {
                    // Each listed DeathType has its own localized key; any other reason falls back
                    // to Message_KilledInAction.
                    if (info.deathReason == DeathType.MODULE_OFFLINE) {
                        comboSingle.SetSingle ( LanguageManager.GetString("Death_MODULE_OFFLINE"), info.robotid_death);
                    } else if (info.deathReason == DeathType.HIT_CRASH) {
                        comboSingle.SetSingle (LanguageManager.GetString ("Death_HIT_CRASH"), info.robotid_death);
                    } else if (info.deathReason == DeathType.WIFI_OFFLINE) {
                        comboSingle.SetSingle ( LanguageManager.GetString("Death_WIFI_OFFLINE"), info.robotid_death);
                    } else if (info.deathReason == DeathType.OVER_POWER) {
                        comboSingle.SetSingle ( LanguageManager.GetString("Death_OVER_POWER"), info.robotid_death);
                    } else if (info.deathReason == DeathType.OVER_SPEED) {
                        comboSingle.SetSingle ( LanguageManager.GetString("Death_OVER_SPEED"), info.robotid_death);
                    } else if (info.deathReason == DeathType.OVER_HEAT) {
                        comboSingle.SetSingle ( LanguageManager.GetString("Death_OVER_HEAT"), info.robotid_death);
                    } else {
                        comboSingle.SetSingle ( LanguageManager.GetString("Message_KilledInAction"), info.robotid_death);
                    }
                     

                    AudioManager.GetInstance().PlayByName ( "4-机器人死亡", false);

                    if (info.robotid_death == this.data.rdata.robotID) {
                        AudioManager.GetInstance ().PlayByName ("bekilled", false);
                    }else if (this.GetTeamID(info.robotid_death) == this.GetTeamID(this.data.rdata.robotID)) {
                        AudioManager.GetInstance ().PlayByName ("allybykilled", false);
                    } else if (this.GetTeamID (info.robotid_death) != this.GetTeamID (this.data.rdata.robotID)) {
                        AudioManager.GetInstance ().PlayByName ("enemybykilled", false);
                    }
                }
            } else { // 普通击杀
                // Show Double Combo Message
                this.middleMsgShowing = Instantiate (this.doubleRobot, this.middlePos, false);
                var combo = this.middleMsgShowing.GetComponent<MiddleRobotDeathItem> ();

                if (info.outlineColor == 1) {
                    combo.GetComponentInChildren<Text> ().GetComponent<Outline> ().effectColor = new Color (0.38039216f, 0.019607844f, 0.18039216f, 0.78431374f);
                } else if (info.outlineColor == 2) {
                    combo.GetComponentInChildren<Text> ().GetComponent<Outline> ().effectColor = new Color (0.03529412f, 0.27058825f, 0.4627451f, 0.78431374f);
                } else if (info.outlineColor == 3) {
                    combo.GetComponentInChildren<Text> ().GetComponent<Outline> ().effectColor = new Color (0f, 0.44705883f, 0.4392157f, 0.78431374f);
                }

                // First blood is checked before kill counts. The streak cases play only their
                // streak sound. Only the fallback, e.g. kill_count 1 or 6, plays the death sound
                // and the personal sound.
                if (info.isFirstboold) {
                    combo.SetDouble ( LanguageManager.GetString("Message_FirstBlood"), info.robotid_killer, info.robotid_death);

                    AudioManager.GetInstance ().PlayByName ( "4-机器人死亡", false);

                    AudioManager.GetInstance ().PlayByName ("firstblood", false);
                } else if (info.kill_count == 3) {
                    AudioManager.GetInstance ().PlayByName ("triplekill", false);
                    combo.SetDouble ( LanguageManager.GetString("Message_TripleKill"), info.robotid_killer, info.robotid_death);
                } else if (info.kill_count == 2) {
                    AudioManager.GetInstance ().PlayByName ("doublekill", false);
                    combo.SetDouble ( LanguageManager.GetString("Message_DoubleKill"), info.robotid_killer, info.robotid_death);
                } else if (info.kill_count == 4) {
                    AudioManager.GetInstance ().PlayByName ("quandrakill", false);
                    combo.SetDouble ( LanguageManager.GetString("Message_QuadraKill"), info.robotid_killer, info.robotid_death);
                } else if (info.kill_count == 5) {
                    AudioManager.GetInstance ().PlayByName ("pentakill", false);
                    combo.SetDouble ( LanguageManager.GetString("Message_PentaKill"), info.robotid_killer, info.robotid_death);
                } else {
                    combo.SetDouble ( LanguageManager.GetString("Message_Destroy"), info.robotid_killer, info.robotid_death);
                    AudioManager.GetInstance ().PlayByName ( "4-机器人死亡", false);
                    if (info.robotid_death == this.data.rdata.robotID) {
                        AudioManager.GetInstance ().PlayByName ("bekilled", false);
                    } else if (this.GetTeamID(info.robotid_death) == this.GetTeamID(this.data.rdata.robotID)) {
                        AudioManager.GetInstance ().PlayByName ("allybykilled", false);
                    } else if (this.GetTeamID (info.robotid_death) != this.GetTeamID (this.data.rdata.robotID)) {
                        AudioManager.GetInstance ().PlayByName ("enemybykilled", false);
                    }
                }
            }

        }

        
    }

    /// <summary>
    /// Ids 1–11 give red and 101–111 give blue, otherwise 0; e.g. 105 gives TeamBlue and 50 gives
    /// 0.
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
    /// Same outcome as ShowMiddleBlue.
    /// </summary>
    public static void ShowMiddle(string msg)
    {
        if (self == null)
            return;
        self.ShowMiddle(msg, SpriteManager.Get("message_blue"),2);
    }

    public static void ShowMiddleBlue(string msg)
    {
        if (self == null)
            return;
        self.ShowMiddle(msg, SpriteManager.Get("message_blue"),2);
    }

    public static void ShowMiddleRed(string msg)
    {
        if (self == null)
            return;
        self.ShowMiddle(msg, SpriteManager.Get("message_red"),1);
    }

    public static void ShowMiddleGreen(string msg)
    {
        if (self == null)
            return;
        self.ShowMiddle(msg, SpriteManager.Get("message_green"),3);
    }

    /// <summary>
    /// Only enqueues; the message appears when Update finds no middle message showing.
    /// </summary>
    void ShowMiddle(string msg, Sprite bg,int outlineCollorTemp)
    {
        MidMessageInfo info = new MidMessageInfo ();
        info.isRobotMessage = false;
        info.message = msg;
        info.background = bg;
        info.outlineColor = outlineCollorTemp;
        this.middleQue.Enqueue ( info);
    }

    void OnRobotDeathNotify(RecvProtoEvent ev)
    {
        // No death is reported in Individual mode, so no wipe-out check runs there either.
        if (this.data.gamemode == GameModeType.Individual_MODE) { //无战斗模式
            return;
        }
        RobotDeathNotify dn = (RobotDeathNotify)ev.proto;

        // Base deaths produce neither a report nor a wipe-out check.
        if (dn.robotid_death == RobotUserID.ROBOT_REDBASE || dn.robotid_death == RobotUserID.ROBOT_BLUEBASE)
            return;

        MidMessageInfo info = new MidMessageInfo ();
        info.isRobotMessage = true;
        info.robotid_death = dn.robotid_death;
        info.robotid_killer = dn.robotid_killer;
        info.isFirstboold = dn.bFirstBlood;
        info.deathReason = dn.deathReason;
        info.kill_count = dn.kill_count;

        // Outline 1 marks a dead robot on the client's own team and 3 any other; code 2 is never
        // set here.
        if (Utility.GetTeamByRobotId(dn.robotid_death) == this.data.ClientTeamID) {
            info.outlineColor = 1;
        } else {
            info.outlineColor = 3;
        }

        // Enqueued before IsAce runs, so a wipe-out message lands behind the death report that
        // caused it.
        this.middleQue.Enqueue ( info);

        IsAce (dn.robotid_death);
    }

    /// <summary>
    /// Sums the current HP of connected robots on the dead robot's team, ids 1–7 for red or 101–107
    /// for blue, skipping the dead robot and the team's airplane id. A sum of 0, including when no
    /// other robot is connected, queues the green wiped-out message. Example: red robot 3 dies
    /// while robots 1 and 2 are connected with 0 HP and the rest are disconnected; hp stays 0 and
    /// the message is queued.
    /// </summary>
    bool IsAce(int deadRobotId)
    {
        int hp = 0;
        bool ace = false;

        if (Utility.GetTeamByRobotId(deadRobotId) == TeamIDType.TeamRed) {

            // robotsData is indexed directly by robot id, so entries for ids 1–7 and 101–107 have
            // to exist.
            for (int i = 1; i <= 7; i++) {
                if (i != deadRobotId && i!=RobotUserID.ROBOT_REDAIRPLANE) {
                    if (this.data.robotsData [i].robotStatus.connState) {
                        hp += this.data.robotsData [i].curHP;
                    }
                }
            }
        }

        if (Utility.GetTeamByRobotId (deadRobotId) == TeamIDType.TeamBlue) {

            for (int i = 101; i <= 107; i++) {
                if (i != deadRobotId && i!=RobotUserID.ROBOT_BLUEAIRPLANE) {
                    if (this.data.robotsData [i].robotStatus.connState) {
                        hp += this.data.robotsData [i].curHP;
                    }
                }
            }

        }

        if (hp == 0) {
            ShowMiddleGreen(LanguageManager.GetString("Message_WipedOut"));
            ace = true;
        }

        return ace;
    }
}

/// <summary>
/// Queue entry for one middle message: message, background and outlineColor describe a plain
/// message, while the robot fields carry a death report; isRobotMessage decides which set
/// CreateMsgInfo reads.
/// </summary>
public class MidMessageInfo
{
    public string message;
    public Sprite background;

    public bool isRobotMessage;
    public byte robotid_death;
    public byte robotid_killer;
    public bool isServerKill;
    public bool isFirstboold;
    public int kill_count;
    public int outlineColor;

    public int deathReason;
};
