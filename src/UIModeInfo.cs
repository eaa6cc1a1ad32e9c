/*
 * Shows a status grid for the client's robot, with one prefab instance per module that is present,
 * each set to an online or offline sprite from ClientDataManager. ModuleInfo builds the instances
 * in CreateModule from the module counts in data.rdata and refreshes their sprites in UpdateModule
 * about every 0.1 s. It tears them down through DestroyModule whenever the client is not logged in
 * or the robot connection is down. ModuleItem_ wraps each instance, holds its Image and Text, and
 * fills the text from localized keys. Items are added to grid in the order they are instantiated
 * in CreateModule.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ModuleInfo : MonoBehaviour
{
    public GameObject prefab;
    public Transform grid;
    /// <summary>
    /// Seconds since the last refresh. CreateModule and OnEnable set it to 1, so the next Update
    /// passes the 0.1 s threshold at once.
    /// </summary>
    float updateTimeSpan;
    ClientDataManager data;

    /// <summary>
    /// Null until CreateModule runs and again after DestroyModule; shooters also stays null when
    /// shooterDetectNum is neither 1 nor 2.
    /// </summary>
    ModuleItem_[] shooters;
    ModuleItem_[] armors;
    ModuleItem_[] lamps;
    /// <summary>
    /// Each single-module wrapper is null when its module was not built, and UpdateModule skips
    /// those that are null.
    /// </summary>
    ModuleItem_ r_camera;
    ModuleItem_ rfid;
    ModuleItem_ uwb;
    ModuleItem_ dart;
    ModuleItem_ cap;
    ModuleItem_ maincontrol;
    ModuleItem_ pm;


    // Use this for initialization
    void Start()
    {
        updateTimeSpan = 0;
        data = ClientDataManager.Instance;
    }

    // Update is called once per frame
    void Update()
    {
        updateTimeSpan += Time.deltaTime;
        if (updateTimeSpan > 0.1f)
            DoUpdate();
    }

    void DoUpdate()
    {
        // The timer is not reset on this path, so while logged out or disconnected the check runs
        // every frame. DestroyModule does nothing further once every reference is already null.
        if (data.LoginStatus != ClientDataManager.LOGIN_STATUS_LOGINED || !data.rdata.robotStatus.connState)
        {
            DestroyModule();
            return;
        }
        updateTimeSpan = 0;

        // The list is rebuilt after a DestroyModule or when the light-indicator or armor count
        // changes. A change in any other module count does not rebuild it.
        if (lamps == null || (lamps.Length != data.rdata.robotModule.bloodNum) || (armors.Length != data.rdata.robotModule.strikeNum))
        {
            CreateModule();
        }
        UpdateModule();
    }

    void OnEnable()
    {
        // On the first activation OnEnable runs before Start, so data is fetched here; otherwise
        // CreateModule would read a null reference. CreateModule here does not check the login
        // state.
        data = ClientDataManager.Instance;
        CreateModule();
        updateTimeSpan = 1;//waittime
    }

    /// <summary>
    /// 创建module
    /// </summary>
    void CreateModule()
    {
        // Clearing first keeps a rebuild from stacking new instances beside the old ones in grid.
        DestroyModule();
        updateTimeSpan = 1;//waittime
        // The array lengths are fixed from the counts at build time; DoUpdate compares them with
        // the live counts.
        lamps = new ModuleItem_[data.rdata.robotModule.bloodNum];
        armors = new ModuleItem_[data.rdata.robotModule.strikeNum];

        // Only airplane robots get the dart item, and it is the first child added.
        if (data.rdata.robotType == RobotType.AIRPLANE)
        {
            GameObject temp1 = Instantiate(prefab, grid, false);
            dart = new ModuleItem_(ref temp1, "Robot_Dart");
        }

        for (int i = 0; i < armors.Length; i++)
        {
            GameObject temp = Instantiate(prefab, grid, false);
            // Armor items are labeled with their zero-based index, so the third plate passes "2"
            // as its number key.
            armors[i] = new ModuleItem_(ref temp, "Module_Armor", i + "");
        }
        // Any shooterDetectNum other than 1 or 2 builds no shooter item.
        if (data.rdata.robotModule.shooterDetectNum == 1)
        {
            shooters = new ModuleItem_[1];
            GameObject temp1 = Instantiate(prefab, grid, false);
            shooters[0] = new ModuleItem_(ref temp1, "Module_SpeedMon", "Module_Primary");
        }
        else if (data.rdata.robotModule.shooterDetectNum == 2)
        {
            shooters = new ModuleItem_[2];
            GameObject temp1 = Instantiate(prefab, grid, false);
            GameObject temp2 = Instantiate(prefab, grid, false);
            if (data.rdata.robotType == RobotType.SAPPER)
            {
                shooters[0] = new ModuleItem_(ref temp1, "Module_SpeedMon", "Module_Primary");
                shooters[1] = new ModuleItem_(ref temp2, "Module_SpeedMon", "Module_Secondary");
            }
            else
            {
                shooters[0] = new ModuleItem_(ref temp1, "Module_SpeedMon", "Module_Primary");
                shooters[1] = new ModuleItem_(ref temp2, "Module_SpeedMon", "Module_Secondary");
            }
        }

        // A cameraNum, rfidNum or uwbNum above 1 still produces a single item each.
        if (data.rdata.robotModule.cameraNum >= 1)
        {
            GameObject temp1 = Instantiate(prefab, grid, false);
            r_camera = new ModuleItem_(ref temp1, "Module_VTM");
        }
        if (data.rdata.robotModule.rfidNum >= 1)
        {
            GameObject temp1 = Instantiate(prefab, grid, false);
            rfid = new ModuleItem_(ref temp1, "Module_RFID");
        }
        if (data.rdata.robotModule.uwbNum >= 1)
        {
            GameObject temp1 = Instantiate(prefab, grid, false);
            uwb = new ModuleItem_(ref temp1, "Module_UWB");
        }

        // The WIFI item is built only when connState is true at build time.
        if (data.rdata.robotStatus.connState)
        {
            GameObject temp1 = Instantiate(prefab, grid, false);
            maincontrol = new ModuleItem_(ref temp1, "Module_WIFI");
        }

        if (data.rdata.robotModule.pm)
        {
            GameObject temp1 = Instantiate(prefab, grid, false);
            pm = new ModuleItem_(ref temp1, "Module_PM");
        }
        // Light indicators are numbered from 0 like the armors and are added after the PM item.
        for (int i = 0; i < lamps.Length; i++)
        {
            GameObject temp = Instantiate(prefab, grid, false);
            lamps[i] = new ModuleItem_(ref temp, "Module_LightInd", i + "");
        }
        if (data.rdata.robotModule.capNum >= 1)
        {
            GameObject temp = Instantiate(prefab, grid, false);
            cap = new ModuleItem_(ref temp, "Module_CAP");
        }
    }

    /// <summary>
    /// Destroys the GameObjects and drops the wrapper references and arrays. Unity performs the
    /// destruction at the end of the frame.
    /// </summary>
    void DestroyModule()
    {
        if (uwb != null)
            uwb.DoDestroy();
        if (rfid != null)
            rfid.DoDestroy();
        if (dart != null)
            dart.DoDestroy();
        if (r_camera != null)
            r_camera.DoDestroy();
        if (lamps != null)
            foreach (var item in lamps)
                if (item != null)
                    item.DoDestroy();
        if (armors != null)
            foreach (var item in armors)
                if (item != null)
                    item.DoDestroy();
        if (shooters != null)
            foreach (var item in shooters)
                if (item != null)
                    item.DoDestroy();
        if (cap != null)
            cap.DoDestroy();
        if (maincontrol != null)
            maincontrol.DoDestroy();
        if (pm != null)
            pm.DoDestroy();
        // Clearing the references makes later null checks skip these items and makes DoUpdate's
        // lamps check trigger a rebuild.
        uwb = rfid = dart = r_camera = cap = maincontrol = pm = null;
        lamps = armors = shooters = null;
    }

    void UpdateModule()
    {
        // Lamp i reads blood[i], so blood needs at least as many entries as bloodNum had when the
        // array was built; the same holds for strike and strikeNum.
        if (lamps != null && lamps.Length != 0)
        {
            for (int i = 0; i < lamps.Length; i++)
            {
                if (data.rdata.robotModule.blood[i])
                    lamps[i].img.sprite = SpriteManager.Get("sundry_online");
                else
                    lamps[i].img.sprite = SpriteManager.Get("sundry_offline");
            }
        }
        if (armors != null && armors.Length != 0)
        {
            for (int i = 0; i < armors.Length; i++)
            {
                if (data.rdata.robotModule.strike[i])
                    armors[i].img.sprite = SpriteManager.Get("sundry_online");
                else
                    armors[i].img.sprite = SpriteManager.Get("sundry_offline");
            }
        }
        // With a single shooter, a sapper reads shooterDetect[1] and any other type reads
        // shooterDetect[0].
        if (shooters != null && shooters.Length == 1)
        {
            if (data.rdata.robotType == RobotType.SAPPER)
            {
                if (data.rdata.robotModule.shooterDetect[1])
                    shooters[0].img.sprite = SpriteManager.Get("sundry_online");
                else
                    shooters[0].img.sprite = SpriteManager.Get("sundry_offline");
            }
            else
            {
                if (data.rdata.robotModule.shooterDetect[0])
                    shooters[0].img.sprite = SpriteManager.Get("sundry_online");
                else
                    shooters[0].img.sprite = SpriteManager.Get("sundry_offline");
            }

        }
        // With two shooters, a sapper shows shooterDetect[1] then [0], and any other type shows
        // [0] then [2], so index 1 is not read in that case.
        if (shooters != null && shooters.Length == 2)
        {
            if (data.rdata.robotType == RobotType.SAPPER)
            {
                if (data.rdata.robotModule.shooterDetect[1])
                    shooters[0].img.sprite = SpriteManager.Get("sundry_online");
                else
                    shooters[0].img.sprite = SpriteManager.Get("sundry_offline");
                if (data.rdata.robotModule.shooterDetect[0])
                    shooters[1].img.sprite = SpriteManager.Get("sundry_online");
                else
                    shooters[1].img.sprite = SpriteManager.Get("sundry_offline");
            }
            else
            {
                if (data.rdata.robotModule.shooterDetect[0])
                    shooters[0].img.sprite = SpriteManager.Get("sundry_online");
                else
                    shooters[0].img.sprite = SpriteManager.Get("sundry_offline");
                if (data.rdata.robotModule.shooterDetect[2])
                    shooters[1].img.sprite = SpriteManager.Get("sundry_online");
                else
                    shooters[1].img.sprite = SpriteManager.Get("sundry_offline");
            }
        }

        if (rfid != null)
        {
            if (data.rdata.robotModule.rfid[0])
                rfid.img.sprite = SpriteManager.Get("sundry_online");
            else
                rfid.img.sprite = SpriteManager.Get("sundry_offline");
        }
        if (uwb != null)
        {
            if (data.rdata.robotModule.uwb)
                uwb.img.sprite = SpriteManager.Get("sundry_online");
            else
                uwb.img.sprite = SpriteManager.Get("sundry_offline");
        }
        if (r_camera != null)
        {
            if (data.rdata.robotModule.camera)
                r_camera.img.sprite = SpriteManager.Get("sundry_online");
            else
                r_camera.img.sprite = SpriteManager.Get("sundry_offline");
        }
        if (cap != null)
        {
            if (data.rdata.robotModule.cap)
                cap.img.sprite = SpriteManager.Get("sundry_online");
            else
                cap.img.sprite = SpriteManager.Get("sundry_offline");
        }
        if (maincontrol != null)
        {
            // The WIFI item mirrors connState directly.
            if (data.rdata.robotStatus.connState)
                maincontrol.img.sprite = SpriteManager.Get("sundry_online");
            else
                maincontrol.img.sprite = SpriteManager.Get("sundry_offline");
        }
        if (pm != null)
        {
            if (data.rdata.robotModule.pm)
                pm.img.sprite = SpriteManager.Get("sundry_online");
            else
                pm.img.sprite = SpriteManager.Get("sundry_offline");
        }
        if (dart != null)
        {
            // The red team reads silo entry 0 and the blue team reads entry 1; any other team id
            // leaves the dart sprite as it was.
            if (data.ClientTeamID == TeamIDType.TeamRed)
            {
                if (data.siloData.silotDevStatus[0].online == 1)
                    dart.img.sprite = SpriteManager.Get("sundry_online");
                else
                    dart.img.sprite = SpriteManager.Get("sundry_offline");
            }
            if (data.ClientTeamID == TeamIDType.TeamBlue)
            {
                if (data.siloData.silotDevStatus[1].online == 1)
                    dart.img.sprite = SpriteManager.Get("sundry_online");
                else
                    dart.img.sprite = SpriteManager.Get("sundry_offline");
            }

        }
    }
}

/// <summary>
/// Wraps one instantiated prefab and caches the first Image and Text found on its root or its
/// children.
/// </summary>
public class ModuleItem_
{
    public GameObject item;
    public Image img;
    public Text txt;
    public ModuleItem_(ref GameObject _item, string label, string number = "")
    {
        item = _item;
        img = item.GetComponentInChildren<Image>();
        txt = item.GetComponentInChildren<Text>();
        // Shooter items put the text for the primary or secondary key before the label, and all
        // others put the label first. For example, armor 0 shows the Module_Armor text followed by
        // the text for key "0".
        txt.text = number == "Module_Primary" || number == "Module_Secondary" ? LanguageManager.GetString(number) + LanguageManager.GetString(label) : LanguageManager.GetString(label) + LanguageManager.GetString(number);
    }
    public void DoDestroy()
    {
        UnityEngine.Object.Destroy(item);
    }
}
