/*
 * Holds the states of the dart gate panel. SiloItem.SetStatus builds each one with the panel as
 * parent and drives it every frame through DoUpdate. Freeze and Running only set the panel layout
 * and title. Close also reads the F, N and Y keys to expand the panel, shrink it, or request that
 * the gate open.
 */
using UnityEngine;

public class SiloStatus
{
    protected SiloItem parent;
    public SiloSatusType status;
    protected ClientDataManager data;
    public SiloStatus(SiloItem _parent)
    {
        parent = _parent;
        data = ClientDataManager.Instance;
    }

    public virtual void DoUpdate() { }
}

public class SiloStatus_Close : SiloStatus
{

    /// <summary>
    /// Seconds since Y was accepted; after more than 5 s the key lock clears.
    /// </summary>
    public float timecount = 0;
    public bool isYPressed = false;
    /// <summary>
    /// Once set, the limit message stays and the normal title is no longer written for the life of
    /// this state object.
    /// </summary>
    public bool isOverLimit = false;
    public SiloStatus_Close(SiloItem _parent) : base(_parent)
    {
        status = SiloSatusType.Close;
    }
    public override void DoUpdate()
    {
        parent.key.SetActive(true);
        parent.keyLable.text = "F";
        parent.info.SetActive(false);
        parent.loading.SetActive(false);
        if(!isOverLimit)
        {
            parent.title.text = LanguageManager.GetString("DartsPanel_OpenDartGate");
        }

        // After a gate request all keys are ignored for 5 s, so no second request is sent while
        // the door state has not yet changed.
        if (isYPressed)
        {
            timecount += Time.deltaTime;
            if (timecount > 5)
            {
                timecount = 0f;
                isYPressed = false;
            }
            return;
        }
        else if (!isYPressed)
        {
            // F expands the panel only if the team launcher's deathSubState is not 8 and the gate
            // has been opened fewer than 2 times; at 2 or more the title shows a red rich-text
            // limit notice instead.
            if (Input.GetKeyDown(KeyCode.F) && parent.siloAnimation == SiloAnimation.None && DataManager.Instance.isMiddleMapShow == false)
            {
                if (parent.data.ClientTeamID == TeamIDType.TeamRed)
                {
                    if (data.robotsData[RobotUserID.ROBOT_REDLAUNCH].robotStatus.deathSubState != 8)
                    {
                        if (parent.silo.opened_time_count >= 2)
                        {
                            parent.title.text = "<color=#ff0000>发射次数超限</color>";
                            isOverLimit = true;
                        }
                        else
                        {
                            parent.siloAnimation = SiloAnimation.Spread;
                        }
                    }
                }
                if (parent.data.ClientTeamID == TeamIDType.TeamBlue)
                {
                    if (data.robotsData[RobotUserID.ROBOT_BLUELAUNCH].robotStatus.deathSubState != 8)
                    {
                        if (parent.silo.opened_time_count >= 2)
                        {
                            parent.title.text = "<color=#ff0000>发射次数超限</color>";
                            isOverLimit = true;
                        }
                        else
                        {
                            parent.siloAnimation = SiloAnimation.Spread;
                        }
                    }
                }
            }
            // N hides the yes/no buttons at once and then starts the shrink animation.
            if (Input.GetKeyDown(KeyCode.N) && parent.siloAnimation == SiloAnimation.None && DataManager.Instance.isMiddleMapShow == false)
            {
                parent.SetYesAndNoEnable(false);
                parent.siloAnimation = SiloAnimation.Shrink;
            }
            if (Input.GetKeyDown(KeyCode.Y) && parent.siloAnimation == SiloAnimation.None && DataManager.Instance.isMiddleMapShow == false)
            {
                // Y is accepted only on an expanded panel; since the animation must also be None,
                // a height above 300 means the spread has reached its full 310.
                if (parent.background.rectTransform.sizeDelta.y > 300)
                {
                    if (data.ClientTeamID == TeamIDType.TeamRed)
                    {
                        if (data.robotsData[RobotUserID.ROBOT_REDLAUNCH].robotStatus.deathSubState != 8)
                        {
                            // Sends ControlGate(0) through the same -silo command path used by
                            // SiloItem, then starts the 5 s lock.
                            parent.ControlGate(0);
                            isYPressed = true;
                        }
                    }
                    else
                    {
                        if (data.robotsData[RobotUserID.ROBOT_BLUELAUNCH].robotStatus.deathSubState != 8)
                        {
                            parent.ControlGate(0);
                            isYPressed = true;
                        }
                    }
                }
            }
        }
    }

}

public class SiloStatus_Freeze : SiloStatus
{
    public SiloStatus_Freeze(SiloItem _parent) : base(_parent)
    {
        status = SiloSatusType.Freeze;
    }
    
    public override void DoUpdate()
    {
        // Forces the small layout every frame and shows the cooldown truncated to whole seconds;
        // for example, 12.7 shows as 12s.
        parent.SetPanelSmall();
        parent.key.SetActive(false);
        parent.info.SetActive(false);
        parent.loading.SetActive(false);
        parent.SetYesAndNoEnable(false);

        parent.title.text = string.Format("<size=60>{0}s</size>  " + LanguageManager.GetString("DartPanel_DartStationCooling"), (int)data.siloData.silotDevStatus[data.ClientTeamID - 1].silo_cooldown);
    }
}

public class SiloStatus_Running : SiloStatus
{
    public SiloStatus_Running(SiloItem _parent) : base(_parent)
    {
        status = SiloSatusType.Running;
    }

    public override void DoUpdate()
    {
        // Keeps the expanded layout while the door moves, with info and loading shown and the time
        // object hidden.
        parent.SetPanelExpand();
        parent.key.SetActive(false);
        parent.info.SetActive(true);
        parent.time.SetActive(false);
        parent.SetYesAndNoEnable(false);

        if (!parent.loading.activeSelf)
            parent.loading.SetActive(true);

        parent.title.text = LanguageManager.GetString("Message_GateRunning");
    }
}
