/*
 * Handles the J key, which switches the dart target between 0 (shown as outpost) and 1 (shown as
 * base). Each press flips targetId, sends a SiloCtrlReq with the new target, and locks further
 * presses for one second while the row is dimmed to half alpha. Enable restores full alpha when
 * the countdown ends.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class SiloBottom : MonoBehaviour
{
    public Text j;
    public Text label1;
    public Image icon;
    public Text label2;
    public Text target;
    /// <summary>
    /// Seconds left in the switch lock, where 0 means unlocked; a press sets it to 1 and it counts
    /// down each frame.
    /// </summary>
    private float freezeTiming;
    private string targetLabel;
    public int targetId;
    void Update()
    {
        // Rewritten every frame from targetId, so the label changes as soon as a press flips the
        // value.
        target.text = targetId == 0 ? LanguageManager.GetString("Robot_Outpost") : LanguageManager.GetString("Robot_Base");

        if (Input.GetKeyDown(KeyCode.J))
        {
            // A press during the lock is ignored, so at most one request goes out per second.
            if (freezeTiming != 0) return;

            freezeTiming = 1;
            Disable();

            if (targetId == 0)
            {
                targetId = 1;
            }
            else
            {
                targetId = 0;
            }

            // The request carries controlCode 0x01 and the new target.
            byte[] data = ProtoManager.StructToBytes(new SiloCtrlReq()
            {
                teamid = ClientDataManager.Instance.ClientTeamID,
                controlCode = 0x01,
                target = (byte)targetId
            });
            UINetManager.Instance.SendProto(ProtoDef.SiloCtrlReq, data);
        }

        if (freezeTiming > 0)
        {
            // The countdown starts in the same frame as the press, so the lock lasts about one
            // second of frame time.
            freezeTiming -= Time.deltaTime;
            if (freezeTiming <= 0)
            {
                freezeTiming = 0;
                Enable();
            }
        }
    }

    void Disable()
    {
        label1.text = LanguageManager.GetString("Message_Switching");
        j.color = new Color(j.color.r, j.color.g, j.color.b, 0.5f);
        icon.color = new Color(icon.color.r, icon.color.g, icon.color.b, 0.5f);
        label1.color = new Color(label1.color.r, label1.color.g, label1.color.b, 0.5f);

        label2.color = new Color(label2.color.r, label2.color.g, label2.color.b, 0.5f);


        target.color = new Color(target.color.r, target.color.g, target.color.b, 0.5f);
    }

    void Enable()
    {
        label1.text = LanguageManager.GetString("DartsPanel_ChangeCurrentTarget");
        j.color = new Color(j.color.r, j.color.g, j.color.b, 1.0f);
        icon.color = new Color(icon.color.r, icon.color.g, icon.color.b, 1.0f);
        label1.color = new Color(label1.color.r, label1.color.g, label1.color.b, 1.0f);

        label2.color = new Color(label2.color.r, label2.color.g, label2.color.b, 1.0f);


        target.color = new Color(target.color.r, target.color.g, target.color.b, 1.0f);
    }
}
