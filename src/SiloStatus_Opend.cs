/*
 * Drives the silo panel while the gate is fully open. The constructor resets the speed colour,
 * records the client team's missile count and, during battle, announces the open gate in the
 * team's colour. DoUpdate is then polled to refresh the panel, report launches and send the L-key
 * control request.
 */
using System;
using UnityEngine;

public class SiloStatus_Opend : SiloStatus 
{
    int mislleCount;
    public SiloStatus_Opend(SiloItem _parent):base(_parent)
    {
        status = SiloSatusType.Opend;
        parent.speed.color = UnityEngine.Color.white;

        // Team IDs index silotDevStatus from one, so team 1 reads slot 0; DoUpdate compares
        // against this snapshot to spot a launch.
        mislleCount = data.siloData.silotDevStatus[data.ClientTeamID - 1].missileCount;

        if(data.GameProgressStatus == GameProgressType.BATTLE)
        {
            if(parent.data.ClientTeamID == TeamIDType.TeamRed)
            {
                MessageCenter.ShowMiddleRed(LanguageManager.GetString("Message_SiloGateFullyOpened"));
            }
            else
            {
                MessageCenter.ShowMiddleBlue(LanguageManager.GetString("Message_SiloGateFullyOpened"));
            }
        }
    }

    public override void DoUpdate()
    {
        parent.SetPanelExpand();

        parent.keyLable.text = "L";
        parent.key.SetActive(true);
        parent.time.SetActive(true);
        parent.info.SetActive(true);
        parent.SetYesAndNoEnable(false);
        parent.loading.SetActive(false);

        parent.title.text = LanguageManager.GetString("DartsPanel_FireDart");
        // The countdown is rounded up, so 3.2 seconds left shows as 4.
        parent.validTiming.text = ((int)Math.Ceiling(data.siloData.silotDevStatus[data.ClientTeamID - 1].countdown_time)).ToString();

        // The colour goes back to white only in the constructor, so once the speed passes 180 it
        // stays red for the life of this state object, and that red marks the next launch as
        // invalid.
        if (data.siloData.silotDevStatus[data.ClientTeamID - 1].speed > 180)
        {
            parent.speed.color = UnityEngine.Color.red;
        }

        if(mislleCount != data.siloData.silotDevStatus[data.ClientTeamID - 1].missileCount)
        {
            mislleCount = data.siloData.silotDevStatus[data.ClientTeamID - 1].missileCount;
            if (parent.speed.color == UnityEngine.Color.red)
            {
                MessageCenter.ShowRedPop(LanguageManager.GetString("Message_DartLaunchingInvalid"));
            }
            else
            {
                MessageCenter.ShowRedPop(LanguageManager.GetString("Message_DartLaunched"));
            }
        }

        if (UnityEngine.Input.GetKeyDown(KeyCode.L))
        {
            // Control code 0 is sent for the client's team, with the bottom panel's target id cast
            // to a byte.
            SiloCtrlReq req = new SiloCtrlReq();
            req.teamid = ClientDataManager.Instance.ClientTeamID;
            req.controlCode = 0;
            req.target = (byte)parent.siloBottom.targetId;
            byte[] buffer = ProtoManager.StructToBytes(req);
            UINetManager.Instance.SendProto(ProtoDef.SiloCtrlReq, buffer);
        }
    }
}
